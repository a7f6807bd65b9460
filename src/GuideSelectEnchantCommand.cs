using UnityEngine;

/// <summary>
/// Guide step: choose the level on the enchant screen.
/// </summary>
public class GuideSelectEnchantCommand : GuideTargetCommand
{
    public GuideSelectEnchantCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
