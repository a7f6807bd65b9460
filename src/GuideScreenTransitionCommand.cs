using UnityEngine;

/// <summary>
/// Guide step: tap the button that opens the next screen; done once the screen has changed.
/// </summary>
public class GuideScreenTransitionCommand : GuideTargetCommand
{
    public GuideScreenTransitionCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
