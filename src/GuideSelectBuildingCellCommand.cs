using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guide step: tap the cell of the building in the building list.
/// </summary>
public class GuideSelectBuildingCellCommand : GuideTargetCommand
{
    public GuideSelectBuildingCellCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }

    /// <summary>The build button of the list's cell (BuildingListContent's guide target) of the building whose master id is the target.</summary>
    protected override Transform FindTarget()
    {
        var cells = GetScreenTarget() as IDictionary<int, BuildingListCell>;
        BuildingListCell cell;
        return cells != null && cells.TryGetValue((int)TargetValue.Value, out cell) ? cell.executeButton.transform : null;
    }
}
