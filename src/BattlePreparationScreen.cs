/*
 * Pre-battle screen for four modes: async skirmish, campaign, rob and revenge. Each static Show
 * method runs a preload command behind the loading indicator, then adds the prefab and calls an
 * Init method that records the mode in the static battleType, registers map-object placements,
 * sets the background and decks, and plays an entrance effect. Clicks are accepted only in the
 * Idle state, and allowStartBattle lets one start request through until an error handler reopens
 * it. A successful start plays the exit effect, and OnOutAnimationEnd switches to the battle
 * scene; in rob mode LateUpdate also runs a countdown.
 */
using BattleResult;
using DataModel;
using Sisters;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattlePreparationScreen : UISceneNode, ISleeper
{
	/// <summary>
	/// Static, so the last Init call decides the mode for whichever instance reads it.
	/// </summary>
	private static BattleType battleType = BattleType.Async;

	[SerializeField]
	private BattlePreparationDeck playerDeck;

	[SerializeField]
	private BattlePreparationDeck enemyDeck;

	[SerializeField]
	private BattlePreparationVictoryConditions victoryConditions;

	[SerializeField]
	private GameObject conditionsObj;

	[SerializeField]
	private UITextureBackground background;

	[SerializeField]
	private UILabel deckName;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private GameObject battleRobButtonContent;

	[SerializeField]
	private GameObject battleRobLabelContent;

	[SerializeField]
	private UILabel battleRobRemainingLabel;

	private AnimationState animationState;

	/// <summary>
	/// Set by SetDisplayData, cleared right after StartBattle, and set again by several error
	/// dialogs so the player can retry.
	/// </summary>
	private bool allowStartBattle;

	/// <summary>
	/// False while the event-ended dialog is open; its close callback sets it back to true.
	/// </summary>
	private bool isEventFinishDialogClose;

	private bool isEvent;

	private bool isNewScreen;

	/// <summary>
	/// Once true, LateUpdate stops checking; it is also passed to the rob lose-result screen.
	/// </summary>
	private bool checkTimeUpRob;

	/// <summary>
	/// Set once a surrender is confirmed so the countdown in LateUpdate stops.
	/// </summary>
	private bool isSurrender;

	/// <summary>
	/// Filled only by InitAsyncBattle, from the rival info's resource reward.
	/// </summary>
	private IList<PreBattleDetailDialog.Reward> rewards;

	private Sisters.BattleMapMaster mapMaster;

	private int asyncEnemyId;

	private bool isAsyncNpcBattle;

	private ICampaignLevel campaignLevel;

	private IAllianceRevengeInformation revengeInfo;

	private HeaderUITitleCtrl header;

	private AlreadyExistEffect effect;

	/// <summary>
	/// Non-null while the campaign condition overlay is open; OnBackKey closes it instead of
	/// leaving the screen.
	/// </summary>
	private GameObject conditionScreen;

	/// <summary>
	/// Reset to true by each Init; the over-capacity warning is shown once, and the next start tap
	/// goes ahead.
	/// </summary>
	private bool isShowResoucesAlert = true;

	public override string Name
	{
		get;
		set;
	}

	public override UISceneAttributes Attributes
	{
		get
		{
			// A screen opened over the previous one gets a close button; the overlay variant used
			// by campaign with isNewScreen false gets a back button.
			if (isNewScreen)
			{
				return UISceneAttributes.ButtonClose | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
			}
			return UISceneAttributes.ButtonBack | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
		}
	}

	private bool isAsyncBattle
	{
		get
		{
			return battleType == BattleType.Async;
		}
	}

	private bool isBattleRob
	{
		get
		{
			return battleType == BattleType.Rob;
		}
	}

	private bool isRevenge
	{
		get
		{
			return battleType == BattleType.Revenge;
		}
	}

	public static void Show(int enemyId, bool isNpc)
	{
		AsyncBattlePreloadCommand command = new AsyncBattlePreloadCommand(enemyId);
		// The screen is created only after the preload finishes, so the Init methods can fetch
		// assets from cache with Get calls.
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
		{
			UISceneManager.Instance.AddScreen("Prefabs/PreBattle/BattlePreparation", new TransitionBottom(), Daughters.CategoryEnum.PreBattle, delegate(GameObject go)
			{
				BattlePreparationScreen component = go.GetComponent<BattlePreparationScreen>();
				// Enabled for the entrance; OnInAnimationEnd disables it again.
				component.animator.enabled = true;
				component.Name = "SKIRMISH_BATTLE_DATA_CHECK_TITLE";
				component.isNewScreen = true;
				component.InitAsyncBattle(enemyId, isNpc);
			});
		});
	}

	public static void Show(ICampaignLevel level, Sisters.BattleMapMaster map, string scenarioName, bool isEvent, bool isNewScreen = true)
	{
		Transition transition = new TransitionBottom();
		if (!isNewScreen)
		{
			transition = new TransitionOverlay();
		}
		// The campaign preload loads the map object by map.map_object, the same key SetMapObject
		// uses later.
		CampaignBattlePreloadCommand command = new CampaignBattlePreloadCommand(level, map.map_object);
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
		{
			UISceneManager.Instance.AddScreen("Prefabs/PreBattle/BattlePreparation", transition, Daughters.CategoryEnum.PreBattle, delegate(GameObject go)
			{
				BattlePreparationScreen component = go.GetComponent<BattlePreparationScreen>();
				component.animator.enabled = true;
				component.isNewScreen = isNewScreen;
				component.Name = scenarioName;
				component.InitCampaignBattle(level, map, isEvent);
			});
		});
	}

	public static void ShowRob(int enemyId)
	{
		BattleRobPreloadCommand command = new BattleRobPreloadCommand(enemyId);
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
		{
			UISceneManager.Instance.AddScreen("Prefabs/PreBattle/BattlePreparation", new TransitionBottom(), Daughters.CategoryEnum.PreBattle, delegate(GameObject go)
			{
				BattlePreparationScreen component = go.GetComponent<BattlePreparationScreen>();
				component.animator.enabled = true;
				component.Name = "ROB_BEFORE_BATTLE_TITLE";
				component.isNewScreen = true;
				component.InitBattleRob();
			});
		});
	}

	public static void ShowRevenge(IAllianceRevengeInformation revengeInfo)
	{
		RevengePreloadCommand command = new RevengePreloadCommand(revengeInfo.RevengeId);
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
		{
			UISceneManager.Instance.AddScreen("Prefabs/PreBattle/BattlePreparation", new TransitionBottom(), Daughters.CategoryEnum.PreBattle, delegate(GameObject go)
			{
				BattlePreparationScreen component = go.GetComponent<BattlePreparationScreen>();
				component.animator.enabled = true;
				component.Name = "ALLIANCE_REVENGE_BATTLE_START_HEADER";
				component.isNewScreen = true;
				component.InitRevengeBattle(revengeInfo);
			});
		});
	}

	public void Sleep()
	{
		header = null;
		// Searches active children only; WakeUp has to include inactive ones because this method
		// hides the header.
		header = GetComponentInChildren<HeaderUITitleCtrl>();
		if (header != null)
		{
			header.gameObject.SetActive(false);
		}
		if (WindowButtonParent != null)
		{
			WindowButtonParent.gameObject.SetActive(false);
		}
		// The screen object is deactivated last, after its header and window buttons.
		base.gameObject.SetActive(false);
	}

	public void WakeUp()
	{
		base.gameObject.SetActive(true);
		header = null;
		// includeInactive is true because Sleep left the header deactivated.
		HeaderUITitleCtrl[] componentsInChildren = GetComponentsInChildren<HeaderUITitleCtrl>(true);
		if (componentsInChildren.Length > 0)
		{
			header = componentsInChildren[0];
			if (header != null)
			{
				header.gameObject.SetActive(true);
			}
		}
		if (WindowButtonParent != null)
		{
			WindowButtonParent.gameObject.SetActive(true);
		}
	}

	public override void OnBackKey()
	{
		if (conditionScreen == null)
		{
			base.OnBackKey();
		}
		else
		{
			conditionScreen.GetComponent<BattleUIPause>().OnScreenTapped();
		}
	}

	protected override void OnActive()
	{
		base.OnActive();
		if (isBattleRob)
		{
			IBattleRobService battleRobService = Model.Instance.D.BattleRobService;
			// The expect UI is shown at most once while the service flag stays set.
			if (battleRobService.CanBattleRob() && !battleRobService.IsShowBattleRobExpect)
			{
				BattleRobExpectUI.Show();
				battleRobService.SetIsShowBattleRobExpect(true);
			}
			if (battleRobService.IsDisrupt)
			{
				// The flag is cleared before the dialog so the disruption notice appears only
				// once.
				battleRobService.IsDisrupt = false;
				UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_ERROR_ROB_AFTER_BATTLE_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CITY_ERROR_ROB_AFTER_BATTLE_OK"));
			}
		}
	}

	/// <summary>
	/// Runs every frame in rob mode until time runs out or the player surrenders, updating the
	/// countdown label.
	/// </summary>
	private void LateUpdate()
	{
		if (!isBattleRob || checkTimeUpRob || isSurrender)
		{
			return;
		}
		IBattleRobService battleRobService = Model.Instance.D.BattleRobService;
		int remainingTime = battleRobService.RemainingTime();
		battleRobRemainingLabel.text = TimeFormat.RemainTime(remainingTime);
		// Keeps waiting while a rob is still available and time remains; otherwise it falls
		// through to the expiry handling once.
		if (battleRobService.HasBattleRob() && !battleRobService.IsTimeUp())
		{
			return;
		}
		// Latched first so that later frames return early and the dialog is not shown again.
		checkTimeUpRob = true;
		battleRobService.SetIsBattleRobEncounter(false);
		battleRobService.SetIsBattleRobLoseEvent(false);
		UICommonDialog.Show(DMUtility.GetDicMappedString("ROB_TOP_LOSE_RESULT_HEADER"), UICommonDialog.ButtonType.Positive, delegate
		{
			// Only after the dialog is confirmed is an EXPIRED finish reported, and the result
			// screen shown when the report returns.
			battleRobService.BattleRobReportFinish(BattleFinishReason.EXPIRED, 0L, delegate
			{
				OtherPerson otherPerson = Model.Instance.D.BattleRobService.GetOtherPerson();
				ShowRobResult(otherPerson);
			});
		});
	}

	public void OnClickMapInfo()
	{
		if (animationState != AnimationState.Idle)
		{
			return;
		}
		GameObject dialogObj = ResourceManager.Spawn("Prefabs/PreBattle/PreBattleDetailDialog", base.transform, Daughters.CategoryEnum.PreBattle, true);
		// Takes the first player-base and enemy-base placements that SetMapObject registered; each
		// type needs at least one entry.
		Battle.BattleMapObjectPlacement playerBase = Battle.BattleMapObjectPlacement.GetList(Battle.BattleMapObjectPlacement.MapObjectType.PlayerBase)[0];
		Battle.BattleMapObjectPlacement enemyBase = Battle.BattleMapObjectPlacement.GetList(Battle.BattleMapObjectPlacement.MapObjectType.EnemyBase)[0];
		dialogObj.GetComponent<PreBattleDetailDialog>().SetDialogData(mapMaster.Description, rewards, "SKIRMIISH_BATTLE_REWARD", mapMaster.map_data, playerBase.Position, enemyBase.Position, delegate
		{
			ResourceManager.Unspawn(dialogObj);
		});
	}

	public void OnClickConditionDetail()
	{
		// The condition overlay exists only for campaign battles; the other modes ignore this
		// click.
		if (!isAsyncBattle && !isBattleRob && !isRevenge)
		{
			conditionScreen = ResourceManager.Spawn("Prefabs/SceneBattle/UI/BattleUIPause", base.transform, Daughters.CategoryEnum.PreBattle, true);
			conditionScreen.GetComponent<BattleUIPause>().Setup(BattleUIPause.BattleMode.PreBattle, campaignLevel.WinCampaignConditions, campaignLevel.LoseCampaignConditions, delegate
			{
				ResourceManager.Unspawn(conditionScreen);
				conditionScreen = null;
			});
		}
	}

	public void OnClickArmyChange()
	{
		if (animationState != AnimationState.Idle)
		{
			return;
		}
		// RefreshDeckData runs as the callback after the deck screen, so the player's deck display
		// reflects the edited army.
		DeckScreen.Show(new TransitionBottom(), DeckScreen.DeckScenarioType.SimpleOrgnize, RefreshDeckData);
	}

	public void OnClickStart()
	{
		if (animationState != AnimationState.Idle)
		{
			return;
		}
		// Example: on the first tap with loot over capacity, the warning shows and the method
		// returns; a second tap skips the warning and continues to the soldier checks.
		if (IsOverResources() && isShowResoucesAlert)
		{
			isShowResoucesAlert = false;
			UICommonDialog.Show(DMUtility.GetDicMappedString("BATTLE_DATA_CHECK_RESOURCE_LIMIT_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("BATTLE_DATA_CHECK_RESOURCE_LIMIT_OK"), delegate
			{
			});
			return;
		}
		IBattleService battleService = Model.Instance.D.BattleService;
		BattleAutoChargeLogicType chargeSoldierStatus = battleService.ChargeSoldierStatus;
		// With this status the battle starts without a confirmation dialog.
		if (chargeSoldierStatus == BattleAutoChargeLogicType.BattleStart)
		{
			if (allowStartBattle)
			{
				StartBattle();
				allowStartBattle = false;
			}
		}
		else if (!Model.Instance.D.BattleService.CanStartBattle)
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("BATTLE_SOLDIER_NONE"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("BATTLE_SOLDIER_NONE_OK"));
		}
		else
		{
			string charge = DMUtility.GetDicMappedString("BATTLE_MILITARY_CONFIRM_DIALOG_BATTLE");
			string cancel = DMUtility.GetDicMappedString("BATTLE_MILITARY_CONFIRM_DIALOG_CANCEL");
			string alert = DMUtility.GetDicMappedString("BATTLE_MILITARY_CONFIRM_DIALOG_ALERT_DES");
			// Buttons are cancel then charge; any result other than 0 is taken as the charge
			// button and starts the battle.
			UICommonDialog.Show(alert, UICommonDialog.ButtonStyle.Negative, cancel, UICommonDialog.ButtonStyle.Positive, charge, delegate(int res)
			{
				if (res != 0 && allowStartBattle)
				{
					StartBattle();
					allowStartBattle = false;
				}
			});
		}
	}

	public void OnClickExpect()
	{
		BattleRobExpectUI.Show();
	}

	public void OnClickSurrender()
	{
		string confirm = DMUtility.GetDicMappedString("ROB_SURRENDER_OK");
		string cancel = DMUtility.GetDicMappedString("ROB_SURRENDER_NO");
		string description = DMUtility.GetDicMappedString("ROB_SURRENDER_DES");
		UICommonDialog.Show(description, UICommonDialog.ButtonStyle.Negative, cancel, UICommonDialog.ButtonStyle.Positive, confirm, delegate(int res)
		{
			if (res != 0)
			{
				// Set before the finish report so LateUpdate stops updating while the report is in
				// flight.
				isSurrender = true;
				IBattleRobService battleRobService = Model.Instance.D.BattleRobService;
				battleRobService.BattleRobReportFinish(BattleFinishReason.RETIRED, 0L, delegate
				{
					battleRobService.SetIsBattleRobEncounter(false);
					OtherPerson otherPerson = battleRobService.GetOtherPerson();
					ShowRobResult(otherPerson);
				}, delegate
				{
				});
			}
		});
	}

	/// <summary>
	/// Entering Idle unlocks the click handlers; the animator is stopped until a start succeeds.
	/// </summary>
	private void OnInAnimationEnd()
	{
		animationState = AnimationState.Idle;
		effect.Pause();
		animator.enabled = false;
	}

	private void OnOutAnimationEnd()
	{
		// Only campaign levels with a tutorial ID prepare battle settings and load the tutorial's
		// battle sequence before the scene change.
		if (campaignLevel != null && campaignLevel.BattleTutorialID.HasValue)
		{
			DataModel.BattleCondition.InsertBattleSetting(0);
			DataModel.BattleCondition.SwitchBattleSetting(0);
			Model.Instance.D.TutorialService.BattlePreparation(campaignLevel.BattleTutorialID.Value, DataModel.BattleCondition.GetBattleSetting(1));
			IList<ITutorial> battleSequenceList = Model.Instance.D.TutorialService.GetBattleSequenceList(campaignLevel.BattleTutorialID.Value);
			Model.Instance.TutorialModel.SetTutorialSequence(battleSequenceList);
		}
		Game.Instance.ChangeScene(SceneName.Battle);
	}

	private void OnChargeCanceled()
	{
	}

	private void OnChargeConfirmed()
	{
		IBattleService battleService = Model.Instance.D.BattleService;
		// A gem purchase opens the buy dialog and does not start the battle; every other status
		// charges soldiers and then starts.
		switch (battleService.ChargeSoldierStatus)
		{
		case BattleAutoChargeLogicType.BuyGem:
			SimpleBuyingDialog.ShowVirtualMoney(battleService.ChargeSoldierCost);
			break;
		default:
			battleService.ChargeSoldier();
			if (allowStartBattle)
			{
				StartBattle();
				allowStartBattle = false;
			}
			break;
		}
	}

	private void OnChargeSkipped()
	{
		if (allowStartBattle)
		{
			StartBattle();
			allowStartBattle = false;
		}
	}

	private void OnBattleStartHandler(bool success)
	{
		// On failure nothing changes, and allowStartBattle stays false.
		if (!success)
		{
			return;
		}
		// Replaced with an empty handler so the close button does nothing during the exit
		// animation.
		buttonCloseOverride = delegate
		{
		};
		SoundManager.Instance.PlaySE("Play_UI_BATTLE_START");
		SoundManager.Instance.StopBGM(false);
		StartCoroutine(PlayJingleSE());
		animationState = AnimationState.Out;
		animator.enabled = true;
		// Revenge reuses the async exit effect; every other non-rob mode is treated as campaign.
		if (isAsyncBattle || isRevenge)
		{
			effect.Play("AsyncBattleOut");
		}
		else if (isBattleRob)
		{
			effect.Play("BattleRobOut");
		}
		else
		{
			effect.Play("CampaignBattleOut");
		}
	}

	private IEnumerator PlayJingleSE()
	{
		// The civilization jingle plays half a second after the start sound.
		yield return new WaitForSeconds(0.5f);
		SoundManager.Instance.PlaySE(DMUtility.CivilizationJingle(Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID));
	}

	private void EventFinishedErrorHandler()
	{
		// This handler leaves allowStartBattle false, so the start button stays inactive after the
		// event-ended error.
		isEventFinishDialogClose = false;
		UICommonDialog.Show(DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_EVENT_ENDED_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_EVENT_ENDED_OK"), delegate
		{
		}, true, delegate
		{
			isEventFinishDialogClose = true;
		});
	}

	private void EventRestrictedBattleErrorHandler()
	{
		UICommonDialog.Show(DMUtility.GetDicMappedString("BATTLE_MAINTENANCE_DIALOG_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("BATTLE_MAINTENANCE_DIALOG_OK"), delegate
		{
			// Closing the maintenance dialog reopens the start button.
			allowStartBattle = true;
		}, true, delegate
		{
		});
	}

	private void RevengeAnotherPlayerErrorHandler()
	{
		UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_DIALOG_REVENGE_ANOTHER_PLAYER_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("ALLIANCE_DIALOG_REVENGE_ANOTHER_PLAYER_OK"), delegate
		{
			allowStartBattle = true;
		});
	}

	private void RevengeTimeoutErrorHandler()
	{
		UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_DIALOG_REVENGE_TIME_OUT_DES"), UICommonDialog.ButtonStyle.Neutral, DMUtility.GetDicMappedString("ALLIANCE_DIALOG_REVENGE_TIME_OUT_OK"), delegate
		{
			allowStartBattle = true;
		});
	}

	private void NotInAllianceErrorHandler()
	{
		UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_SECESSION"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_SECESSION_OK"), delegate
		{
			// Leaving the alliance closes every screen back to the root.
			UISceneManager.Instance.RemoveUntilRoot(true, false);
		});
	}

	private void InitAsyncBattle(int enemyId, bool isNpc)
	{
		// campaignLevel is cleared so OnOutAnimationEnd skips the tutorial setup.
		battleType = BattleType.Async;
		asyncEnemyId = enemyId;
		isAsyncNpcBattle = isNpc;
		campaignLevel = null;
		isShowResoucesAlert = true;
		RivalInfoResponse rivalInfo = Model.Instance.D.BattleService.RivalInfo;
		Sisters.ResourceSet async_resource_reward = rivalInfo.async_resource_reward;
		// Rewards are listed in a fixed food, wood, stone, gold order; IsOverResources reads them
		// back by type.
		rewards = new List<PreBattleDetailDialog.Reward>
		{
			new PreBattleDetailDialog.Reward(GameElementType.food, "item-food-1", async_resource_reward.food),
			new PreBattleDetailDialog.Reward(GameElementType.wood, "item-wood-1", async_resource_reward.wood),
			new PreBattleDetailDialog.Reward(GameElementType.stone, "item-stone-1", async_resource_reward.stone),
			new PreBattleDetailDialog.Reward(GameElementType.gold, "item-gold-1", async_resource_reward.gold)
		};
		InitBattle();
	}

	private void InitCampaignBattle(ICampaignLevel level, Sisters.BattleMapMaster mapMaster, bool isEvent)
	{
		battleType = BattleType.Campaign;
		campaignLevel = level;
		this.mapMaster = mapMaster;
		this.isEvent = isEvent;
		isShowResoucesAlert = true;
		// The placements are registered before anything that reads them, such as the map-info
		// dialog.
		SetMapObject();
		SetBackgroundImage();
		SetDisplayData();
		// The previous effect is stopped before a new one replaces it on the same game object.
		ResetEffect();
		animationState = AnimationState.In;
		effect = new AlreadyExistEffect(base.gameObject);
		effect.Play("CampaignBattleIn");
		battleRobButtonContent.SetActive(false);
		battleRobLabelContent.SetActive(false);
	}

	private void InitBattleRob()
	{
		battleType = BattleType.Rob;
		campaignLevel = null;
		isShowResoucesAlert = true;
		mapMaster = Model.Instance.D.BattleRobService.SelectedMap;
		SetMapObject();
		SetBackgroundImage();
		SetDisplayData();
		ResetEffect();
		animationState = AnimationState.In;
		effect = new AlreadyExistEffect(base.gameObject);
		effect.Play("BattleRobIn");
		battleRobButtonContent.SetActive(true);
		battleRobLabelContent.SetActive(true);
		// Both flags are reset so the countdown in LateUpdate runs for this rob.
		checkTimeUpRob = false;
		isSurrender = false;
	}

	private void InitRevengeBattle(IAllianceRevengeInformation revengeInfo)
	{
		battleType = BattleType.Revenge;
		this.revengeInfo = revengeInfo;
		isShowResoucesAlert = true;
		mapMaster = Model.Instance.D.AllianceService.SelectedMap;
		SetMapObject();
		SetBackgroundImage();
		SetDisplayData();
		ResetEffect();
		animationState = AnimationState.In;
		effect = new AlreadyExistEffect(base.gameObject);
		effect.Play("AsyncBattleIn");
		battleRobButtonContent.SetActive(false);
		battleRobLabelContent.SetActive(false);
	}

	/// <summary>
	/// Shared tail of async setup, using the map from BattleService that the preload command
	/// loaded.
	/// </summary>
	private void InitBattle()
	{
		mapMaster = Model.Instance.D.BattleService.SelectedMap;
		SetMapObject();
		SetBackgroundImage();
		SetDisplayData();
		ResetEffect();
		animationState = AnimationState.In;
		effect = new AlreadyExistEffect(base.gameObject);
		effect.Play("AsyncBattleIn");
		battleRobButtonContent.SetActive(false);
		battleRobLabelContent.SetActive(false);
	}

	private void SetDisplayData()
	{
		ActiveArmy myArmy = DataModel.BattleCondition.MyArmy;
		ActiveArmy enemyArmy = DataModel.BattleCondition.EnemyArmy;
		if (isAsyncBattle)
		{
			playerDeck.Initialize(myArmy, BattlePreparationDeck.DisplayType.AsyncPlayer);
			enemyDeck.Initialize(enemyArmy, BattlePreparationDeck.DisplayType.AsyncEnemy);
			conditionsObj.SetActive(false);
		}
		else if (isBattleRob)
		{
			playerDeck.Initialize(myArmy, BattlePreparationDeck.DisplayType.RobPlayer);
			enemyDeck.Initialize(enemyArmy, BattlePreparationDeck.DisplayType.RobEnemy);
			conditionsObj.SetActive(false);
		}
		else if (isRevenge)
		{
			playerDeck.Initialize(myArmy, BattlePreparationDeck.DisplayType.RevengePlayer);
			enemyDeck.Initialize(enemyArmy, BattlePreparationDeck.DisplayType.RevengeEnemy);
			conditionsObj.SetActive(false);
		}
		else
		{
			playerDeck.Initialize(myArmy, BattlePreparationDeck.DisplayType.CampaignPlayer);
			enemyDeck.Initialize(enemyArmy, BattlePreparationDeck.DisplayType.CampaignEnemy);
			conditionsObj.SetActive(true);
			victoryConditions.Setup(campaignLevel.WinCampaignConditions, campaignLevel.LoseCampaignConditions);
		}
		IDeck activeDeck = Model.Instance.D.DeckService.ActiveDeck;
		deckName.text = activeDeck.Name;
		// Every Init passes through here, so start is allowed again after each setup.
		allowStartBattle = true;
	}

	private void SetBackgroundImage()
	{
		int civilization;
		if (isAsyncBattle || isBattleRob || isRevenge)
		{
			civilization = DataModel.BattleCondition.EnemyArmy.Civ;
		}
		else
		{
			ActiveArmy enemyArmy = DataModel.BattleCondition.EnemyArmy;
			civilization = enemyArmy[0].hero.CivilizationMId;
		}
		// Fetched from the PreBattle cache that the preload command filled, using the same
		// civilization key.
		Texture2D background = LoadBackgroundHelper.Get(civilization, Daughters.CategoryEnum.PreBattle);
		this.background.mainTexture = background;
		this.background.Compute();
	}

	private void SetMapObject()
	{
		// Previous placements are cleared, then each direct child of the map object registers its
		// name, world position and rotation.
		Battle.BattleMapObjectPlacement.ClearObject();
		GameObject gameObject = LoadMapObjectHelper.Get(mapMaster.map_object, Daughters.CategoryEnum.PreBattle);
		foreach (Transform item in gameObject.transform)
		{
			Battle.BattleMapObjectPlacement.RegisterMapObject(item.name, item.position, item.rotation);
		}
	}

	private void RefreshDeckData()
	{
		IDeck activeDeck = Model.Instance.D.DeckService.ActiveDeck;
		deckName.text = activeDeck.Name;
		IBattleService battleService = Model.Instance.D.BattleService;
		// The player's army is rebuilt from the active deck before the deck display is refreshed.
		battleService.SetUpMyArmyData();
		ActiveArmy myArmy = battleService.MyArmy;
		if (isAsyncBattle || isBattleRob || isRevenge)
		{
			// Here all three server modes use the async player display type, while SetDisplayData
			// gives rob and revenge their own types.
			playerDeck.Initialize(myArmy, BattlePreparationDeck.DisplayType.AsyncPlayer);
		}
		else
		{
			playerDeck.Initialize(myArmy, BattlePreparationDeck.DisplayType.CampaignPlayer);
		}
	}

	private void StartBattle()
	{
		if (isAsyncBattle)
		{
			// The not-enough outcome gets an empty handler, so it only completes the command.
			AsyncBattleStartCommand command = new AsyncBattleStartCommand(asyncEnemyId, isAsyncNpcBattle, OnBattleStartHandler, delegate
			{
			}, EventRestrictedBattleErrorHandler);
			UISceneManager.Instance.ProcessLoadingIndicatorCommand(command);
		}
		else if (isBattleRob)
		{
			// Both the rob start error and the not-enough outcome are empty handlers here.
			BattleRobStartCommand command2 = new BattleRobStartCommand(OnBattleStartHandler, delegate
			{
			}, delegate
			{
			}, EventRestrictedBattleErrorHandler);
			UISceneManager.Instance.ProcessLoadingIndicatorCommand(command2);
		}
		else if (isRevenge)
		{
			// Not-enough is empty; the start-error, timeout and restricted outcomes reopen the
			// start button, and leaving the alliance returns to the root.
			RevengeBattleStartCommand command3 = new RevengeBattleStartCommand(revengeInfo, OnBattleStartHandler, delegate
			{
			}, RevengeAnotherPlayerErrorHandler, RevengeTimeoutErrorHandler, EventRestrictedBattleErrorHandler, NotInAllianceErrorHandler);
			UISceneManager.Instance.ProcessLoadingIndicatorCommand(command3);
		}
		else
		{
			// The event-ended outcome leaves the start button closed, and not-enough is ignored.
			CampaignBattleStartCommand command4 = new CampaignBattleStartCommand(campaignLevel, isEvent, OnBattleStartHandler, EventFinishedErrorHandler, delegate
			{
			}, EventRestrictedBattleErrorHandler);
			UISceneManager.Instance.ProcessLoadingIndicatorCommand(command4);
		}
	}

	private void ResetEffect()
	{
		if (effect != null)
		{
			effect.Stop();
			effect = null;
		}
	}

	private void ShowRobResult(OtherPerson person)
	{
		// The result screen gets an empty BattleResults and the Home category; closing it returns
		// to the root screen.
		BattleRobLoseResultScreen.Show(checkTimeUpRob, person, new BattleResults(null, false, false, null), Daughters.CategoryEnum.Home, delegate
		{
			UISceneManager.Instance.RemoveUntilRoot(false, false);
		});
	}

	private bool IsOverResources()
	{
		IPlayerService playerService = Model.Instance.D.PlayerService;
		DataModel.ResourceSet capacity = Model.Instance.D.City.Capacity;
		// Free space per resource: capacity minus current holdings. Example: food capacity 1000
		// with 900 held leaves 100 of room.
		DataModel.ResourceSet capacity2 = capacity - new DataModel.ResourceSet(playerService.Food, playerService.Wood, playerService.Stone, playerService.Gold);
		DataModel.ResourceSet resources = new DataModel.ResourceSet(0, 0, 0, 0);
		if (isAsyncBattle)
		{
			int food = 0;
			int wood = 0;
			int stone = 0;
			int gold = 0;
			int i = 0;
			for (int count = rewards.Count; i < count; i++)
			{
				// If a type appears more than once, the last entry's amount wins; types not listed
				// stay 0.
				switch (rewards[i].Type)
				{
				case GameElementType.food:
					food = rewards[i].Amount;
					break;
				case GameElementType.wood:
					wood = rewards[i].Amount;
					break;
				case GameElementType.stone:
					stone = rewards[i].Amount;
					break;
				case GameElementType.gold:
					gold = rewards[i].Amount;
					break;
				}
			}
			resources = new DataModel.ResourceSet(food, wood, stone, gold);
		}
		else if (isBattleRob)
		{
			resources = Model.Instance.D.BattleRobService.GetLootResourceSet();
		}
		else if (isRevenge)
		{
			resources = Model.Instance.D.AllianceService.GetRevengeResourceSet();
		}
		else
		{
			// The local list shadows the field, but the loop reads campaignLevel.Rewards directly.
			IList<ICampaignReward> rewards = campaignLevel.Rewards;
			int food2 = 0;
			int wood2 = 0;
			int stone2 = 0;
			int gold2 = 0;
			int j = 0;
			for (int count2 = campaignLevel.Rewards.Count; j < count2; j++)
			{
				switch (campaignLevel.Rewards[j].ElementType)
				{
				case GameElementType.food:
					food2 = campaignLevel.Rewards[j].Amount;
					break;
				case GameElementType.wood:
					wood2 = campaignLevel.Rewards[j].Amount;
					break;
				case GameElementType.stone:
					stone2 = campaignLevel.Rewards[j].Amount;
					break;
				case GameElementType.gold:
					gold2 = campaignLevel.Rewards[j].Amount;
					break;
				}
			}
			resources = new DataModel.ResourceSet(food2, wood2, stone2, gold2);
		}
		// True when the free space does not cover the expected rewards, which triggers the
		// one-time warning in OnClickStart.
		return !capacity2.IsEnough(resources);
	}
}
