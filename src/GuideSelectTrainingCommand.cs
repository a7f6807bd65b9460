using UnityEngine;

/// <summary>
/// Guide step: tap the training of the selected building; done once its screen has opened.
/// </summary>
public class GuideSelectTrainingCommand : GuideTargetCommand
{
    public GuideSelectTrainingCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
