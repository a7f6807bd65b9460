using UnityEngine;

/// <summary>
/// Guide step: choose the soldier type in the list.
/// </summary>
public class GuideSelectSoldierCommand : GuideTargetCommand
{
    public GuideSelectSoldierCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
