using UnityEngine;

/// <summary>
/// Guide step: tap the member slot in the deck screen; done once the deck screen has been left.
/// </summary>
public class GuideSelectDeckMemberCommand : GuideTargetCommand
{
    public GuideSelectDeckMemberCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }
}
