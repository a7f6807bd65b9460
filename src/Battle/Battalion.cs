/*
 * Creates and tracks one Battalion per army group: a GameObject under the world root that carries
 * a spawned behaviour-tree AI prefab. Create builds a new battalion, or destroys and rebuilds the
 * group's existing one through Reset. The player's group gets no battalion unless auto mode is
 * enabled. The player's AI starts idle, and ChangeAutoMode switches its behaviour-tree group and
 * passes the new mode to each hero of the battalion. Other groups load an AI bundle chosen by
 * tutorial, campaign and enemy player AI id.
 */
using BattleModel;
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

namespace Battle
{
	public class Battalion : DisplayObject
	{

		enum PlayerAutoAIGroupID
		{
			BattleAI = 0,
			Idling = 1,
		}

		private GameObject aiObject;
		
		/// <summary>
		/// Keyed by group id and static, so it outlives each battle until Dispose sets it to null.
		/// </summary>
		private static Dictionary<int, Battalion> battalions;

		private BattleBattalionModel battalionModel;

		// 自動モード状態.
		public static bool IsAutoMode { get; private set; }

		public Battalion()
		{

		}

		public static void Dispose()
		{
			battalions = null;
		}

		public static Battalion Create(BattleBattalionModel battalionModel)
		{
			if (battalionModel.GroupId == DataModel.BattleCondition.MyArmy.GroupID && !DataModel.BattleCondition.EnableAutoMode)
			{
				return null;
			}

			if (Battalion.battalions == null)
			{
				Battalion.battalions = new Dictionary<int, Battalion>();
			}

			if (Battalion.battalions.ContainsKey(battalionModel.GroupId))
			{
				// Reset destroys and removes the existing entry before calling Create again, so
				// that second Create reaches InitComponents instead of returning here.
				return Battalion.Reset(battalionModel);
			}

			var battalion = InitComponents(battalionModel);
			battalions.Add(battalionModel.GroupId, battalion);
			return battalion;
		}

		public void ActiveAI(bool active)
		{
			if( aiObject != null ) aiObject.SetActive(active);
		}

		/// <summary>
		/// 自動モードの変更.
		/// </summary>
		/// <param name="isAutoMode">If set to <c>true</c> is auto mode.</param>
		public void ChangeAutoMode(bool isAutoMode)
		{
			// Enemy groups never change mode.
			if (ModelAdaptor.IsEnemyGroup())
			{
				return;
			}

			// 前回と同じ状態時は何もしない.
			if (Battalion.IsAutoMode == isAutoMode)
			{
				return;
			}

			// ON : 0 , OFF : 1.
			var playerAutoAIGroupID	= isAutoMode ? PlayerAutoAIGroupID.BattleAI : PlayerAutoAIGroupID.Idling;
			// True selects behaviour-tree group 0 (BattleAI), false selects group 1 (Idling).
			this.SwitchAI ( (int)playerAutoAIGroupID );

			// IsAutoMode is static, so one flag is shared by all battalions.
			Battalion.IsAutoMode = isAutoMode;

			var heros = battalionModel.GetHeroes ();
			for( int i = 0, l = heros.Count; i < l; ++i )
			{
				var hero = Hero.GetHeroGameObject( heros [i] );
				// Heroes without a game object are skipped.
				if (hero == null) {
					continue;
				}
				hero.ChangeAutoMode(IsAutoMode);
			}
		}

		public static Battalion Reset(BattleBattalionModel battalionModel)
		{
			if (battalionModel.GroupId == DataModel.BattleCondition.MyArmy.GroupID && !DataModel.BattleCondition.EnableAutoMode)
			{
				return null;
			}

			// Expects an entry for the group; Create calls this only after ContainsKey succeeds.
			Object.Destroy(battalions[battalionModel.GroupId].CachedGameObject);
			battalions.Remove(battalionModel.GroupId);
			return Create(battalionModel);
		}

		public static Battalion Get(int groupId)
		{
			Battalion value;
			// An unknown id leaves value at its default, so the result is null.
			Battalion.battalions.TryGetValue(groupId, out value);
			return value;
		}

		private static Battalion InitComponents(BattleBattalionModel battalionModel)
		{
			var battalionGO = new GameObject(string.Format("Battlion({0})", battalionModel.GroupId));
			var value = DisplayObject.GetSpecifiedComponent<Battalion>(battalionGO);
			{
				value.CachedTransform.parent = DisplayObject.WorldRoot.transform;

				GameObject go = null;

				if (battalionModel.IsPlayerGroup())
				{
					if (DataModel.BattleCondition.EnableAutoMode)
					{
						// Requests a synchronous load only when the bundle isn't already held,
						// then spawns the prefab under this battalion.
						if( !ResourceManager.ReserveIfContains("ai-player-auto.unity3d|ai-player-auto") ) ResourceManager.AddLoadRequest("ai-player-auto.unity3d|ai-player-auto", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange );

						go = ResourceManager.Spawn("ai-player-auto.unity3d|ai-player-auto", value.CachedTransform, Daughters.CategoryEnum.Battle, true);

						value.AITrees	= go.GetComponents<BehaviorTree>();

						// The auto AI starts idle, matching IsAutoMode being set to false just
						// below.
						value.SwitchAI( (int)PlayerAutoAIGroupID.Idling );
					}

					Battalion.IsAutoMode = false;
				}
				else
				{
					// Groups other than the player's get the AI chosen by
					// CurrentPlayerAIBundlePath.
					var playerAIBundlePath = Battalion.CurrentPlayerAIBundlePath();

					if( !ResourceManager.ReserveIfContains(playerAIBundlePath) ) ResourceManager.AddLoadRequest( playerAIBundlePath, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange );
					go = ResourceManager.Spawn( playerAIBundlePath, value.CachedTransform, Daughters.CategoryEnum.Battle, true);
				}

				value.battalionModel = battalionModel;
				value.LinkDataModel(battalionModel);
				value.aiObject	= go;

			}
			return value;
		}

		/// <summary>
		/// 対人戦のAIを取得.
		/// </summary>
		/// <returns>バンドル名</returns>
		public static string CurrentPlayerAIBundleName()
		{
			// Only the first battle setting of a tutorial uses the tutorial AI.
			if( DataModel.BattleCondition.BattleSettingCount == 1 && DataModel.BattleCondition.IsTutorial )
			{
				return "ai-player-tutorial.unity3d";
			}
			else
			{
				var pvpAIId = DataModel.BattleCondition.EnemyPlayerAIId;
				// An id of 12 gives the suffix "-0012"; an id of 0 gives no suffix, so the plain
				// "ai-player.unity3d" is used outside campaigns and tutorials.
				var pvpAISuffix = (pvpAIId == 0) ? string.Empty : string.Format("-{0:D4}", pvpAIId);
				if(  DataModel.BattleCondition.IsCampaign || DataModel.BattleCondition.IsTutorial )
				{
					return string.Format("ai-player-campaign{0}.unity3d", pvpAISuffix);
				}
				else
				{
					return string.Format("ai-player{0}.unity3d", pvpAISuffix);
				}
			}
		}
		
		/// <summary>
		/// Makes the same choice as CurrentPlayerAIBundleName but returns the bundle file name, a
		/// bar and the base name, the form passed to ResourceManager; both methods need to change
		/// together.
		/// </summary>
		private static string CurrentPlayerAIBundlePath()
		{
			if( DataModel.BattleCondition.BattleSettingCount == 1 && DataModel.BattleCondition.IsTutorial )
			{
				return "ai-player-tutorial.unity3d|ai-player-tutorial";
			}
			else
			{
				var pvpAIId = DataModel.BattleCondition.EnemyPlayerAIId;
				var pvpAISuffix = (pvpAIId == 0) ? string.Empty : string.Format("-{0:D4}", pvpAIId);
				if(  DataModel.BattleCondition.IsCampaign || DataModel.BattleCondition.IsTutorial )
				{
					return string.Format("ai-player-campaign{0}.unity3d|ai-player-campaign{0}", pvpAISuffix);
				}
				else
				{
					return string.Format("ai-player{0}.unity3d|ai-player{0}", pvpAISuffix);
				}
			}
		}

	}
}
