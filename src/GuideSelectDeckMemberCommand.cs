using UnityEngine;

/// <summary>
/// Guide step: tap the member slot in the deck screen.
/// </summary>
public class GuideSelectDeckMemberCommand : GuideTargetCommand
{
    public GuideSelectDeckMemberCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
