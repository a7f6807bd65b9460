// Stand-in for the UI toolkit: an on/off switch that clicks flip; toggles of one group leave one of them on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public delegate bool Validate(bool choice);

    /// <summary>The toggles that are enabled.</summary>
    public static List<UIToggle> list = new List<UIToggle>();

    /// <summary>The toggle whose onChange delegates are running.</summary>
    public static UIToggle current;

    /// <summary>Toggles with the same non-zero group are exclusive.</summary>
    public int group = 0;

    public bool startsActive = false;

    /// <summary>Whether a grouped toggle may be switched off by a click, leaving none on.</summary>
    public bool optionCanBeNone = false;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>Asked before a change; returning false keeps the toggle as it is.</summary>
    public Validate validator;

    [System.NonSerialized] bool mIsActive;
    [System.NonSerialized] bool mInitialized = false;

    public bool value
    {
        get
        {
            Initialize();
            return mIsActive;
        }
        set { Set(value, true); }
    }

    void Initialize()
    {
        if (mInitialized) return;
        mInitialized = true;
        mIsActive = startsActive;
    }

    void Set(bool state, bool notify)
    {
        Initialize();
        if (validator != null && !validator(state)) return;
        if (mIsActive == state) return;

        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other.group == group) other.Set(false, notify);
            }
        }

        mIsActive = state;

        if (notify)
        {
            UIToggle before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = before;
            }
        }
    }

    protected virtual void OnEnable()
    {
        Initialize();
        if (!list.Contains(this)) list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>A click flips the toggle; a grouped toggle that is on stays on unless optionCanBeNone.</summary>
    protected virtual void OnClick()
    {
        if (!enabled) return;
        bool state = value;
        if (group != 0 && state && !optionCanBeNone) return;
        value = !state;
    }
}
