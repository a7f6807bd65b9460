using Sisters;
using DataModel;

namespace DataModelImplements
{
    /// <summary>
    /// A win or lose condition of a battle, read from its condition master; the time limit is the
    /// battle's own.
    /// </summary>
    public abstract class BaseCampaignCondition : ICampaignCondition
    {
        protected CampaignConditionMaster conditionMaster;

        public abstract int TimeLimitSec { get; }

        public CampaignActionType ActionType { get { return conditionMaster.action_type; } }

        public CampaignTargetType TargetType { get { return conditionMaster.target_type; } }

        public int TargetId { get { return conditionMaster.target_id; } }

        public int TargetQuantity { get { return conditionMaster.target_quantity; } }

        public string Title { get { return conditionMaster.Title; } }

        public string Description { get { return conditionMaster.Description; } }

        public bool IsWinCondition { get; set; }

        public int AiPriority { get { return conditionMaster.ai_priority; } }

        public int AiActionId { get { return conditionMaster.ai_action_id; } }
    }
}
