using UnityEngine;

/// <summary>
/// Guide step: tap the age advance of the selected building.
/// </summary>
public class GuideSelectAgeEvolveCommand : GuideTargetCommand
{
    public GuideSelectAgeEvolveCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
