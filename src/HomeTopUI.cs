/*
 * Runs the home screen's top bar as a single spawned instance, tracked by the static ui, Instance
 * and isShow fields. The bar shows soldier and building counts, menu badges, a battle-ready effect
 * on the battle button, a battle-rob button and a guide or navi text. Show spawns the prefab,
 * slides it in with PlayAnim and refreshes the counts; Hide unspawns it and clears the statics.
 * Awake records each element's start position and its shifted target from moves, and PlayAnim
 * tweens between them through iTween callbacks. Model events (OnProduceSoldier, OnResume) trigger
 * refreshes and are removed again in OnDestroy.
 */
using DataModel;
using Sisters;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomeTopUI : MonoBehaviour
{
	[SerializeField]
	private UIButtonAOE battleButton;
	[SerializeField]
	private UISprite battleButtonBg;
	/// <summary>
	/// Length of the slide tween, and also the delay before the battle-ready effect starts, so the
	/// effect appears after the slide-in.
	/// </summary>
	[SerializeField]
	float animTime = 0.2f;

	[SerializeField]
	private UILabel efBattleLabel;

	// バトルroUpIcon
	[SerializeField]
	private GameObject battleRobButton = null;
	[SerializeField]
	private UILabel battleRobLabel;
	[SerializeField]
	private UIWidget battleRobButtonEffect = null;
	[SerializeField]
	private UIDoubleSprite battleRobHeroThumb = null;

	[SerializeField]
	private UIButtonAOE buildingButton;
	[SerializeField]
	private UIButtonAOE objectiveButton;
	[SerializeField]
	private UIButtonAOE deckButton;

	[SerializeField]
	private UIButtonAOE secretBoxButton;
	[SerializeField]
	private GameObject secretBoxEventIcon;
	[SerializeField]
	private GameObject secretBoxPlayableIcon;
	[SerializeField]
	private GameObject rankingButton;
	public UIButtonAOE BuildingListButton { get { return this.buildingButton; } }
	public UIButtonAOE ObjectiveListButton { get { return this.objectiveButton; } }
	public UIButtonAOE DeckButton { get { return this.deckButton; } }
	public UIButtonAOE BattleButton { get { return this.battleButton; } }
	public UIButtonAOE SecretBoxButton { get { return this.secretBoxButton; } }

	/// <summary>
	/// Offset from battleButton at which the battle-ready effect is spawned.
	/// </summary>
	private readonly Vector3 battleEnableEffectPos = new Vector3 (0.0f, -2.0f, 0.0f);
	[SerializeField]
	private GameObject[] animObjList;
	[SerializeField]
	private GameObject newBuildingIcon;
	[SerializeField]
	private GameObject eventBuildingIcon;
	[SerializeField]
	private GameObject eventBattleIcon;
	[SerializeField]
	private GameObject tutorialBadgeBattle;
	[SerializeField]
	private GameObject tutorialBadgeObjective;
	[SerializeField]
	private GameObject tutorialBadgeRanking;

	/// <summary>
	/// Per-element offsets, indexed in step with animObjList; Awake reads moves[i] for every
	/// animObjList entry, so it needs at least that many.
	/// </summary>
	[SerializeField]
	Vector3[] moves;
	/// <summary>
	/// Hidden (start) positions captured in Awake; OnDisable snaps elements back to them.
	/// </summary>
	Vector3[] hideOuts;
	/// <summary>
	/// Shown positions, each being hideOuts[i] + moves[i].
	/// </summary>
	Vector3[] showIns;
	[SerializeField]private UIProgressBar progressSoldierNum;
	[SerializeField]private UILabel labelSoldierNum;
	[SerializeField]private UISmartGrid gridBuidableNum;
	[SerializeField]private UILabel labelBuidableNum;
	
	#region guideObjective
	[SerializeField]
	private Transform naviTextArea;
	[SerializeField]
	private GuideObjectiveEffect guideObjective;
	/// <summary>
	/// Spawned lazily by SetNaviTextDisp as its own object, so Hide unspawns it separately and
	/// nulls it.
	/// </summary>
	private UILogDisplay naviText;
	private Vector3 naviOrigPos;
	/// <summary>
	/// naviOrigPos raised by the resources UI height; NaviAnimation slides between the two.
	/// </summary>
	private Vector3 naviHiddenPos;
	private UIWidget naviWidget;
	#endregion

	public static HomeTopUI Instance { get; private set; }
	private static GameObject ui = null;
	/// <summary>
	/// True between Show and Hide; PlayAnim also sets it to false for a reverse slide, which blocks
	/// SpawnBuildList and StartBattleButtonEffect.
	/// </summary>
	private static bool isShow = false;

	/// <summary>
	/// Local y values for the battle-rob button's slide: it starts at -100 and ends at 56.
	/// </summary>
	private float battleRobButtonPositionFrom = -100f;
	private float battleRobButtonPositionTo = 56f;

	private EffectBase battleEnableEffect = null;
	#region static function
	/// <summary>
	/// Does nothing if the bar already exists. PlayAnim sets isShow before RefreshSoldierNum runs,
	/// so the battle-ready check already runs here. The rob button appears without its slide only
	/// when a rob is both possible and encountered.
	/// </summary>
	public static void Show()
	{
		if( ui ){
			return;
		}
		Transform uiRoot = NGUIToolsAOE.GetUIRoot().transform;
		ui = ResourceManager.Spawn( "Prefabs/SceneHome/UI/HomeTopUI", uiRoot, Daughters.CategoryEnum.Home );
		NGUIToolsAOE.SetUnifiedAnchorsToZero( ui.GetComponent<UIWidget>(), uiRoot );
		
		HomeTopUI component = ui.GetComponent<HomeTopUI>();
		component.PlayAnim();
		component.RefreshSoldierNum();
		component.RefreshBuildableNum();
		
		isShow = true;
		Instance = component;
	
		component.SetSecretBoxSpecialIcon();

		if (Model.Instance.D.BattleRobService.CanBattleRob() && Model.Instance.D.BattleRobService.IsBattleRobEncounter) {
			component.SetBattleRobIcon ();
			component.ShowBattleRobButton (true);
		}
		else {
			component.HideBattleRobButton ();
		}
	}

	/// <summary>
	/// When nothing is spawned, only the statics are reset. The battle effect is paused, not
	/// disposed.
	/// </summary>
	public static void Hide()
	{
		if( ui ){
			ResourceManager.Unspawn( ui );
			HomeTopUI component = ui.GetComponent<HomeTopUI>();
			if( component.naviText != null ){
				ResourceManager.Unspawn( component.naviText.gameObject );
				component.naviText = null; // 忘れずにnull入れておく
			}
			component.PauseBattleButtonEffect ();
		}
		ui = null;
		isShow = false;
		Instance = null;
	}
	#endregion

	/// <summary>
	/// Subscribes to soldier production here; OnDestroy unsubscribes.
	/// </summary>
	private void Awake()
	{
		hideOuts = new Vector3[animObjList.Length];
		showIns = new Vector3[animObjList.Length];

		for ( int i=0;i<animObjList.Length;i++)
		{
			hideOuts[i] = animObjList[i].transform.localPosition;
			showIns[i] = animObjList[i].transform.localPosition+moves[i];
		}
		
		Model.Instance.DObserver.OnProduceSoldier += OnProduceSoldier;
		if (!Model.Instance.D.BattleService.IsHonorRankingDisplay)
		{
			rankingButton.SetActive(false);
		}

	}

	
	/// <summary>
	/// ui is assigned only after Spawn returns, so a second instance enabled while one is live
	/// throws. The battle button disabled in OnDisable is re-enabled here.
	/// </summary>
	private void OnEnable()
	{
		if( ui ){
			throw new UnityException( "more than one HomeTopUI" );
		}
		battleButton.isEnabled = true;

		// アイコン情報更新
		if (Model.Instance != null)
		{
			UpdateShowStateIconBadge();
		}
		RefreshBuildableNum();
	}

	void Start()
	{

	}

	/// <summary>
	/// Returns elements to their hidden positions so the next slide-in starts from there. Null
	/// entries, or indexes past hideOuts, are skipped.
	/// </summary>
	private void OnDisable()
	{
		if (animObjList != null)
		{
			GameObject go = null;
			for (int i = 0; i < animObjList.Length; ++i)
			{
				go = animObjList[i];
				if (go == null || i >= hideOuts.Length)
				{
					continue;
				}
				go.transform.localPosition = hideOuts[i];
			}
		}
		battleButton.isEnabled = false;
	}

	/// <summary>
	/// While an encounter is active, the remaining time from the service is reformatted every
	/// frame.
	/// </summary>
	void LateUpdate ()
	{
		if (Model.Instance.D.BattleRobService.IsBattleRobEncounter) {
			int t = Model.Instance.D.BattleRobService.RemainingTime ();
			battleRobLabel.text = TimeFormat.RemainTime ((long)t);
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{

		if (pauseStatus) {// 一端止めた
		} else {//再開
			// Removes any earlier copy before subscribing, so repeated resumes keep one handler
			// each; OnDestroy removes it.
			Model.Instance.OnResume -= RefreshSoldierNum;
			Model.Instance.OnResume -= RefreshBuildableNum;
			Model.Instance.OnResume += RefreshSoldierNum;
			Model.Instance.OnResume += RefreshBuildableNum;
		}
	}

	/// <summary>
	/// Returns early when the Model or its observer is already gone, skipping the removals that
	/// would touch them.
	/// </summary>
	private void OnDestroy()
	{
		Instance = null;
		if(Model.Instance == null)
		{
			return;
		}

		Model.Instance.OnResume -= RefreshSoldierNum;
		Model.Instance.OnResume -= RefreshBuildableNum;
		
		if(Model.Instance.DObserver == null)
		{
			return;
		}
		Model.Instance.DObserver.OnProduceSoldier -= OnProduceSoldier;
	}

	void OnProduceSoldier(int buildId)
	{
		RefreshSoldierNum();
	}
	/// <summary>
	/// Label shows "count / capacity". Bar value: 0 and 0 gives 0, with no division; count at or
	/// above capacity gives 1; otherwise the ratio, e.g. 30 of 120 gives 0.25. The battle-ready
	/// check runs only while the bar is shown.
	/// </summary>
	public void RefreshSoldierNum()
	{
		if(Model.Instance == null || Model.Instance.D == null)
		{
			return;
		}
		
		ICity city = Model.Instance.D.City;
		
		int soldiercapacity = city.SoldierCapacity;
		int soldiercount = city.SoldierCount;
		
		this.labelSoldierNum.text = String.Format("{0} / {1}",soldiercount,soldiercapacity);
		
		if(soldiercapacity <= 0 && soldiercount <= 0)
		{
			this.progressSoldierNum.value = 0;
		}else if(soldiercapacity <= soldiercount)
		{
			this.progressSoldierNum.value = 1;
		}else
		{
			this.progressSoldierNum.value = (float)soldiercount/soldiercapacity;
		}
		if (isShow)
		{
			CheckBattleReady();
		}
	}
	
	/// <summary>
	/// Shows buildings under construction against the simultaneous-build limit, then re-lays the
	/// grid after the label changes.
	/// </summary>
	public void RefreshBuildableNum()
	{
		ICity city = Model.Instance.D.City;
		
		this.labelBuidableNum.text = String.Format("{0} / {1}",city.BuildingNum,city.SameTimeBuildNum);
		
		this.gridBuidableNum.Reposition();
	}

	public void OnClickObjectiveIcon()
	{
		// Like most handlers below, first removes the build menu if it is the current screen, so
		// the new screen does not open over it.
		if (Utility.IsCurrentScreen<HomeBuildMenuUI>())
		{
			UISceneManager.Instance.RemoveScreen();
		}
		ObjectiveList.Show(ObjectiveList.TabMode.Unachieved);
	}
	public void OnClickInfoButton()
	{
		if (Utility.IsCurrentScreen<HomeBuildMenuUI>())
		{
			UISceneManager.Instance.RemoveScreen();
		}

		// The callback gets the spawned screen object; the cache is cleared before Init.
		UISceneManager.Instance.AddScreen( "Prefabs/Information/InformationTop", Daughters.CategoryEnum.Information, 
		                                  ( go ) => {
			// 前回の履歴を削除する
			InformationTop infoScreen = go.GetComponent<InformationTop>();
			infoScreen.ClearLocalInformationCache();
			infoScreen.Init( InformationTab.Type.Management );
		});
	}

	public void OnClickRewardButton()
	{
		if (Utility.IsCurrentScreen<HomeBuildMenuUI>())
		{
			UISceneManager.Instance.RemoveScreen();
		}
		RewardList.Show();
	}

	public void OnUnitListClick()
	{
		if (Utility.IsCurrentScreen<HomeBuildMenuUI>())
		{
			UISceneManager.Instance.RemoveScreen();
		}
		HomeHorizontalListUI.ShowOwnerSoldierList();
	}

	public void OnClickBattle()
	{
		if (Utility.IsCurrentScreen<HomeBuildMenuUI>())
		{
			UISceneManager.Instance.RemoveScreen();
		}
		WorldMapScreen.Show( (WorldMapScreen.Mode.Normal) );
	}

	public void OnClickBuild()
	{
		if (Utility.IsCurrentScreen<HomeBuildMenuUI>())
		{
			UISceneManager.Instance.RemoveScreen();
		}
		SpawnBuildList();
	}

	public void OnClickBattleRob()
	{
		// The rob screen is opened with the opponent's ID from the battle-rob service.
		Sisters.OtherPerson person = Model.Instance.D.BattleRobService.GetOtherPerson();
		int playerId = person.ID;
		BattlePreparationScreen.ShowRob( playerId );
	}

	public void OnClickDeck()
	{
		DeckScreen.Show(new TransitionBottom(), DeckScreen.DeckScenarioType.Orgnize);
	}

	public void OnClickSecretBox()
	{
		SecretBoxScreen.Show();
	}

	public void OnClickHonorRankButton()
	{
		if (Utility.IsCurrentScreen<HomeBuildMenuUI>())
		{
			UISceneManager.Instance.RemoveScreen();
		}
		HonorRankingUI.Show();
	}

	/// <summary>
	/// Ignored while the bar is hidden or sliding out.
	/// </summary>
	public static void SpawnBuildList()
	{
		if ( isShow == false ) {
			return;
		}

		if (Utility.IsCurrentScreen<HomeBuildMenuUI>())
		{
			UISceneManager.Instance.RemoveScreen();
		}
		HomeHorizontalListUI.ShowBuildingList();
	}

	/// <summary>
	/// iTween drives a value from 0 to 1 over animTime and calls the named methods on this
	/// GameObject. Every UIButtonAOE in animObjList stays disabled until the completion callback
	/// re-enables it.
	/// </summary>
	public void PlayAnim(bool reverse = false)
	{
		Hashtable option = new Hashtable();
		option["from"] = 0.0f;
		option["to"] = 1.0f;
		option["time"] = animTime;

		if ( reverse == false ) {
			option["onupdate"] = "UpdatePosition";
			option["oncomplete"] = "OnTweenCompleted";
			ShowGuideObjective();
		}
		else {
			option["onupdate"] = "UpdatePositionRev";
			option["oncomplete"] = "OnTweenCompletedRev";
			HideGuideObjective();
		}
		
		iTween.ValueTo( gameObject, option );

		// 最初は変化中もタッチできない
		isShow = !reverse;
		for ( int i = 0, max = animObjList.Length; i < max; ++i )
		{
			UIButtonAOE uibtn = animObjList[i].GetComponent<UIButtonAOE>();
			if ( uibtn != null )
			{
				uibtn.isEnabled = false;
			}
		}

	}
	/// <summary>
	/// Example: at value 0.5 each element sits halfway along its move, at half alpha.
	/// </summary>
	private void UpdatePosition(float value)
	{

		for ( int i = 0, max = animObjList.Length; i < max; ++i ) {
			Transform t = animObjList[i].transform;
			t.localPosition = hideOuts[i] + value*(moves[i] );
			t.GetComponent<UIWidget>().alpha = value;
		}

	}

	/// <summary>
	/// Moves each element from its shown position back by value × move; at 1 it is at its hidden
	/// position.
	/// </summary>
	private void UpdatePositionRev(float value)
	{
		for ( int i = 0, max = animObjList.Length; i < max; ++i ) {
			Transform t = animObjList[i].transform;
			t.localPosition = showIns[i] - value * ( moves[i] );
			t.GetComponent<UIWidget>().alpha = value;
		}
	}
	
	/// <summary>
	/// Snaps to the exact end state, since the last update may stop short of 1.
	/// </summary>
	private void OnTweenCompleted()
	{
		for ( int i = 0, max = animObjList.Length; i < max; ++i ) {
			Transform t = animObjList[i].transform;
			t.localPosition = showIns[i];
			t.GetComponent<UIWidget>().alpha = 1;
			
			// アニメーション完了(Enableになった)時点でButtonEnableに設定
			UIButtonAOE uibtn = animObjList[i].GetComponent<UIButtonAOE>();
			if ( uibtn != null )
			{
				uibtn.isEnabled = true;
			}
		}
	}
	/// <summary>
	/// Only re-enables buttons; positions stay where the last update put them.
	/// </summary>
	private void OnTweenCompletedRev()
	{
		for ( int i = 0, max = animObjList.Length; i < max; ++i ) {
			// アニメーション完了(Disableになった)時点でButtonEnableに設定
			UIButtonAOE uibtn = animObjList[i].GetComponent<UIButtonAOE>();
			if ( uibtn != null )
			{
				uibtn.isEnabled = true;
			}
		}
	}

	#region guideObjective
	/// <summary>
	/// Shows the guide effect when an unachieved guide exists; otherwise shows the navi text
	/// instead.
	/// </summary>
	public void ShowGuideObjective()
	{
		if ( Model.Instance.D.ObjectiveService.HasUnachievedGuide() == true ) {
			SetNaviTextDisp( false );
			guideObjective.Show();
		} else {
			SetNaviTextDisp( true );
		}
	}

	public void HideGuideObjective()
	{
		guideObjective.Hide();
	}

	/// <summary>
	/// Ignored when the navi text has not been spawned or is inactive.
	/// </summary>
	public void SetNavitext( string text )
	{
		if( naviText != null && naviText.gameObject.activeSelf ) {
			naviText.SetText( text );
		}
	}

	/// <summary>
	/// The first show spawns the log display, anchors it and records its shown and hidden
	/// positions; later shows only reactivate it. The parameter hides the static isShow.
	/// </summary>
	private void SetNaviTextDisp(bool isShow)
	{
		if ( isShow == true ) {
			if( naviText == null ) {
				naviText = ResourceManager.Spawn( "Prefabs/SceneBattle/UI/UILogDisplay", naviTextArea, Daughters.CategoryEnum.Home ).GetComponent<UILogDisplay>();
				naviWidget = naviText.GetComponent<UIWidget>();
				NGUIToolsAOE.SetUnifiedAnchorsToZero( naviWidget, naviTextArea );
				naviOrigPos = naviWidget.transform.localPosition;
				naviHiddenPos = naviWidget.transform.localPosition;
				naviHiddenPos.y += UISceneManager.Instance.ResourcesUI.Height;
			} else {
				naviText.gameObject.SetActive( true );
			}
		} else {
			if( naviText != null ) {
				naviText.gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// The anchor is removed first so it does not hold the widget in place during the position
	/// tween. Does nothing before the navi text is spawned.
	/// </summary>
	public void NaviAnimation( bool isShow )
	{
		if( naviWidget == null ) {
			return;
		}
		NGUIToolsAOE.RemoveAnchor( naviWidget );
		if( isShow == true ) {
			naviWidget.transform.localPosition = naviHiddenPos;
			naviWidget.transform.localPositionTo( UISceneManager.Instance.ResourcesUI.DurationApparition, naviOrigPos );
		} else {
			naviWidget.transform.localPosition = naviOrigPos;
			naviWidget.transform.localPositionTo( UISceneManager.Instance.ResourcesUI.DurationApparition, naviHiddenPos );
		}
	}
	#endregion

	public void SetBattleRobIcon()
	{
		// The material is instantiated as a copy first, so setting this thumbnail's atlas does not
		// alter the shared material.
		Sisters.OtherPerson person = Model.Instance.D.BattleRobService.GetOtherPerson ();
		string icon = person.IconGraphic;
		battleRobHeroThumb.material = UnityEngine.Object.Instantiate (battleRobHeroThumb.material) as UnityEngine.Material;
		battleRobHeroThumb.atlasB = LoadThumbnailHelper.Get (icon, Daughters.CategoryEnum.Home);
		battleRobHeroThumb.spriteNameB = icon;
	}

	/// <summary>
	/// Caches the transform on first use, which MoveBattleRobButton needs. With immediate set, the
	/// button is placed at y = 56; otherwise it slides up from -100.
	/// </summary>
	public void ShowBattleRobButton(bool immediate = false)
	{
		battleRobButton.SetActive (true);

		if (battleRobButtonTransform == null) {
			battleRobButtonTransform = battleRobButton.transform;
		}

		if (immediate) {
			Vector3 position = battleRobButtonTransform.localPosition;
			position.y = battleRobButtonPositionTo;
			battleRobButtonTransform.localPosition = position;
		}
		else {
			MoveBattleRobButton ();
		}
	}

	public void HideBattleRobButton()
	{
		battleRobButton.SetActive (false);
	}
	public void SetSecretBoxSpecialIcon()
	{
		secretBoxEventIcon.SetActive(Model.Instance.D.SecretBoxService.ExistsSpecialSecretBox());
		secretBoxPlayableIcon.SetActive(Model.Instance.D.SecretBoxService.ExistsPlayableSecretBox());
	}

	/// <summary>戦闘準備OKならバトルボタンを点滅させる</summary>
	public void CheckBattleReady()
	{
		// When the status is BattleStart, a missing or disposed effect is started after animTime,
		// and a live one resumes its loop animation. Any other status disposes the effect and
		// hides the label.
		if (Model.Instance.D.BattleService.ChargeSoldierStatus == BattleAutoChargeLogicType.BattleStart)
		{
			if (battleEnableEffect == null || battleEnableEffect.IsAlreadyDispose)
			{
				Invoke("StartBattleButtonEffect", animTime);
			}
			else
			{
				battleEnableEffect.Play("bt009_anim_loop");
			}
		}
		else
		{
			ResetBattleButtonEffect();
		}
	}

	/// <summary>
	/// Bails out if the bar was hidden during the delay. The effect is created once with
	/// auto-dispose off, so later calls re-spawn the same object after a dispose. Its prefab is
	/// loaded synchronously unless already reserved. A loop count of -1 is passed.
	/// </summary>
	private void StartBattleButtonEffect()
	{
		if (isShow == false) { return; }
		if ( battleEnableEffect == null || battleEnableEffect.IsAlreadyDispose ) {
			if ( battleEnableEffect == null ) {
				if ( !ResourceManager.ReserveIfContains("Movies/NGUI_eff/TownText/tt009/tt009_prefab")) {
					ResourceManager.AddLoadRequest("Movies/NGUI_eff/TownText/tt009/tt009_prefab", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
				}
				battleEnableEffect = new Effect( "Movies/NGUI_eff/TownText/tt009/tt009_prefab", Daughters.CategoryEnum.Home);
				battleEnableEffect.IsAutoDispose = false;
			}
			
			battleEnableEffect.Spawn( battleButton.transform, battleEnableEffectPos, Vector3.one );
			battleEnableEffect.SetDepth( 0 );
			battleEnableEffect.SetLoopCount( -1 );
			battleEnableEffect.Play( "bt009_anim_start" );
		}
		efBattleLabel.gameObject.SetActive( true );
	}
	
	/// <summary>
	/// Used by Hide; the effect is kept for later reuse.
	/// </summary>
	private void PauseBattleButtonEffect()
	{
		if (battleEnableEffect == null) { return; }
		battleEnableEffect.Pause();
	}
	
	private void ResetBattleButtonEffect()
	{
		if (battleEnableEffect != null) { battleEnableEffect.Dispose(); }
		efBattleLabel.gameObject.SetActive( false );
	}

	/// <summary>
	/// Set lazily by ShowBattleRobButton before MoveBattleRobButton reads it.
	/// </summary>
	private Transform battleRobButtonTransform;
	private void MoveBattleRobButton()
	{
		// Resets to the start height, slides to y = 56, and starts blinking on completion.
		Vector3 position = battleRobButtonTransform.localPosition;
		position.y = battleRobButtonPositionFrom;
		battleRobButtonTransform.localPosition = position;
		UIAnimationUtil.MoveToTarget(
			battleRobButtonTransform,
			new Vector3(battleRobButtonTransform.localPosition.x, battleRobButtonPositionTo, battleRobButtonTransform.localPosition.z),
			1,
			0,
			null,
			BlinkingBattleRobButton
			);
	}

	/// <summary>
	/// One iteration is a 0.5 s fade-in (alpha = elapsed / duration) followed by a 0.5 s fade-out.
	/// The chain repeats 3 times, 3 s in all, then removes itself.
	/// </summary>
	private void BlinkingBattleRobButton()
	{
		GoTweenConfig blinkOnTweenConfig = new GoTweenConfig ()
			.onUpdate(tw=>{
				battleRobButtonEffect.alpha = tw.totalElapsedTime / tw.totalDuration;
			});
		GoTweenConfig blinkOutTweenConfig = new GoTweenConfig ()
			.onUpdate(tw=>{
				battleRobButtonEffect.alpha = Mathf.Lerp (1, 0, tw.totalElapsedTime / tw.totalDuration);
			});
		GoTweenCollectionConfig loopConfig = new GoTweenCollectionConfig ()
			.setIterations (3, GoLoopType.RestartFromBeginning).setId (UIAnimationUtil.AnimationId);

		GoTweenChain tweenChain = new GoTweenChain (loopConfig);
		tweenChain.append(Go.to (battleRobButtonEffect, 0.5f, blinkOnTweenConfig) );
		tweenChain.append(Go.to (battleRobButtonEffect, 0.5f, blinkOutTweenConfig) );
		tweenChain.autoRemoveOnComplete = true;
		tweenChain.play();
	}

	public static void ButtonEnable(bool enable)
	{
		if (ui == null) { return; }
		// Passing true also includes buttons under inactive children.
		UIButtonAOE[] controllButtons = ui.GetComponentsInChildren<UIButtonAOE> (true);
		for (int ii=0; ii < controllButtons.Length; ii++) {
			controllButtons[ii].isEnabled = enable;
		}
	}

	/// <summary>
	/// Shows the new-building badge if any available building is new, and the event badge if any is
	/// discounted. The event-battle icon shows only in event mode and when neither battle tutorial
	/// badge applies.
	/// </summary>
	public void UpdateShowStateIconBadge()
	{
		bool isShowNewBuildingIcon = false;
		bool isShowEventBuildingIcon = false;

		// 建物アイコンバッジ確認
		IEnumerable<IBuildingClassData> availableBuildingList = Model.Instance.D.City.GetAvailableBuildingClassData();
		foreach (IBuildingClassData data in availableBuildingList)
		{
			if (data.IsNew)
			{
				isShowNewBuildingIcon = true;
			}
			if (data.IsDiscounted)
			{
				isShowEventBuildingIcon = true;
			}
		}
		newBuildingIcon.SetActive(isShowNewBuildingIcon);
		eventBuildingIcon.SetActive(isShowEventBuildingIcon);
		
		// バトル出撃(チュートリアル・イベント）・重要目標チュートリアルアイコンバッジ
		bool isShowTutorialBadgeBattle = Model.Instance.D.TutorialService.IsNotClearWorldMap;
		bool isShowTutorialBadgeObjective = Model.Instance.D.TutorialService.IsNotClearObjective;
		bool isAsyncBattleTutorial = Model.Instance.D.BattleService.IsAsyncBattleTutorial;
		eventBattleIcon.SetActive(!isShowTutorialBadgeBattle && !isAsyncBattleTutorial && Model.Instance.D.CampaignService.IsEventModeNow);
		tutorialBadgeBattle.SetActive(isShowTutorialBadgeBattle || isAsyncBattleTutorial);
		tutorialBadgeObjective.SetActive(isShowTutorialBadgeObjective);
		tutorialBadgeRanking.SetActive(Model.Instance.D.TutorialService.IsNotClearRanking);		
	}
}
