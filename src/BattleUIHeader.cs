/*
 * Drives the battle screen's header: the countdown label, the battle-resource digit counter, the
 * harvest "+N" popup, both armies' HP bars and the pause screen. Update polls the battle models
 * every frame, fetching the battalion and garrison models lazily until they exist, then animates
 * only what changed since the last frame. The stored previous values (prevBRAmount, prevPlayerHP,
 * prevEnemyHP) and the tween handle fields are shared by these paths, and each new animation
 * destroys the previous handle for the same slot before replacing it. Initialize resets this state
 * and BattleStart/BattleEnd enable and disable the pause button; OnDisable tears the tweens down.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Battle;
using BattleModel;
using Daughters;

/// <summary>
/// Header component; all widget references are assigned in the inspector, and the per-frame logic
/// assumes they are set.
/// </summary>
public class BattleUIHeader : MonoBehaviour
{
	#region Private Consts

	/// <summary>
	/// Hpが０を判断する数値
	/// </summary>
	private const float zeroHpValue = 0.001f;

	#endregion

	#region Public Properties

	/// <summary>
	/// バトルリソースの表示の基準座標
	/// </summary>
	public Vector3 BrRootPosition { get; private set; }

	#endregion

	#region Private Fields

	/// <summary>
	/// バトルリソースの数値の表示を担当するUIWidget.
	/// 999が上限です.
	/// </summary>
	[SerializeField]
	private UISprite[] spriteBR = new UISprite[3];

	/// <summary>
	/// バトルリソースの増加時に増加量を表示するUIWidget.
	/// 999が上限です.
	/// </summary>
	[SerializeField]
	private UISprite[] spriteIncBR = new UISprite[4];


	/// <summary>
	/// バトル残り時間を描画するラベル
	/// </summary>
	[SerializeField]
	private UILabel labelTime;

	/// <summary>
	/// ポーズボタン UIButtonEvent
	/// </summary>
	[SerializeField]
	private UIButtonEvent buttonPause;

	/// <summary>
	/// 自軍残りHP表示プログレスバー
	/// </summary>
	[SerializeField]
	private UIProgressBar pbPlayer;

	/// <summary>
	/// 敵軍残りHP表示プログレスバー
	/// </summary>
	[SerializeField]
	private UIProgressBar pbEnemy;

	/// <summary>
	/// 自軍ピンチゲージ
	/// </summary>
	[SerializeField]
	private UISprite playerPinchGauge;

	/// <summary>
	/// 敵軍ピンチゲージ
	/// </summary>
	[SerializeField]
	private UISprite enemyPinchGauge;

	/// <summary>
	/// バトル中のポーズボタン.
	/// UIButtonAOEを装備()
	/// </summary>
	[SerializeField]
	private UIButtonAOE pauseButton;


	/// <summary>
	/// Parent handed to BattleLogManager.Initialize each time the header is enabled.
	/// </summary>
	[SerializeField]
	private Transform logRoot;

	/// <summary>
	/// Parent for the condition counters; only used in campaign battles.
	/// </summary>
	[SerializeField]
	private Transform conditionCountRoot;

	/// <summary>
	/// 行動リソースアイコン、行動リソース増加表示アイコンの親.
	/// アニメーション時に使います.
	/// </summary>
	[SerializeField]
	private UIWidget brIncRoot;

	/// <summary>
	/// インクリメント量の増加量のアニメーションの開始位置を決めるプレースホルダ
	/// </summary>
	[SerializeField]
	private UIWidget brIncPlaceholderStart;

	/// <summary>
	/// インクリメント量の増加量のアニメーションの停止位置を決めるプレースホルダ
	/// </summary>
	[SerializeField]
	private UIWidget brIncPlaceholderStop;

	/// <summary>
	/// 行動リソースアイコンの添付物
	/// </summary>
	[SerializeField]
	private UISprite brIcon;


	/// <summary>
	/// Fetched lazily by Update (or eagerly by Initialize); stays null until the model for the
	/// player's group exists, and all resource display work is skipped while it is null.
	/// </summary>
	BattleModel.BattleBattalionModel battalion;
	BattleModel.BattleGarrisonModel playerGarrison;
	BattleModel.BattleGarrisonModel enemyGarrison;

	/// <summary>
	/// HP fractions (0 to 1) last shown on the bars; only lowered, since only drops are animated,
	/// and reset to 1 by Initialize.
	/// </summary>
	float prevPlayerHP = 1.0f;	//	前フレームのHP保存用変数
	float prevEnemyHP = 1.0f;	//	前フレームのHP保存用変数

	/// <summary>
	/// Shake tweens for the two HP bars, replaced on every hit.
	/// </summary>
	GoTween goTweenPlayer;
	GoTween goTweenEnemy;

	/// <summary>
	/// HP減少状態のチェイン保存用(自軍用)
	/// </summary>
	GoTweenChain goTweenChainPinchPlayer;
	/// <summary>
	/// HP減少状態のチェイン保存用(敵軍用)
	/// </summary>
	GoTweenChain goTweenChainPinchEnemy;

	/// <summary>
	/// 自軍HPゲージ用移動トゥイーン
	/// </summary>
	GoTween playerHpTween;

	/// <summary>
	/// 敵軍HPゲージ用移動トゥイーン
	/// </summary>
	GoTween enemyHpTween;

	/// <summary>
	/// Non-null while a pause screen is open; it guards against opening a second one and is cleared
	/// by the close callback.
	/// </summary>
	private BattleUIPause pauseUI;

	/// <summary>
	/// バトルリソースの表示の1の位から最大桁ごとに保持するトゥイーンフロー
	/// </summary>
	private GoTweenFlow[] brNumTweenFlows = new GoTweenFlow[3];

	/// <summary>
	/// 行動リソースの増加表示アニメーションのトゥイーンフロー
	/// </summary>
	private GoTweenFlow brIncTweenFlow;

	/// <summary>
	/// 行動リソースの増加表示アニメーションの際に、アイコンに添付するエフェクト
	/// </summary>
	BattleEffect brIncIconEffect;

	/// <summary>
	/// Resource amount currently drawn; Update compares it with the model each frame to detect
	/// changes.
	/// </summary>
	int prevBRAmount;

	#endregion


	#region MonoBehaviour Methods

	private void OnEnable()
	{
		// Paired with the Remove in OnDisable so that repeated enable/disable cycles do not
		// register the click twice.
		EventDelegate.Add( buttonPause.onClick, OnPauseClick );

		if( DataModel.BattleCondition.IsTutorial )
		{
			labelTime.text = "--:--";
		}
		else
		{
			// 600 seconds gives Minutes 10 and Seconds 0, so the label reads "10:00" until
			// UpdateTime takes over.
			TimeSpan span = new TimeSpan(0, 0, 600);
			labelTime.text = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
		}


		prevBRAmount = 0;
		BattleLogManager.Initialize( logRoot );
		if( DataModel.BattleCondition.IsCampaign ) {
			BattleConditionCountManager.Initialize( conditionCountRoot );
			// Recorded as a local position, relative to its parent, of the parent of the first
			// digit sprite.
			BrRootPosition = spriteBR[0].transform.parent.localPosition;
		}
	}

	private void OnDisable()
	{
		EventDelegate.Remove( buttonPause.onClick, OnPauseClick );

		if( goTweenPlayer != null)
		{
			goTweenPlayer.destroy();
			goTweenPlayer = null;
		}
		if( goTweenEnemy != null)
		{
			goTweenEnemy.destroy();
			goTweenEnemy = null;
		}
		if( goTweenChainPinchPlayer != null)
		{
			goTweenChainPinchPlayer.destroy();
			goTweenChainPinchPlayer = null;
		}
		if( goTweenChainPinchEnemy != null)
		{
			goTweenChainPinchEnemy.destroy();
			goTweenChainPinchEnemy = null;
		}
		if( brIncIconEffect != null )
		{
			brIncIconEffect.Dispose();
		}
		for( int i = 0; i < brNumTweenFlows.Length; ++i ) {
			if( brNumTweenFlows[i] != null ) {
				brNumTweenFlows[i].destroy();
				brNumTweenFlows[i] = null;
			}
		}
		if( brIncTweenFlow != null ) {
			brIncTweenFlow.destroy();
			brIncTweenFlow = null;
		}
		// Cleanup mirrors OnEnable: the click is unregistered and every stored tween, flow and
		// effect is destroyed so none keeps animating widgets of a disabled header.
		BattleLogManager.Instance.OnDestroy();
	}

	void Update()
	{
		UpdateTime();

		if (battalion != null)
		{
			if (prevBRAmount != battalion.BattleResources)
			{
				// The "+N" popup appears only for increases flagged as harvests; the flag is
				// cleared so one harvest plays once. A prev of 40 and a new value of 55 shows
				// "+15". Decreases and unflagged gains only update the digits.
				if( battalion.HasHarvestedResources && battalion.BattleResources > prevBRAmount )
				{
					battalion.HasHarvestedResources = false;
					ShowBattleResourceIncrementAnimation( battalion.BattleResources - prevBRAmount );
				}
				SetBattleResourceSprite( battalion.BattleResources, prevBRAmount );
				prevBRAmount = battalion.BattleResources;
			}
		}
		else
		{
			// Retries every frame until the model exists, so the header copes with being enabled
			// before the battle models are created.
			battalion = BattleModel.BattleBattalionModel.Get(DataModel.BattleCondition.MyArmy.GroupID);
		}


		if (playerGarrison != null)
		{
			UpdateGarrisonHpBar(playerGarrison);
		}
		else
		{
			playerGarrison = BattleModel.BattleGarrisonModel.Get(DataModel.BattleCondition.MyArmy.GroupID);
		}


		if (enemyGarrison != null)
		{
			UpdateGarrisonHpBar(enemyGarrison);
		}
		else
		{
			enemyGarrison = BattleModel.BattleGarrisonModel.Get(DataModel.BattleCondition.EnemyArmy.GroupID);
		}
	}

	#endregion


	#region Other Methods

	/// <summary>
	/// 残りバトル時間の更新
	/// </summary>
	private void UpdateTime()
	{
		if( DataModel.BattleCondition.IsTutorial )
		{
			labelTime.text = "--:--";
			return;
		}

		// The cast truncates, so 12.9 s remaining shows 00:12.
		int remain = (int)BattleModel.BattleTimer.remainingTime;

		TimeSpan span = new TimeSpan( 0, 0, remain);
		labelTime.text = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);

		// 終了時点30秒前になったら点滅処理
		const int BlinkTime = 30;
		const float FadeTimeRate = 0.3f;

		//	点滅してもいいのは 30秒から0秒の間
		if (remain >= 0 && remain <= BlinkTime)
		{
			// While paused the label is held fully visible instead of blinking.
			if( BattleCtrl.Instance.IsPause )
			{
				labelTime.alpha = 1.0f;
				return;
			}

			//	点滅しているパーセントを割り出します。
			//	1秒間かかりますので 0.0f 〜 1.0f で表現
			//	最初にフェードインして、中間で停止して、最後にフェードアウト
			//	点滅するフェードインアウト時間を 1秒の 30%にする
			float t = 1.0f - ( BattleModel.BattleTimer.remainingTime - remain );
			// t is one minus the fractional part of the remaining time, so it runs from 0 to 1
			// across each second. Example: 12.9 s gives t 0.1 and alpha 0.33 (fading in), 12.5 s
			// gives t 0.5 and alpha 1, and 12.1 s gives t 0.9 and alpha 1 − 0.2/0.3 ≈ 0.33 (fading
			// out).
			const float fe = 1.0f - FadeTimeRate;

			//	フェードイン中
			if (t >= 0.0f && t < FadeTimeRate)
			{
				labelTime.alpha = t / FadeTimeRate;
			}
			//	通常状態(alpha = 100%)
			else if (t >= FadeTimeRate && t <= fe)
			{
				labelTime.alpha = 1.0f;
			}
			//	フェードアウト中
			else if (t > fe )
			{
				labelTime.alpha = 1.0f - ((t - fe ) / FadeTimeRate );
			}
		}

	}

	/// <summary>
	/// Get the number of digits in an integer
	/// https://stackoverflow.com/a/1383520
	/// </summary>
	/// <param name="n"></param>
	/// <returns>The number of digits - 1</returns>
	private int GetDigit( int n ) {
		// Counts how many times n can be divided by 10 before reaching 0: 0 through 9 give 0, 10
		// gives 1 and 999 gives 2. Callers use the result as the highest digit index to show.
		int digit = 0;
		int p = n;
		while( ( p = p / 10 ) != 0 ) digit += 1;
		return digit;
	}

	/// <summary>
	/// 行動リソース表示用のスプライトにオフセットの増加量を反映
	/// </summary>
	/// <param name="newAmount"></param>
	/// <param name="oldAmount"></param>
	private void SetBattleResourceSprite( int newAmount, int oldAmount ) {
		// Digits are stored with the ones place at index 0. With three sprites, amounts above 999
		// show only their lowest three digits.
		int maxDigit = GetDigit( newAmount );
		for( int i = 0, max = spriteBR.Length; i < max; ++i ) {
			if( i > maxDigit ) {
				spriteBR[i].enabled = false;
				continue;
			}

			// The divisor works out to 10 for every i, and both amounts are divided by 10 at the
			// end of each pass, so this is the current digit. Going from 118 to 125: the ones
			// (8→5) and tens (1→2) animate, and the hundreds (1→1) is left alone.
			int numIndex = newAmount % (int)( (int)Mathf.Pow( 10, i + 1 ) / Mathf.Pow( 10, i ) );
			spriteBR[i].enabled = true;
			if( numIndex != oldAmount % (int)( (int)Mathf.Pow( 10, i + 1 ) / Mathf.Pow( 10, i ) ) ) {
				UISprite targetBr = spriteBR[i];
				if( brNumTweenFlows[i] != null ) {
					brNumTweenFlows[i].destroy();
					// An interrupted flow can leave the digit raised partway through its slide, so
					// it is put back to local y 12 before goalPos is read below; otherwise the new
					// slide would end at the offset spot.
					targetBr.cachedTransform.localPosition = new Vector3( targetBr.cachedTransform.localPosition.x, 12 );
				}

				GoTweenFlow flow = new GoTweenFlow( new GoTweenCollectionConfig().setId( UIAnimationUtil.AnimationId ) );

				Vector3 goalPos = targetBr.cachedTransform.position;
				// The fade-out fills the first 0.2 s of the flow. Its completion swaps in the new
				// digit sprite and raises the digit 10 local units, so the slide inserted at 0.2 s
				// brings it down from above while fading from 0.5 alpha to full.
				GoTween fadeOutTween = UIAnimationUtil.FadeOut( targetBr, 0.2f, 0.0f, GoEaseType.Linear, () => {
					// 表示する値を変更、スライド分の初期化
					targetBr.spriteName = string.Format( "txt-num-{0}", numIndex );
					Vector3 pos = targetBr.cachedTransform.localPosition;
					targetBr.cachedTransform.localPosition = new Vector3( pos.x, pos.y + 10 );
				} );
				flow.insert( 0, fadeOutTween );
				flow.insert( 0.2f, CreateSlideIn( targetBr, 0.3f, 0.5f, goalPos ) );
				flow.play();
				brNumTweenFlows[i] = flow;
			}

			newAmount /= 10;
			oldAmount /= 10;
		}
	}

	/// <summary>
	/// 行動リソースの増加量表示用のスプライトにオフセットの増加量を反映
	/// </summary>
	/// <param name="amount"></param>
	private void SetBattleResourceIncreaseSprite( int amount ) {
		int maxDigit = GetDigit( amount );
		for( int i = 0, max = spriteIncBR.Length; i < max; ++i ) {
			if( i > maxDigit ) {
				spriteIncBR[i].enabled = false;
				continue;
			}
			// Fills digits from the ones place upward, like the main counter.
			spriteIncBR[i].spriteName = string.Format( "txt-num-{0}", amount % 10 );
			spriteIncBR[i].enabled = true;
			amount /= 10;
		}

		// The plus sign goes just left of the highest digit: 25 shows as "5", "2", "+" across
		// indices 0 to 2, with index 3 hidden. An amount of 1000 or more uses all four sprites for
		// digits and gets no plus.
		int plusIndex = maxDigit + 1;
		if( plusIndex >= spriteIncBR.Length ) return;
		spriteIncBR[plusIndex].spriteName = "txt-num-plus";
		spriteIncBR[plusIndex].enabled = true;
	}

	/// <summary>
	/// スライドインするアニメーションの生成
	/// </summary>
	/// <param name="target"></param>
	/// <param name="duration"></param>
	/// <param name="slideGoal"></param>
	/// <param name="callback"></param>
	/// <returns></returns>
	private GoTween CreateSlideIn( UIWidget target, float duration, float initialAlpha, Vector3 slideGoal, Action callback = null ) {
		// The start position is read again in onBegin because, inside a flow, the tween begins
		// later and the widget may have moved by then, as the digit does when its fade-out
		// callback raises it.
		Vector3 startPos = target.cachedTransform.position;
		GoTweenConfig config = new GoTweenConfig();
		config.onBegin( tw => {
			target.alpha = initialAlpha;
			startPos = target.cachedTransform.position;
		} );
		// The tween animates no properties of its own; this callback does the work. Alpha rises
		// linearly from initialAlpha to 1, while position follows a circ-out curve toward
		// slideGoal.
		config.onUpdate( tw => {
			target.alpha = Mathf.Lerp( initialAlpha, 1.0f, tw.totalElapsedTime / tw.totalDuration );
			float rate = Utility.GetEasingFuncCustomCircOut( tw.totalElapsedTime, 0.0f, 1.0f, tw.totalDuration );
			target.cachedTransform.position = Vector3.Lerp( startPos, slideGoal, rate );
		} );
		config.onComplete( tw => {
			target.alpha = 1.0f;
			if( callback != null ) callback();
		} );
		config.setId( UIAnimationUtil.AnimationId );
		return Go.to( target.cachedTransform, duration, config );
	}

	/// <summary>
	/// 行動リソースの増加量表示のアニメーションを再生
	/// </summary>
	/// <param name="amount"></param>
	private void ShowBattleResourceIncrementAnimation( int amount ) {
		SetBattleResourceIncreaseSprite( amount );
		BattleSound.PlaySE( "Play_SE_BATTLE_BR_ADD" );
		// Restarting mid-animation first hides the popup and puts it back at the start
		// placeholder, the same state the exit tween leaves it in, so the new slide always starts
		// there.
		if( brIncTweenFlow != null ) {
			brIncTweenFlow.destroy();
			brIncRoot.alpha = 0.0f;
			brIncRoot.cachedTransform.position = brIncPlaceholderStart.cachedTransform.position;
		}
		brIncTweenFlow = new GoTweenFlow( new GoTweenCollectionConfig().setId( UIAnimationUtil.AnimationId ) );
		// スライドイン
		brIncTweenFlow.insert( 0f, 
			CreateSlideIn( brIncRoot, 0.4f, 1.0f, brIncPlaceholderStop.cachedTransform.position, () => {
				//  スライド完了
				brIncIconEffect = new BattleEffect( "Effects.unity3d|Effects/Battle/ba068/ba068_prefab", CategoryEnum.Battle );
				// Once the slide finishes, an effect is popped onto the resource icon and
				// scheduled for disposal 0.5 s after its own duration.
				brIncIconEffect = BattleEffectManager.Instance.PopBattleEffect( "Effects.unity3d|Effects/Battle/ba068/ba068_prefab", brIcon.cachedTransform, Vector3.zero );
				BattleEffectManager.Instance.AddUnspawnTimerEvent( brIncIconEffect, brIncIconEffect.Duration + 0.5f, () => {
					if( brIncIconEffect != null ) {
						brIncIconEffect.Dispose();
						brIncIconEffect = null;
					}
				} );
				brIncIconEffect.Play();
			} ) );

		// 少し右にスライドしてフェードアウト
		Vector3 startPos = brIncPlaceholderStart.cachedTransform.position;
		// The exit begins at 1.4 s into the flow. For 0.3 s it moves the popup from the start
		// placeholder 0.5 world units to the right, then hides the popup and parks it back at the
		// start placeholder.
		Vector3 goalPos = new Vector3( startPos.x + 0.5f, startPos.y );
		GoTweenConfig config = new GoTweenConfig();
		config.onUpdate( t => {
			float rate = Utility.GetEasingFuncCustomCircOut( t.totalElapsedTime, 0.0f, 1.0f, t.totalDuration );
			brIncRoot.cachedTransform.position = Vector3.Lerp( startPos, goalPos, rate );
		} );
		config.onComplete( tw => {
			brIncRoot.alpha = 0.0f;
			brIncRoot.cachedTransform.position = brIncPlaceholderStart.cachedTransform.position;
		} );
		config.setId( UIAnimationUtil.AnimationId );
		brIncTweenFlow.insert( 1.4f, Go.to( brIncRoot.cachedTransform, 0.3f, config ) );
		brIncTweenFlow.play();
	}

	#endregion

	#region HP Bar Effect Methods
	void UpdateGarrisonHpBar(BattleModel.BattleGarrisonModel garrisonModel)
	{
		// One method serves both sides. The side is picked from the group id, and the matching
		// bar, stored HP and tween are then read into locals.
		bool isPlayer = BattleMainModel.Instance.IsPlayerGroup(garrisonModel.GroupId);

		UIProgressBar progressBar = isPlayer ? pbPlayer : pbEnemy;
		float prevHP = isPlayer ? prevPlayerHP : prevEnemyHP;
		GoTween tween = isPlayer ? playerHpTween : enemyHpTween;

		float nowHP = (float)garrisonModel.HPPercent;

		// HPが減っているかをチェック
		if (prevHP > nowHP)
		{
			// 既にアニメーション中であれば削除をしておく
			if (tween != null)
			{
				// The running gauge tween is destroyed so two tweens never write the same bar; the
				// field is cleared because only the local copy is touched here.
				tween.destroy();
				if (isPlayer)
				{
					playerHpTween = null;
				}
				else
				{
					enemyHpTween = null;
				}
			}

			// HPゲージアニメーション処理開始
			ChangeHPGauge(progressBar.value, nowHP, progressBar, isPlayer);

			// 今保存する
			if (isPlayer)
			{
				// The stored HP is updated before CheckPinchHPBar, which reads it to test the 25%
				// threshold. An HP rise leaves both the bar and the stored value unchanged.
				prevPlayerHP = nowHP;
			}
			else
			{
				prevEnemyHP = nowHP;
			}

			// ピンチかをチェック処理 (25%以下でHPが減少した場合のみ処理する)
			CheckPinchHPBar(progressBar, isPlayer);

			// 減った場合は減ったことが分かるようにシェイク処理を行う
			ShakeHPBar(progressBar, isPlayer);
		}
	}

	/// <summary>
	/// HPゲージ減少中
	/// </summary>
	/// <param name="start">開始位置</param>
	/// <param name="end">終了位置</param>
	/// <param name="pb">アニメーション対象のプログレスバー</param>
	/// <param name="isPlayer">自軍:true 敵軍:false</param>
	void ChangeHPGauge(float start, float end, UIProgressBar pb, bool isPlayer)
	{
		//カットイン(チェイン)ハンドル
		GoTweenChain pinchTween = isPlayer ? goTweenChainPinchPlayer : goTweenChainPinchEnemy;
		//カットインスプライト受け取り
		UISprite pinchSprite = isPlayer ? playerPinchGauge : enemyPinchGauge;
		//現在のパーセンテージとHPが減る後のパーセンテージを取得
		//現在のHP - HPが減る後のHP
		float value = (pb.value - end) * 100.0f;

		//　パーセンテージ10%に対して 0.5秒とする
		float time = value / 20;

		//　時間が0.01秒以下の場合は動かさない
		if (time > 0.01f)
		{
			// Duration is the drop in percentage points divided by 20. A drop from 0.80 to 0.70
			// (10 points) takes 0.5 s, drops of 20 points or more are capped at 1 s, and drops of
			// 0.2 points or less are applied at once by the else branch.
			if (time > 1.0f)
			{
				time = 1.0f;
			}

			//　時間に対してスライダーを移動させる
			GoTween tween = Go.to(
				pb.cachedTransform,
				time,
				new GoTweenConfig()
					.onUpdate((t) =>
					{
						// Lerps from the bar's value at call time, not the stored HP, so an
						// interrupted tween continues from wherever the bar was left.
						pb.value = Mathf.Lerp(start, end, Utility.GetEasingFuncCustomOut( t.totalElapsedTime, 0.0f, 1.0f, t.totalDuration ));	
						}));

			//　移動が完了したら複製してたトゥインを破棄する
			tween.setOnCompleteHandler((_) =>
			{
				tween.destroy();
				tween = null;
				//　バーが0になったらピンチを解除する
				if (pb.value < zeroHpValue)
				{
					//　点滅が停止
					if (pinchTween != null)
					{
						pinchTween.destroy();
						pinchTween = null;
					}

					pinchSprite.enabled = false;
				}
			});

			//　移動する処理を開始する
			tween.play();

			//　HPが移動しているのでHPを移動させるトゥインを設定する
			if (isPlayer)
			{
				playerHpTween = tween;
			}
			else
			{
				enemyHpTween = tween;
			}
		}
		else
		{
			pb.value = end;
		}
	}

	/// <summary>
	/// HP描画状態の確認、失った際縮小状態になるかの確認する
	/// </summary>
	/// <param name="progressBar">ゲージ描画</param>
	/// <param name="isPlayer">自軍フラグ</param>
	void CheckPinchHPBar(UIProgressBar progressBar, bool isPlayer)
	{
		//ゲージ格納
		UISprite pinchSprite = isPlayer ? playerPinchGauge : enemyPinchGauge;

		//ピンチゲージがON、もしくはHPが25%より多ければ処理を戻す
		if (pinchSprite.enabled || (isPlayer ? prevPlayerHP : prevEnemyHP) > 0.25f)
		{
			// The enabled pinch sprite is the guard that makes this run once per side until
			// Initialize hides it again.
			return;
		}

		//スプライト表示
		pinchSprite.enabled = true;
		//バーの色を赤色に変更
		progressBar.backgroundWidget.color = Color.red;

		//カットイン(チェイン)用
		GoTweenChain TweenChain = isPlayer ? goTweenChainPinchPlayer : goTweenChainPinchEnemy;

		//既存のチェインがあれば破棄する
		if (TweenChain != null)
		{
			TweenChain.destroy();
		}
		// The new blink chain is stored back into the side's field so later code can destroy it.
		TweenChain = UIAnimationUtil.BlinkAnimation( pinchSprite, 0.3f, 0.0f, 1.0f, 0.0f, true, string.Empty );

		//自軍用
		if (isPlayer)
		{
			goTweenChainPinchPlayer = TweenChain;
		}
		else
		{
			goTweenChainPinchEnemy = TweenChain;
		}

		if (isPlayer)
		{
			//ROOT取得
			Transform parent = UISceneManager.Instance.Root.gameObject.transform;

			//オブジェクト生成を行う
			GameObject obj = ResourceManager.Spawn("Prefabs/SceneBattle/UI/DangerPlayer", parent, CategoryEnum.Battle, true);
			// Anchoring all four edges to the UI root makes the spawned danger overlay, player
			// side only, stretch to fill the screen.
			List<NGUIToolsAOE.AnchorSetting> anchors = new List<NGUIToolsAOE.AnchorSetting>() { new NGUIToolsAOE.AnchorSetting(parent, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 0),
																								new NGUIToolsAOE.AnchorSetting(parent, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 0),
																								new NGUIToolsAOE.AnchorSetting(parent, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
																								new NGUIToolsAOE.AnchorSetting(parent, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0)};
			NGUIToolsAOE.SetAnchors(obj.GetComponent<UIWidget>(), anchors);
		}
	}

	/// <summary>
	/// HPバーを振動させます。
	/// </summary>
	/// <param name="bar">揺れるバー</param>
	/// <param name="isPlayer">自軍なのか</param>
	void ShakeHPBar(UIProgressBar bar, bool isPlayer)
	{
		GoTween tween = isPlayer ? goTweenPlayer : goTweenEnemy;

		if (tween != null)
		{
			// A shake already running is destroyed, so rapid hits restart the shake instead of
			// stacking offsets.
			tween.destroy();
		}
		// Shakes the bar's position by up to 0.05 on x and y for 0.5 s.
		tween = GoKitTweenExtensions.shake(bar.transform, 0.5f, new Vector3(0.05f, 0.05f, 0), GoShakeType.Position, 1, false);

		if (isPlayer)
		{
			goTweenPlayer = tween;
		}
		else
		{
			goTweenEnemy = tween;
		}
	}
	#endregion

	#region Public Methods


	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		//バーの背景色を白に戻しておく
		pbPlayer.backgroundWidget.color = Color.white;
		pbEnemy.backgroundWidget.color = Color.white;

		playerPinchGauge.enabled = false;
		enemyPinchGauge.enabled = false;

		// The pause button stays disabled until BattleStart is called.
		pauseButton.isEnabled = false;

		battalion = BattleModel.BattleBattalionModel.Get(DataModel.BattleCondition.MyArmy.GroupID);
		playerGarrison = BattleModel.BattleGarrisonModel.Get(DataModel.BattleCondition.MyArmy.GroupID);
		enemyGarrison = BattleModel.BattleGarrisonModel.Get(DataModel.BattleCondition.EnemyArmy.GroupID);

		prevPlayerHP = 1.0f;
		prevEnemyHP = 1.0f;

		labelTime.alpha = 1.0f;

		// Both bars start full to match the stored HP of 1, so the first real drop animates down
		// from 100%.
		pbPlayer.value = prevPlayerHP;
		pbEnemy.value = prevEnemyHP;
	}

	/// <summary>
	/// Battles the start.
	/// </summary>
	public void BattleStart()
	{
		pauseButton.isEnabled = true;
	}

	/// <summary>
	/// Battles the end.
	/// </summary>
	public void BattleEnd()
	{
		pauseButton.isEnabled = false;
	}

	/// <summary>
	/// ポーズボタン押下時の処理
	/// </summary>
	public void OnPauseClick()
	{
		if (pauseUI != null) {
			return;
		}

		// The battle model is paused before the screen opens. OpenPause can also be called
		// directly, for example with isResume true, without this pause call.
		BattleMainModel.Instance.BattlePause();
		OpenPause( false );
	}

	public void OpenPause( bool isResume ) {
		if( pauseUI != null ) {
			return;
		}

		// The pause prefab is spawned on the pause layer. Its close callback below unspawns it and
		// clears pauseUI, which allows the next open.
		GameObject go = BattleUIController.Instance.Spawn(
			"Prefabs/SceneBattle/UI/BattleUIPause",
			BattleUIController.BattleUILayer.Pause, true
		);

		pauseUI = go.GetComponent<BattleUIPause>();
		pauseUI.Setup(
			DataModel.BattleCondition.IsCampaign ? BattleUIPause.BattleMode.CAMPAIGN : BattleUIPause.BattleMode.PVP,
			DataModel.BattleCondition.IsCampaign ? BattleWinLoseConditionModel.WinConditions : new List<BattleModel.BattleWinLoseCondition>(),
			DataModel.BattleCondition.IsCampaign ? BattleWinLoseConditionModel.LoseConditions : new List<BattleModel.BattleWinLoseCondition>(),
			() => { // close
				ResourceManager.Unspawn( go );
				pauseUI = null;
			}, isResume );
	}

	public void ClosePause() {
		if( pauseUI == null ) {
			return;
		}
		// Closing goes through the pause screen's own return handler rather than unspawning here.
		pauseUI.OnReturnBattleClick();
	}
	#endregion

	/// <summary>
	/// バトルリソースを最新の状態に更新する.
	/// </summary>
	public void ForceUpdateBattleResource()
	{
		// Sets every digit instantly with no animation; battalion must already have been fetched.
		// Alpha is forced to 1 in case a digit was left mid-fade.
		int amount = battalion.BattleResources;
		int maxDigit = GetDigit( battalion.BattleResources );
		// 表示の更新をする
		for( int i = 0, max = spriteBR.Length; i < max; ++i ) {
			UISprite tr = spriteBR[i];
			// 最大桁より大きいindexのスプライトは表示しない
			if( i > maxDigit ) {
				tr.enabled = false;
				continue;
			}

			int numIndex = amount % 10;
			tr.spriteName = string.Format( "txt-num-{0}", numIndex );
			// 表示させて、透過度を正常にする
			tr.enabled = true;
			tr.alpha = 1.0f;
			amount /= 10;
		}

		// Syncing prevBRAmount stops the next Update from treating this value as a change and
		// animating it.
		prevBRAmount = battalion.BattleResources;
	}
}
