using System;
using UnityEngine;

/// <summary>
/// The tween that brings a scroll view's items in. Listeners of onStatusChanged hear each change of
/// its status, and Inactive once it has ended.
/// </summary>
public class UIScrollViewItemTween : MonoBehaviour
{
    public enum TweenState
    {
        Inactive,
        Active,
    }

    public event Action<UIScrollViewItemTween> onStatusChanged;

    private TweenState status = TweenState.Inactive;

    public TweenState Status
    {
        get { return status; }
        protected set
        {
            if (status == value)
            {
                return;
            }
            status = value;
            if (onStatusChanged != null)
            {
                onStatusChanged(this);
            }
        }
    }
}
