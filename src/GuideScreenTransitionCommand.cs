using UnityEngine;

/// <summary>
/// Guide step: tap the button that opens the next screen.
/// </summary>
public class GuideScreenTransitionCommand : GuideTargetCommand
{
    public GuideScreenTransitionCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
