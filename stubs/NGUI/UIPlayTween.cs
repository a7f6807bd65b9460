// Stand-in for the UI toolkit: plays the tweens of a group on its object (and its children), when clicked or when asked.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    /// <summary>Only the tweens of this group are played.</summary>
    public int tweenGroup = 0;

    /// <summary>Forward, Reverse, or Toggle (each play goes the other way from the last).</summary>
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;

    /// <summary>Plays the tweens when the object is clicked.</summary>
    public bool playOnClick = true;

    /// <summary>Puts the tweens back to their start before playing.</summary>
    public bool resetOnPlay = false;

    /// <summary>Plays the tweens of the target's children too.</summary>
    public bool includeChildren = false;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    protected virtual void OnClick()
    {
        if (playOnClick && enabled) Play(true);
    }

    /// <summary>Plays the group's tweens in playDirection (the opposite one when forward is false).</summary>
    public void Play(bool forward)
    {
        GameObject go = gameObject;
        if (!go.activeInHierarchy) return;

        int dir = (int)playDirection;
        if (!forward) dir = -dir;

        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (dir == 0)
            {
                tw.Toggle();
            }
            else
            {
                if (resetOnPlay) tw.ResetToBeginning();
                tw.Play(dir > 0);
            }
            foreach (EventDelegate del in onFinished)
            {
                EventDelegate.Add(tw.onFinished, del, true);
            }
        }
    }
}
