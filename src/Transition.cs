using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The change from screen A to screen B: PlayForward goes to B and PlayReverse back to A. Status reports
/// Forward or Reverse once the old screen is covered or left, then B or A at the end.
/// </summary>
public abstract class Transition
{
    public event Action<Transition> onStatusChanged;

    private int run;

    protected Transition(float duration)
    {
        Duration = duration;
        Status = TransitionState.A;
    }

    public UISceneNode A { get; set; }

    public UISceneNode B { get; set; }

    public TransitionState Status { get; private set; }

    /// <summary>When B is made active: at once when it is added, or at the Forward status.</summary>
    public virtual TransitionActiveTiming ActiveTiming
    {
        get { return TransitionActiveTiming.Immediate; }
    }

    public float Duration { get; private set; }

    public void PlayForward()
    {
        Daughters.ResourceManager.LaunchCoroutine(Play(true, ++run));
    }

    public void PlayReverse()
    {
        Daughters.ResourceManager.LaunchCoroutine(Play(false, ++run));
    }

    /// <summary>Stops what is playing and frees what the transition shows.</summary>
    public virtual void Cleanup()
    {
        run++;
    }

    /// <summary>Starts on the next frame, as a tween does, so that what asked for it has finished first.</summary>
    private IEnumerator Play(bool forward, int id)
    {
        yield return null;
        float half = Duration / 2f;
        for (float t = 0f; t < half && id == run; t += Time.deltaTime)
        {
            Cover(forward, t / half);
            yield return null;
        }
        if (id != run)
        {
            yield break;
        }
        Cover(forward, 1f);
        SetStatus(forward ? TransitionState.Forward : TransitionState.Reverse);
        for (float t = 0f; t < half && id == run; t += Time.deltaTime)
        {
            Reveal(forward, t / half);
            yield return null;
        }
        if (id != run)
        {
            yield break;
        }
        Reveal(forward, 1f);
        SetStatus(forward ? TransitionState.B : TransitionState.A);
    }

    private void SetStatus(TransitionState state)
    {
        Status = state;
        if (onStatusChanged != null)
        {
            onStatusChanged(this);
        }
    }

    /// <summary>The first half: the screen being left is covered or moved away (progress 0 to 1).</summary>
    protected virtual void Cover(bool forward, float progress)
    {
    }

    /// <summary>The second half: the screen arriving is shown or the one leaving goes (progress 0 to 1).</summary>
    protected virtual void Reveal(bool forward, float progress)
    {
    }
}
