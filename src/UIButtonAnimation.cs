using UnityEngine;

/// <summary>
/// Shows a button's state on its widget: the state's colour (unless changeColor is off) and a
/// smaller scale while pressed. A button that is not active shows the disabled colour.
/// </summary>
public class UIButtonAnimation : MonoBehaviour
{
    public bool changeColor = true;

    public Color normalColor = Color.white;
    public Color hoverColor = Color.white;
    public Color pressedColor = new Color(0.8f, 0.8f, 0.8f, 1f);
    public Color disabledColor = Color.gray;
    public float pressedScale = 0.9f;

    private Vector3 baseScale = Vector3.one;
    private bool scaleSaved;
    private Transform mainTrans;

    /// <summary>The transform that shrinks while pressed: the button's own unless another is given.</summary>
    public Transform MainTrans
    {
        get { return mainTrans != null ? mainTrans : transform; }
        set
        {
            mainTrans = value;
            scaleSaved = false;
        }
    }

    /// <summary>The colour of a lit button under the pointer.</summary>
    public Color BrightHover
    {
        get { return hoverColor; }
        set { hoverColor = value; }
    }

    /// <summary>The colour of a lit button while pressed.</summary>
    public Color BrightPressed
    {
        get { return pressedColor; }
        set { pressedColor = value; }
    }

    /// <summary>
    /// Applies the state: at once when immediate, else from the next frame on.
    /// </summary>
    public void LoadCommand(bool immediate, bool isActive, UIButton.State state)
    {
        if (!scaleSaved)
        {
            baseScale = MainTrans.localScale;
            scaleSaved = true;
        }
        pendingActive = isActive;
        pendingState = state;
        hasPending = true;
        if (immediate)
        {
            Apply();
        }
    }

    private bool hasPending;
    private bool pendingActive;
    private UIButton.State pendingState;

    void Update()
    {
        if (hasPending)
        {
            Apply();
        }
    }

    private void Apply()
    {
        hasPending = false;
        UIButton.State state = pendingActive ? pendingState : UIButton.State.Disabled;
        if (changeColor)
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = state == UIButton.State.Disabled ? disabledColor
                    : state == UIButton.State.Pressed ? pressedColor
                    : state == UIButton.State.Hover ? hoverColor : normalColor;
            }
        }
        MainTrans.localScale = state == UIButton.State.Pressed ? baseScale * pressedScale : baseScale;
    }
}
