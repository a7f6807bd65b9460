using System;
using UnityEngine;

/// <summary>
/// The icon over a building that has something to collect: the civilization's icon on a button
/// frame, which runs the given action when clicked. It can pop in with a scale tween.
/// </summary>
public class RecoveryIconUI : MonoBehaviour
{
    private const float PopTime = 0.2f;

    [SerializeField]
    private UISprite civIcon;

    [SerializeField]
    private UISprite frame;

    [SerializeField]
    private UIButton button;

    private Action onClick;

    public UIWidget Widget
    {
        get { return GetComponent<UIWidget>(); }
    }

    /// <summary>
    /// Shows the civilization's icon on the frame sprite, greyed when disabled, and sets the click
    /// action.
    /// </summary>
    public void Set(int civId, string frameSpriteName, bool isDisabled, Action onClick)
    {
        if (civIcon != null)
        {
            civIcon.spriteName = DMUtility.CivilizationToIconName(civId);
        }
        if (frame != null)
        {
            frame.spriteName = frameSpriteName;
        }
        if (button != null)
        {
            button.isEnabled = !isDisabled;
            button.onClick.Clear();
            EventDelegate.Add(button.onClick, OnClick);
        }
        this.onClick = onClick;
    }

    public void SetDepth(int depth)
    {
        Widget.depth = depth;
    }

    public void PlayPopAnim()
    {
        transform.localScale = Vector3.zero;
        UIAnimationUtil.ScaleTo(Widget, Vector3.one, PopTime);
    }

    public void SkipPopAnim()
    {
        transform.localScale = Vector3.one;
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick();
        }
    }
}
