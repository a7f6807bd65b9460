using UnityEngine;

/// <summary>
/// The game's button: its events (UIButtonEvent), its label and the brightness that shows whether it can be
/// pressed.
/// </summary>
public class UIButtonAOE : MonoBehaviour
{
    private static readonly Color DarkColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    private UIButtonEvent buttonEventCache;
    private UIButtonAnimation buttonAnimationCache;
    private bool brightness = true;
    private string enabledSE;
    private string disabledSE;

    public UIButtonEvent buttonEvent
    {
        get
        {
            EnsureInit();
            return buttonEventCache;
        }
    }

    /// <summary>What shows the button's state on its widget; null for a button without one.</summary>
    public UIButtonAnimation buttonAnimation
    {
        get
        {
            EnsureInit();
            return buttonAnimationCache;
        }
    }

    /// <summary>The label of the button, the first under it.</summary>
    public UILabel mainLabel
    {
        get { return GetComponentInChildren<UILabel>(); }
    }

    public UILocalizeAOE localize
    {
        get { return mainLabel == null ? null : mainLabel.GetComponent<UILocalizeAOE>(); }
    }

    public bool isEnabled
    {
        get { return buttonEvent.isEnabled; }
        set { buttonEvent.isEnabled = value; }
    }

    /// <summary>Lit or darkened; a darkened button still takes clicks unless it is disabled.</summary>
    public bool bright
    {
        get { return brightness; }
        set { SetBrightnessImmediate(value); }
    }

    public void EnsureInit()
    {
        if (buttonEventCache == null)
        {
            buttonEventCache = GetComponent<UIButtonEvent>();
        }
        if (buttonAnimationCache == null)
        {
            buttonAnimationCache = GetComponent<UIButtonAnimation>();
        }
    }

    public void SetBrightnessImmediate(bool isBright)
    {
        brightness = isBright;
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
        {
            if (!(widget is UILabel))
            {
                widget.color = isBright ? Color.white : DarkColor;
            }
        }
    }

    public void SetButtonEnabledSE(string eventName)
    {
        enabledSE = eventName;
    }

    public void SetButtonDisabledSE(string eventName)
    {
        disabledSE = eventName;
    }
}
