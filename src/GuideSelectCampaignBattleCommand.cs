using UnityEngine;

/// <summary>
/// Guide step: choose the campaign battle on the world map.
/// </summary>
public class GuideSelectCampaignBattleCommand : GuideTargetCommand
{
    public GuideSelectCampaignBattleCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
