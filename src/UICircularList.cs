using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list that shows NumItems of its indexes 0..MaxItemIndex at a time on the UICircularListItem children it
/// holds, the centred index in the middle. Dragging turns it; when the press ends it settles on the nearest index.
/// Subclasses say where an item stands for its distance from the centre, in items.
/// </summary>
public abstract class UICircularList : MonoBehaviour
{
    public struct IndexRange
    {
        public int min;
        public int max;

        public IndexRange(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>Told of each item child as the list takes it.</summary>
    public event Action<UICircularListItem> OnItemAdded;

    /// <summary>Told of the shown range when the list settles on an index.</summary>
    public Action<IndexRange> onCenter;

    /// <summary>Items shown at a time.</summary>
    public int NumItems = 5;
    /// <summary>The last index of the list.</summary>
    public int MaxItemIndex = 0;
    /// <summary>Drag pixels that turn the list by one item.</summary>
    public float dragPixelsPerItem = 100f;
    /// <summary>Items turned per second while settling.</summary>
    public float settleSpeed = 8f;

    private readonly List<UICircularListItem> items = new List<UICircularListItem>();
    private float position;
    private int target;
    private bool pressed;
    private bool settled = true;

    public IndexRange Range
    {
        get
        {
            int center = Mathf.RoundToInt(position);
            int min = center - NumItems / 2;
            return new IndexRange(min, min + NumItems - 1);
        }
    }

    protected virtual void Start()
    {
        foreach (Transform child in transform)
        {
            UICircularListItem item = child.GetComponent<UICircularListItem>();
            if (item != null)
            {
                items.Add(item);
                if (OnItemAdded != null)
                {
                    OnItemAdded(item);
                }
            }
        }
        Layout();
    }

    /// <summary>Turns the list to the index; at once, or over the next frames.</summary>
    public void CenterOn(int index, bool immediate)
    {
        target = Mathf.Clamp(index, 0, Mathf.Max(MaxItemIndex, 0));
        settled = false;
        if (immediate)
        {
            position = target;
            Settle();
        }
    }

    public void Press(bool isPressed)
    {
        pressed = isPressed;
        if (!isPressed)
        {
            CenterOn(Mathf.RoundToInt(position), false);
        }
    }

    /// <summary>Turns the list by the current touch's drag.</summary>
    public void Drag()
    {
        if (!pressed || dragPixelsPerItem <= 0f)
        {
            return;
        }
        position = Mathf.Clamp(position - UICamera.currentTouch.delta.x / dragPixelsPerItem, 0f, Mathf.Max(MaxItemIndex, 0));
        Layout();
    }

    protected virtual void Update()
    {
        if (pressed || settled)
        {
            return;
        }
        float step = settleSpeed * Time.deltaTime;
        position = position < target ? Mathf.Min(position + step, target) : Mathf.Max(position - step, target);
        if (position == target)
        {
            position = target;
            Settle();
        }
        else
        {
            Layout();
        }
    }

    /// <summary>Places an item standing offset items from the centre (negative before it).</summary>
    protected abstract void Place(Transform item, float offset);

    private void Settle()
    {
        settled = true;
        Layout();
        if (onCenter != null)
        {
            onCenter(Range);
        }
    }

    private void Layout()
    {
        IndexRange range = Range;
        for (int slot = 0; slot < items.Count; ++slot)
        {
            UICircularListItem item = items[slot];
            int index = range.min + slot;
            bool shown = slot < NumItems && index >= 0 && index <= MaxItemIndex;
            item.gameObject.SetActive(shown);
            if (shown)
            {
                item.Index = index;
                Place(item.transform, index - position);
            }
        }
    }
}
