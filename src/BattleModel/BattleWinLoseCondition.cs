/*
 * Holds the runtime state of one campaign win or lose condition. It forwards the condition data
 * and keeps achieved and released flags and progress fields that other code sets. The target count
 * is fixed at construction. For all_destroy conditions it is replaced by the current number of
 * valid squads or initially placed buildings on the named side. So the condition should be built
 * after the armies and the initial buildings exist.
 */
using System;
using Sisters;
using DataModel;

namespace BattleModel
{
	public class BattleWinLoseCondition
	{
		public readonly int Index;
		private readonly ICampaignCondition condition;

		public BattleWinLoseCondition(ICampaignCondition condition, int index)
		{
			this.condition = condition;
			IsAchieved = false;
			IsReleased = false;
			Index = index;
			// The count from the data stays for other action types and for all_destroy targets not
			// listed below.
			TargetQuantity = condition.TargetQuantity;
			if (condition.ActionType == CampaignActionType.all_destroy)
			{
				switch (condition.TargetType)
				{
				case CampaignTargetType.player_squad:
					TargetQuantity = DataModel.BattleCondition.MyArmy.ValidCount;
					break;

				case CampaignTargetType.enemy_squad:
					TargetQuantity = DataModel.BattleCondition.EnemyArmy.ValidCount;
					break;

				case CampaignTargetType.player_all_building:
					// The flag is true for the all-building cases and false for the
					// battle-building ones, and the result is the length of the returned list.
					TargetQuantity = BattleBuildingModel.GetInitPlacementBuilding(DataModel.BattleCondition.MyArmy.GroupID, true).Count;
					break;

				case CampaignTargetType.player_battle_building:
					TargetQuantity = BattleBuildingModel.GetInitPlacementBuilding(DataModel.BattleCondition.MyArmy.GroupID, false).Count;
					break;

				case CampaignTargetType.enemy_all_building:
					TargetQuantity = BattleBuildingModel.GetInitPlacementBuilding(DataModel.BattleCondition.EnemyArmy.GroupID, true).Count;
					break;

				case CampaignTargetType.enemy_battle_building:
					TargetQuantity = BattleBuildingModel.GetInitPlacementBuilding(DataModel.BattleCondition.EnemyArmy.GroupID, false).Count;
					break;
				}
			}
		}

		public CampaignActionType ActionType { get { return condition.ActionType; } }
		public CampaignTargetType TargetType { get { return condition.TargetType; } }
		public int TargetId { get { return condition.TargetId; } }
		public int TargetQuantity { get; private set; }
		public string Title { get { return condition.Title; } }
		public string Description { get { return condition.Description; } }
		public bool IsWinCondition { get { return condition.IsWinCondition; } }

		public bool IsAchieved { get; set; }
		public bool IsReleased { get; set; }

		public BattleBasicModel SendModel { get; set; }

		public int ConditionIndex { get; set; }
		public int Quantity { get; set; }

		public int AiPriority { get { return condition.AiPriority; } }

		public int AiActionId { get { return condition.AiActionId; } }
	}
}
