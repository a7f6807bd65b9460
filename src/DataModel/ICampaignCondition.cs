/*
 * Describes one campaign end condition, covering action, target, quantity, text and AI settings.
 */
using Sisters;
// ReSharper disable once RedundantUsingDirective


namespace DataModel
{
    /// <summary>
    /// キャンペーンレベルマスタの終了条件に関する各種設定
    /// </summary>
    public interface ICampaignCondition
    {
        CampaignActionType ActionType { get; }

        CampaignTargetType TargetType { get; }

        int TargetId { get; }

        int TargetQuantity { get; }

        string Title { get; }

        string Description { get; }

        /// <summary>
        /// The only settable member, so a condition can be marked win or lose after creation.
        /// </summary>
        bool IsWinCondition { get; set; }

        int AiPriority { get; }

        int AiActionId { get; }
    }
}
