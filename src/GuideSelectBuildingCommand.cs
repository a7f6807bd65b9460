using UnityEngine;

/// <summary>
/// Guide step: select the building of the town that the sequence names; done once a building is selected.
/// </summary>
public class GuideSelectBuildingCommand : GuideTargetCommand
{
    public GuideSelectBuildingCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }

    protected override bool IsDone()
    {
        return Home.HomeCtrl.Instance != null && Home.HomeCtrl.Instance.CurrentStatus == Home.HomeCtrl.Status.SelectBuilding;
    }
}
