using UnityEngine;

/// <summary>
/// Guide step: choose the soldier type in the list; done once the list has been left.
/// </summary>
public class GuideSelectSoldierCommand : GuideTargetCommand
{
    public GuideSelectSoldierCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
