using System;
using UnityEngine;

/// <summary>
/// Pull to refresh on a list: a drag past the head of the list (Back) or its tail (Forward) asks the handler of
/// onPull for more; while the handler loads, the list shows that it is loading until OnWillRefreshList.
/// </summary>
public class UIPullToRefresh : MonoBehaviour
{
    public enum Direction
    {
        Back,
        Forward,
    }

    /// <summary>How far, in pixels, a drag must go to count as a pull.</summary>
    public float threshold = 80f;

    /// <summary>Shown while the list loads; may be none.</summary>
    public GameObject loadingIndicator;

    /// <summary>Answers whether it loads anything for the pull.</summary>
    public event Func<Direction, bool> onPull;

    private float dragged;
    private bool loading;

    /// <summary>The list got what was pulled for; the next pull may come.</summary>
    public void OnWillRefreshList()
    {
        loading = false;
        if (loadingIndicator != null)
        {
            loadingIndicator.SetActive(false);
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            dragged = 0f;
            return;
        }
        // The list's scroll view, on this object or above it, tells how far its content was dragged past its head
        // (down) or its tail (up); without one the list stands at both, and the whole drag counts.
        UIScrollView list = NGUITools.FindInParents<UIScrollView>(gameObject);
        float pulled = list != null ? -list.CalculateConstrainOffset().y : dragged;
        if (loading || onPull == null || Mathf.Abs(pulled) < threshold)
        {
            return;
        }
        if (onPull(pulled < 0f ? Direction.Back : Direction.Forward))
        {
            loading = true;
            if (loadingIndicator != null)
            {
                loadingIndicator.SetActive(true);
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        dragged += delta.y;
    }
}
