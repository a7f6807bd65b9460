using UnityEngine;

/// <summary>
/// Guide step: tap the training of the selected building.
/// </summary>
public class GuideSelectTrainingCommand : GuideTargetCommand
{
    public GuideSelectTrainingCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
