using UnityEngine;

/// <summary>
/// Guide step: select the building of the town that the sequence names.
/// </summary>
public class GuideSelectBuildingCommand : GuideTargetCommand
{
    public GuideSelectBuildingCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
