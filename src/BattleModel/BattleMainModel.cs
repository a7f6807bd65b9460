/*
 * Runs one battle through a lazily created singleton. Initialize resets every battle model,
 * creates both armies with their garrisons and resource land, connects the sortie and win/lose
 * callbacks, and moves the camera to the player's base. Execute is then called each step: it runs
 * queued commands, steps the models and advances the timer according to a Status value.
 * BattlePause, BattleResume, BattleEnd and Finalize change that Status. Campaign reinforcements
 * are sortied from Execute as the timer passes their scheduled times, and BattleEnd reports the
 * outcome once through the callback given to Initialize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BattleModel;

namespace BattleModel
{
	// Battle Management

	public class BattleMainModel
	{
		private static BattleMainModel instance = null;
		public static BattleMainModel Instance {
			get {
				if (instance == null) {
					instance = new BattleMainModel ();
				}

				return instance;
			}
			private set{ instance = value;}
		}

		/// <summary>
		/// None before Initialize and after Finalize, Battle while playing, Pause while paused, End
		/// after BattleEnd; only Battle runs commands and the timer.
		/// </summary>
		enum Status {
			None = -1,
			Battle = 0,
			Pause,
			End,
		};

		private bool nowSkillEffectProduction;
		private float skillEffectProductionCounter;

		private Action onBattlePause;
		private Action onBattleResume;
		private Action<bool, bool, bool, BattleWinLoseCondition> onBattleEnd;

		Status status = Status.None;

		/// <summary>
		/// int.MinValue means no base placement has been chosen yet; GetPositionFromDataModel picks
		/// one at random on first use and reuses it.
		/// </summary>
		private int playerGarrisonSelectIndex = int.MinValue;
		private int enemyGarrisonSelectIndex = int.MinValue;

		protected BattleMainModel() {}

		public void Initialize(Action onBattlePause, Action onBattleResume, Action<bool, bool, bool, BattleWinLoseCondition> onBattleEnd)
		{
			//　毎回ランダムな場所にするために値を初期化する
			playerGarrisonSelectIndex = int.MinValue;
			enemyGarrisonSelectIndex = int.MinValue;

			// BattleRandom is set up before the models, so placement and resource deployment below
			// draw from it.
			BattleRandom.Initialize();

			Battle.BasicCommand.Clean();

			BattleMapModel.Initialize();
			BattleGarrisonModel.Initialize();
			BattleBasicModel.Initialize();
			BattleBattalionModel.Initialize();
			BattleBuildingModel.Initialize();
			BattleWatchTowerModel.Initialize();
			BattleFrontlineBaseModel.Initialize();
			BattleResourceBuildingModel.Initialize();
			BattleHeroModel.Initialize();
			BattleResourceLandModel.Initialize();
			BattleWeaponModel.Initialize();
			BattleWorkerModel.Initialize();
			BattleHarvesterModel.Initialize();
			BattleWorkshopModel.Initialize();
			BattleLogModel.Initialize();

			Battle.ReserveAction.Initialize();

			BattleMoveTargetAreaModel.InitialPlacement();

			// CreateBattalions builds both battalion models and then their heroes; CreateBases
			// then places each garrison at a randomly chosen base position.
			CreateBattalions();
			CreateBases();
			CreateResourceLand();

			// The sortie delegate goes to the service for the battle kind; anything that is not
			// campaign, rob or revenge uses the general battle service.
			if (DataModel.BattleCondition.IsCampaign)
			{
				BattleHeroModel.RegisterSortieHeroDelegate(Model.Instance.D.CampaignService.AddSortieHero);
			}
			else if (DataModel.BattleCondition.IsRob)
			{
				BattleHeroModel.RegisterSortieHeroDelegate(Model.Instance.D.BattleRobService.AddSortieHero);
			}
			else if (DataModel.BattleCondition.IsRevenge)
			{
				BattleHeroModel.RegisterSortieHeroDelegate(Model.Instance.D.AllianceService.AddSortieHero);
			}
			else
			{
				BattleHeroModel.RegisterSortieHeroDelegate(Model.Instance.D.BattleService.AddSortieHero);
			}

			BattleTimer.Initialize(DataModel.BattleCondition.TimeLimit, OnTimeLimit);
			if (!DataModel.BattleCondition.IsCampaign)
			{
				BattleWinLoseConditionModel.InitializeAsyncBattle(this.OnConditionAchieved, BattleEnd);
			}
			else
			{
				BattleWinLoseConditionModel.InitializeCampaignBattle(this.OnConditionAchieved, BattleEnd);
			}
			this.onBattlePause	= onBattlePause;
			this.onBattleResume	= onBattleResume;
			this.onBattleEnd	= onBattleEnd;

			// Before this point Execute does no work, since None matches none of its branches.
			this.status = Status.Battle;

			// Reuses the player placement index that CreateBases just chose, so the camera lands
			// on the player's garrison.
			new Battle.CameraMoveForTargetCommand(this.GetPositionFromDataModel(DataModel.BattleCondition.MyArmy.GroupID), Battle.CameraMoveForTargetCommand.MoveTime.Immediate);
		}

		public void Finalize()
		{
			this.status = Status.None;
			BattleBasicModel.Finalize();

			BattleHeroModel.UnRegisterSortieHeroDelegate();
		}

		void OnConditionAchieved()
		{
			// Passes the current condition's ConditionIndex minus one.
			BattleUICondition.ShowClear(BattleWinLoseConditionModel.WinConditions, BattleWinLoseConditionModel.GetCurrentWinCondition().ConditionIndex - 1);
		}

		void OnTimeLimit()
		{
			BattleWinLoseConditionModel.SendEvent(Sisters.CampaignTargetType.none, Sisters.CampaignActionType.timeout);
		}

		public void BattleEnd(bool isWin, bool isTimeup, bool isGiveup, BattleWinLoseCondition lastCondition)
		{
			// Ignored before Initialize, after Finalize and once already ended, so onBattleEnd
			// fires at most once per battle.
			if (this.status == Status.None || this.status == Status.End)
			{
				return;
			}

			this.status = Status.End;

			if (this.onBattleEnd != null)
			{
				this.onBattleEnd(isWin, isTimeup, isGiveup, lastCondition);
			}
		}

		public void Execute(float elapsedTime)
		{
			if (this.status == Status.Pause)
			{
				return;
			}

			// While set, the whole step is skipped, as it is during Pause.
			if (this.nowSkillEffectProduction)
			{
				return;
			}

			if (this.status == Status.Battle)
			{
				Battle.BasicCommand.ExecuteCommands();
			}

			// Models keep stepping after End, while commands and the timer stop.
			if (this.status == Status.Battle || this.status == Status.End)
			{
				BattleBasicModel.StepAllModels(elapsedTime);

				BattleResourceLandModel.Update(elapsedTime);

				Battle.ReserveAction.Update();

				Battle.BattleBuildingMapInfo.Update(elapsedTime);

				BattleBuildingModel.UpdateBuildingList();
			}

			if (this.status == Status.Battle)
			{
				float before = BattleTimer.elapsedTime;
				// The window runs from before (excluded) to the new time (included): with before
				// 9.9 and new time 10.0 an event at 10.0 fires, and on the next step before is
				// 10.0, so it doesn't fire again.
				BattleTimer.Update(elapsedTime);
				// A campaign reinforcement whose time was passed in this step is sent.
				foreach (var reinforcement in DataModel.BattleCondition.ReinforcementEvents.FindAll(e => before < e.TimeSec && e.TimeSec <= BattleTimer.elapsedTime))
				{
					// Reinforcements always come from the enemy battalion and are looked up by
					// order id.
					var hero = BattleBattalionModel.Get(DataModel.BattleCondition.EnemyArmy.GroupID).GetReinforcementHero(reinforcement.OrderId);
					new Battle.ReinforcementSortieCommand(hero, (float)hero.ParameterModel.ProductionTime, true);
				}
			}
		}

		public void BattlePause()
		{
			// The pause callback runs even when status was not Battle.
			if (this.status == Status.Battle)
			{
				this.status = Status.Pause;
			}

			if (this.onBattlePause != null)
			{
				this.onBattlePause();
			}
		}

		public void BattleResume(bool isResume = false)
		{
			// With isResume true the status stays Pause, but onBattleResume is still called.
			if (this.status == Status.Pause && isResume == false)
			{
				this.status = Status.Battle;
			}

			if (this.onBattleResume != null)
			{
				this.onBattleResume();
			}
		}

		public bool IsPlayerGroup(int groupId)
		{
			return groupId == DataModel.BattleCondition.MyArmy.GroupID;
		}

		private Vector3 GetPositionFromDataModel(int aGroupId)
		{
			List<Battle.BattleMapObjectPlacement> mapObjectPlacementList;
			int selectedIndex = int.MinValue;
			// Group id 0 selects the player base list; any other id selects the enemy list.
			if (aGroupId == 0)
			{
				mapObjectPlacementList = Battle.BattleMapObjectPlacement.GetList(Battle.BattleMapObjectPlacement.MapObjectType.PlayerBase);
				selectedIndex = playerGarrisonSelectIndex;
			} else {
				mapObjectPlacementList = Battle.BattleMapObjectPlacement.GetList(Battle.BattleMapObjectPlacement.MapObjectType.EnemyBase);
				selectedIndex = enemyGarrisonSelectIndex;
			}

			if (mapObjectPlacementList != null)
			{
				// On first use after Initialize, stores an index from BattleRandom.Range(0,
				// Count); later calls reuse it.
				if (aGroupId == 0 && playerGarrisonSelectIndex < 0) {
					this.playerGarrisonSelectIndex = BattleRandom.Range(0, mapObjectPlacementList.Count);
					selectedIndex = playerGarrisonSelectIndex;
				} else if (aGroupId != 0 && enemyGarrisonSelectIndex < 0 ) {
					this.enemyGarrisonSelectIndex = BattleRandom.Range(0, mapObjectPlacementList.Count);
					selectedIndex = enemyGarrisonSelectIndex;
				}

				var target = mapObjectPlacementList [selectedIndex];

				return target.Position;
			}


			// Without a placement list the position falls back to the origin.
			return Vector3.zero;
		}

		private void CreateBase(int aGroupId)
		{
			new Battle.BeginBuildCommand(aGroupId, Sisters.BattleBuildingType.garrison, GetPositionFromDataModel(aGroupId), true);
		}

		private void CreateBattalions()
		{
			new BattleBattalionModel(DataModel.BattleCondition.MyArmy.GroupID, DataModel.BattleCondition.MyArmy, null);
			if (DataModel.BattleCondition.IsCampaign)
			{
				new BattleBattalionModel(DataModel.BattleCondition.EnemyArmy.GroupID, DataModel.BattleCondition.EnemyArmy, DataModel.BattleCondition.ReinforcementArmy);
			}
			else
			{
				new BattleBattalionModel(DataModel.BattleCondition.EnemyArmy.GroupID, DataModel.BattleCondition.EnemyArmy, null);
			}
			CreateHeros(DataModel.BattleCondition.MyArmy.GroupID);
			CreateHeros(DataModel.BattleCondition.EnemyArmy.GroupID);
		}

		private void CreateBases()
		{
			CreateBase(DataModel.BattleCondition.MyArmy.GroupID);
			CreateBase(DataModel.BattleCondition.EnemyArmy.GroupID);
		}

		private void CreateResourceLand()
		{
			BattleResourceLandModel.DeployRandom(true);
		}

		private void CreateHeros(int aGroupId)
		{
			var battalionModel = BattleBattalionModel.Get(aGroupId);

			var heroIds = battalionModel.activeArmy;
			// Invalid slots are skipped, but the loop index is still passed, so each hero keeps
			// its slot number.
			for (var heroIndex = 0; heroIndex < heroIds.Length; heroIndex++)
			{
				if (!heroIds[heroIndex].isValid)
				{
					continue;
				}
				battalionModel.AddHero(heroIndex, aGroupId);
			}

			// Only a campaign enemy also gets the reinforcement army, which Execute sorties later.
			if (DataModel.BattleCondition.IsCampaign && !this.IsPlayerGroup(aGroupId))
			{
				heroIds = DataModel.BattleCondition.ReinforcementArmy;
				for (var heroIndex = 0; heroIndex < heroIds.Length; heroIndex++)
				{
					if (!heroIds[heroIndex].isValid)
					{
						continue;
					}
					battalionModel.AddReinforcementHero(heroIndex, aGroupId);
				}
			}
		}
	}
}
