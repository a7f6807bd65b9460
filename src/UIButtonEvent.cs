using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The events of a button: onClick on a click, and onLongTap after the button is held for longTapDelay
/// seconds, then every longTapInterval seconds while it is held.
/// </summary>
public class UIButtonEvent : UIButton
{
    public List<EventDelegate> onLongTap = new List<EventDelegate>();

    public float longTapDelay = 0.5f;

    public float longTapInterval = 0.1f;

    /// <summary>Whether a click plays the button's sound.</summary>
    public bool isEnabledSound = true;

    private bool pressed;
    private bool longTapped;
    private float nextLongTap;

    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);
        pressed = isPressed && isEnabled;
        if (pressed)
        {
            longTapped = false;
            nextLongTap = Time.realtimeSinceStartup + longTapDelay;
        }
    }

    /// <summary>A click that ended a long tap is not a click.</summary>
    protected override void OnClick()
    {
        if (longTapped)
        {
            longTapped = false;
            return;
        }
        base.OnClick();
    }

    void Update()
    {
        if (!pressed || onLongTap.Count == 0 || Time.realtimeSinceStartup < nextLongTap)
        {
            return;
        }
        longTapped = true;
        nextLongTap = Time.realtimeSinceStartup + longTapInterval;
        EventDelegate.Execute(onLongTap);
    }
}
