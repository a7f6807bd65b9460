using UnityEngine;

/// <summary>
/// Slides the arriving screen up from below the screen, and back down when it leaves.
/// </summary>
public class TransitionBottom : Transition
{
    public TransitionBottom() : this(0.3f)
    {
    }

    public TransitionBottom(float duration) : base(duration)
    {
    }

    protected override void Reveal(bool forward, float progress)
    {
        float height = NGUIToolsAOE.GetUIRootComponent().activeHeight;
        float y = forward ? Mathf.Lerp(-height, 0f, progress) : Mathf.Lerp(0f, -height, progress);
        B.transform.localPosition = new Vector3(0f, y, 0f);
    }
}
