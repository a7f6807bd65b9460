using UnityEngine;

/// <summary>
/// Guide step: tap the button that opens the next screen.
/// </summary>
public class GuideScreenTransitionCommand : GuideTargetCommand
{
    private readonly UISceneNode screen = UISceneManager.Instance.Current;
    private Transform screenTarget;

    public GuideScreenTransitionCommand(Transform parent, long? targetValue) : base(parent, targetValue)
    {
    }

    /// <summary>The own target (UISceneNode.GetTarget) of the screen that the step began on, while that screen is current.</summary>
    protected override Transform FindTarget()
    {
        var current = UISceneManager.Instance.Current;
        return current != null && current == screen ? screenTarget = ToTransform(current.GetTarget()) : null;
    }

    /// <summary>That screen's target, as it was when last current, also while another screen stands over it.</summary>
    protected override Transform FindTapTarget(Transform target)
    {
        return screenTarget;
    }
}
