using UnityEngine;

/// <summary>
/// Guide step: tap the level up of the selected building.
/// </summary>
public class GuideSelectLevelUpCommand : GuideTargetCommand
{
    public GuideSelectLevelUpCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
