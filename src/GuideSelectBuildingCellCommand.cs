using UnityEngine;

/// <summary>
/// Guide step: tap the cell of the building in the building list; done once the list has been left.
/// </summary>
public class GuideSelectBuildingCellCommand : GuideTargetCommand
{
    public GuideSelectBuildingCellCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
