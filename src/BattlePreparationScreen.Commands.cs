/*
 * Loading-indicator commands for the battle preparation screen, each reporting completion through
 * isDone, which compares loads issued (required) with loads finished (count). The preload commands
 * fetch opponent data and then the background texture, hero sprites, thumbnails and map object
 * that the screen later reads from cache. The start commands load the war-window background and
 * send the mode-specific battle-start request, forwarding the server outcome to the screen's
 * handlers. Every load raises required when issued and count when its callback runs.
 */
using BattleResult;
using DataModel;
using System;

public partial class BattlePreparationScreen : UISceneNode, ISleeper
{
	/// <summary>
	/// Preloads an async skirmish: the rival info request first, then assets that depend on it.
	/// </summary>
	private class AsyncBattlePreloadCommand : ILoadingIndicatorCommand
	{
		/// <summary>
		/// Loads issued so far; it keeps growing while the rival-info callback issues nested loads.
		/// </summary>
		private int required;

		private int count;

		private int enemyId;

		/// <summary>
		/// Example: Process sets required to 2; if the thumbnails finish first, count is 1. The
		/// rival callback then raises required to 6 before its own count++ makes count 2, so isDone
		/// stays false until all four nested loads also report.
		/// </summary>
		public bool isDone
		{
			get
			{
				return required == count;
			}
		}

		public AsyncBattlePreloadCommand(int enemyId)
		{
			this.enemyId = enemyId;
		}

		public void Process()
		{
			// Counts the rival-info request itself, so isDone cannot become true while it is
			// outstanding.
			required++;
			Model.Instance.D.BattleService.LoadRivalInfo(enemyId, delegate
			{
				// The nested loads run only after the rival info arrives, and they read the armies
				// and selected map as they stand at that point.
				LoadBackgroundImage();
				LoadHeroSprites();
				LoadMapObject();
				// Placed after the three nested calls, so their required increments land before
				// this request counts as finished.
				count++;
			});
			required++;
			LoadThumbnailHelper.Load(delegate
			{
				count++;
			});
		}

		private void LoadBackgroundImage()
		{
			required++;
			ActiveArmy enemyArmy = DataModel.BattleCondition.EnemyArmy;
			LoadBackgroundHelper.Load(enemyArmy.Civ, delegate
			{
				count++;
			});
		}

		private void LoadHeroSprites()
		{
			ActiveArmy myArmy = DataModel.BattleCondition.MyArmy;
			// Only the hero in the first slot of each army is preloaded, so both armies need at
			// least one entry here.
			IHero hero = myArmy[0].hero;
			ActiveArmy enemyArmy = DataModel.BattleCondition.EnemyArmy;
			IHero hero2 = enemyArmy[0].hero;
			required++;
			LoadHeroSpriteHelper.Load(hero.SpriteName, delegate
			{
				count++;
			});
			required++;
			LoadHeroSpriteHelper.Load(hero2.SpriteName, delegate
			{
				count++;
			});
		}

		private void LoadMapObject()
		{
			// The map comes from BattleService, which is the service the rival info was loaded
			// through.
			Sisters.BattleMapMaster selectedMap = Model.Instance.D.BattleService.SelectedMap;
			required++;
			LoadMapObjectHelper.Load(selectedMap.map_object, delegate
			{
				count++;
			});
		}
	}

	/// <summary>
	/// Preloads a campaign battle; no server round trip is needed, so all five loads are issued in
	/// one pass and required ends at 5.
	/// </summary>
	private class CampaignBattlePreloadCommand : ILoadingIndicatorCommand
	{
		private int required;

		private int count;

		private ICampaignLevel level;

		private int mapNo;

		public bool isDone
		{
			get
			{
				return required == count;
			}
		}

		public CampaignBattlePreloadCommand(ICampaignLevel level, int mapNo)
		{
			this.level = level;
			this.mapNo = mapNo;
		}

		public void Process()
		{
			// The battle condition is reset and the deck data set up for the level before the
			// armies are read on the next lines.
			DataModel.BattleCondition.Initialize();
			Model.Instance.D.CampaignService.SetUpDeckData(level);
			ActiveArmy myArmy = DataModel.BattleCondition.MyArmy;
			IHero hero = myArmy[0].hero;
			ActiveArmy enemyArmy = DataModel.BattleCondition.EnemyArmy;
			IHero hero2 = enemyArmy[0].hero;
			required++;
			// The background is keyed by the enemy lead hero's civilization; SetBackgroundImage
			// uses the same key to fetch it again for campaign battles.
			LoadBackgroundHelper.Load(hero2.CivilizationMId, delegate
			{
				count++;
			});
			required++;
			LoadHeroSpriteHelper.Load(hero.SpriteName, delegate
			{
				count++;
			});
			required++;
			LoadHeroSpriteHelper.Load(hero2.SpriteName, delegate
			{
				count++;
			});
			required++;
			LoadThumbnailHelper.Load(delegate
			{
				count++;
			});
			required++;
			// mapNo is the map_object value that Show passes in from the map master.
			LoadMapObjectHelper.Load(mapNo, delegate
			{
				count++;
			});
		}
	}

	/// <summary>
	/// Same flow as the async preload, but the rival info and selected map come from
	/// BattleRobService.
	/// </summary>
	private class BattleRobPreloadCommand : ILoadingIndicatorCommand
	{
		private int required;

		private int count;

		private int enemyId;

		public bool isDone
		{
			get
			{
				return required == count;
			}
		}

		public BattleRobPreloadCommand(int enemyId)
		{
			this.enemyId = enemyId;
		}

		public void Process()
		{
			required++;
			Model.Instance.D.BattleRobService.LoadRivalInfo(enemyId, delegate
			{
				LoadBackgroundImage();
				LoadHeroSprites();
				LoadMapObject();
				count++;
			});
			required++;
			LoadThumbnailHelper.Load(delegate
			{
				count++;
			});
		}

		private void LoadBackgroundImage()
		{
			required++;
			ActiveArmy enemyArmy = DataModel.BattleCondition.EnemyArmy;
			LoadBackgroundHelper.Load(enemyArmy.Civ, delegate
			{
				count++;
			});
		}

		private void LoadHeroSprites()
		{
			ActiveArmy myArmy = DataModel.BattleCondition.MyArmy;
			IHero hero = myArmy[0].hero;
			ActiveArmy enemyArmy = DataModel.BattleCondition.EnemyArmy;
			IHero hero2 = enemyArmy[0].hero;
			required++;
			LoadHeroSpriteHelper.Load(hero.SpriteName, delegate
			{
				count++;
			});
			required++;
			LoadHeroSpriteHelper.Load(hero2.SpriteName, delegate
			{
				count++;
			});
		}

		private void LoadMapObject()
		{
			Sisters.BattleMapMaster selectedMap = Model.Instance.D.BattleRobService.SelectedMap;
			required++;
			LoadMapObjectHelper.Load(selectedMap.map_object, delegate
			{
				count++;
			});
		}
	}

	/// <summary>
	/// Same flow as the async preload, but keyed by a revenge ID and served by AllianceService.
	/// </summary>
	private class RevengePreloadCommand : ILoadingIndicatorCommand
	{
		private int required;

		private int count;

		private long revengeId;

		public bool isDone
		{
			get
			{
				return required == count;
			}
		}

		public RevengePreloadCommand(long revengeId)
		{
			this.revengeId = revengeId;
		}

		public void Process()
		{
			required++;
			Model.Instance.D.AllianceService.LoadRevengeInfo(revengeId, delegate
			{
				LoadBackgroundImage();
				LoadHeroSprites();
				LoadMapObject();
				count++;
			});
			required++;
			LoadThumbnailHelper.Load(delegate
			{
				count++;
			});
		}

		private void LoadBackgroundImage()
		{
			required++;
			ActiveArmy enemyArmy = DataModel.BattleCondition.EnemyArmy;
			LoadBackgroundHelper.Load(enemyArmy.Civ, delegate
			{
				count++;
			});
		}

		private void LoadHeroSprites()
		{
			ActiveArmy myArmy = DataModel.BattleCondition.MyArmy;
			IHero hero = myArmy[0].hero;
			ActiveArmy enemyArmy = DataModel.BattleCondition.EnemyArmy;
			IHero hero2 = enemyArmy[0].hero;
			required++;
			LoadHeroSpriteHelper.Load(hero.SpriteName, delegate
			{
				count++;
			});
			required++;
			LoadHeroSpriteHelper.Load(hero2.SpriteName, delegate
			{
				count++;
			});
		}

		private void LoadMapObject()
		{
			Sisters.BattleMapMaster selectedMap = Model.Instance.D.AllianceService.SelectedMap;
			required++;
			LoadMapObjectHelper.Load(selectedMap.map_object, delegate
			{
				count++;
			});
		}
	}

	private class AsyncBattleStartCommand : ILoadingIndicatorCommand
	{
		/// <summary>
		/// Fixed at 2: one count for the background texture and one for whichever server outcome
		/// callback fires.
		/// </summary>
		private int required = 2;

		private int count;

		private int enemyId;

		private bool isNpc;

		private Action<bool> onResponse;

		private Action onNotEnoughError;

		private Action onRestrictedBattleError;

		public bool isDone
		{
			get
			{
				return required == count;
			}
		}

		public AsyncBattleStartCommand(int enemyId, bool isNpc, Action<bool> onResponse, Action onNotEnoughError, Action onRestrictedBattleError)
		{
			this.enemyId = enemyId;
			this.isNpc = isNpc;
			this.onResponse = onResponse;
			this.onNotEnoughError = onNotEnoughError;
			this.onRestrictedBattleError = onRestrictedBattleError;
		}

		public void Process()
		{
			LoadTextureHelper.Load("ui-background.unity3d|bg-window-war", delegate
			{
				// Counts the load before the texture is fetched by the same key and made the
				// loading screen's background.
				count++;
				LoadingScreen.BackgroundImage = ResourceManager.Get<UnityEngine.Texture2D>("ui-background.unity3d|bg-window-war", Daughters.CategoryEnum.PreBattle);
			});
			// Each of the three outcome callbacks adds exactly one to count, so any single outcome
			// completes the command.
			Model.Instance.D.BattleService.AsyncReportStart(enemyId, isNpc, delegate(bool success)
			{
				count++;
				onResponse(success);
			}, delegate
			{
				count++;
				onNotEnoughError();
			}, delegate
			{
				count++;
				onRestrictedBattleError();
			});
		}
	}

	/// <summary>
	/// Same as the async start command, with an extra event-finished outcome passed to the level's
	/// own BattleStart.
	/// </summary>
	private class CampaignBattleStartCommand : ILoadingIndicatorCommand
	{
		private int required = 2;

		private int count;

		private ICampaignLevel level;

		private bool isEvent;

		private Action<bool> onResponse;

		private Action onEventFinishedError;

		private Action onNotEnoughError;

		private Action onRestrictedBattleError;

		public bool isDone
		{
			get
			{
				return required == count;
			}
		}

		public CampaignBattleStartCommand(ICampaignLevel level, bool isEvent, Action<bool> onResponse, Action onEventFinishedError, Action onNotEnoughError, Action onRestrictedBattleError)
		{
			this.level = level;
			this.isEvent = isEvent;
			this.onResponse = onResponse;
			this.onEventFinishedError = onEventFinishedError;
			this.onNotEnoughError = onNotEnoughError;
			this.onRestrictedBattleError = onRestrictedBattleError;
		}

		public void Process()
		{
			LoadTextureHelper.Load("ui-background.unity3d|bg-window-war", delegate
			{
				count++;
				LoadingScreen.BackgroundImage = ResourceManager.Get<UnityEngine.Texture2D>("ui-background.unity3d|bg-window-war", Daughters.CategoryEnum.PreBattle);
			});
			level.BattleStart(isEvent, delegate(bool success)
			{
				count++;
				onResponse(success);
			}, delegate
			{
				count++;
				onEventFinishedError();
			}, delegate
			{
				count++;
				onNotEnoughError();
			}, delegate
			{
				count++;
				onRestrictedBattleError();
			});
		}
	}

	/// <summary>
	/// Rob start request; it sends no opponent ID, only outcome callbacks.
	/// </summary>
	private class BattleRobStartCommand : ILoadingIndicatorCommand
	{
		private int required = 2;

		private int count;

		private Action<bool> onResponse;

		private Action onBattleRobStartError;

		private Action onNotEnoughError;

		private Action onRestrictedBattleError;

		public bool isDone
		{
			get
			{
				return required == count;
			}
		}

		public BattleRobStartCommand(Action<bool> onResponse, Action onBattleRobStartError, Action onNotEnoughError, Action onRestrictedBattleError)
		{
			this.onResponse = onResponse;
			this.onBattleRobStartError = onBattleRobStartError;
			this.onNotEnoughError = onNotEnoughError;
			this.onRestrictedBattleError = onRestrictedBattleError;
		}

		public void Process()
		{
			LoadTextureHelper.Load("ui-background.unity3d|bg-window-war", delegate
			{
				count++;
				LoadingScreen.BackgroundImage = ResourceManager.Get<UnityEngine.Texture2D>("ui-background.unity3d|bg-window-war", Daughters.CategoryEnum.PreBattle);
			});
			Model.Instance.D.BattleRobService.BattleRobReportStart(delegate(bool success)
			{
				count++;
				onResponse(success);
			}, delegate
			{
				count++;
				onBattleRobStartError();
			}, delegate
			{
				count++;
				onNotEnoughError();
			}, delegate
			{
				count++;
				onRestrictedBattleError();
			});
		}
	}

	/// <summary>
	/// Unlike the other start commands, required starts at 0 and is raised as each load is issued,
	/// reaching the same total of 2.
	/// </summary>
	private class RevengeBattleStartCommand : ILoadingIndicatorCommand
	{
		private int required;

		private int count;

		private IAllianceRevengeInformation revengeInfo;

		private Action<bool> onResponse;

		private Action onNotEnoughError;

		private Action onRevengeBattleStartError;

		private Action onTimeoutError;

		private Action onRestrictedBattleError;

		private Action onNotInAllianceError;

		public bool isDone
		{
			get
			{
				return required == count;
			}
		}

		public RevengeBattleStartCommand(IAllianceRevengeInformation revengeInfo, Action<bool> onResponse, Action onNotEnoughError, Action onRevengeBattleStartError, Action onTimeoutError, Action onRestrictedBattleError, Action onNotInAllianceError)
		{
			this.revengeInfo = revengeInfo;
			this.onResponse = onResponse;
			this.onNotEnoughError = onNotEnoughError;
			this.onRevengeBattleStartError = onRevengeBattleStartError;
			this.onTimeoutError = onTimeoutError;
			this.onRestrictedBattleError = onRestrictedBattleError;
			this.onNotInAllianceError = onNotInAllianceError;
		}

		/// <summary>
		/// Every server outcome increments count. Error callbacks are wrapped, so after an error
		/// isDone also becomes true.
		/// </summary>
		public void Process()
		{
			required++;
			LoadTextureHelper.Load("ui-background.unity3d|bg-window-war", delegate
			{
				count++;
				LoadingScreen.BackgroundImage = ResourceManager.Get<UnityEngine.Texture2D>("ui-background.unity3d|bg-window-war", Daughters.CategoryEnum.PreBattle);
			});
			required++;
			Model.Instance.D.AllianceService.RevengeReportStart(revengeInfo.RevengeId, delegate
			{
				// The success callback receives no argument, so success is always reported as
				// true, and onResponse runs before count is raised.
				onResponse(obj: true);
				count++;
			}, delegate
			{
				count++;
				onNotEnoughError();
			}, delegate
			{
				count++;
				onRevengeBattleStartError();
			}, delegate
			{
				count++;
				onTimeoutError();
			}, delegate
			{
				count++;
				onRestrictedBattleError();
			}, delegate
			{
				count++;
				onNotInAllianceError();
			});
		}
	}

	/// <summary>
	/// In while the entrance effect plays, Idle once it ends (the only state in which the map-info,
	/// army-change and start clicks respond), Out after a start request succeeds; Init is the
	/// default before setup.
	/// </summary>
	public enum AnimationState
	{
		Init,
		In,
		Idle,
		Out
	}
}
