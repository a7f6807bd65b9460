using System;
using UnityEngine;

/// <summary>
/// A cell of a VerticalList. Cells are linked to their neighbours (prev above, next below) and stack against them,
/// separated by the list's padding.
/// </summary>
public class VerticalListItem : MonoBehaviour
{
    public enum ItemEvent
    {
        SelectionState
    }

    /// <summary>Told of the item's events, with a value (1 selected, 0 not, for SelectionState).</summary>
    public Action<ItemEvent, int> observers;

    public UIWidget widget;
    [NonSerialized] public Transform mTrans;
    [NonSerialized] public VerticalList list;
    [NonSerialized] public VerticalListItem prev;
    [NonSerialized] public VerticalListItem next;
    [NonSerialized] public int dataID;
    [NonSerialized] public bool isResourceManaged;

    public virtual void Initialize(int dataId, string name, bool isResourceManaged)
    {
        dataID = dataId;
        gameObject.name = name;
        this.isResourceManaged = isResourceManaged;
        mTrans = transform;
        if (widget == null)
        {
            widget = GetComponent<UIWidget>();
        }
        prev = null;
        next = null;
        list = NGUITools.FindInParents<VerticalList>(gameObject);
    }

    /// <summary>The item's bounds in its parent's space (the list's).</summary>
    public Bounds CalculateBounds()
    {
        return NGUIMath.CalculateRelativeWidgetBounds(mTrans.parent, mTrans);
    }

    /// <summary>Stacks the items below this one under it.</summary>
    public void PropagateDownward()
    {
        if (next != null)
        {
            next.RepositionUnderPrev();
        }
    }

    /// <summary>Stacks the items above this one on it.</summary>
    public void PropagateUpward()
    {
        if (prev != null)
        {
            prev.RepositionOnNext();
        }
    }

    public virtual void Move(Vector3 delta)
    {
        mTrans.localPosition += delta;
        PropagateUpward();
        PropagateDownward();
    }

    public virtual void MoveTo(Vector3 pos)
    {
        mTrans.localPosition = pos;
        PropagateUpward();
        PropagateDownward();
    }

    /// <summary>Places this item on top of next, then the ones above it.</summary>
    protected virtual void RepositionOnNext()
    {
        float delta = next.CalculateBounds().max.y + list.padding - CalculateBounds().min.y;
        Vector3 pos = mTrans.localPosition;
        pos.y += delta;
        mTrans.localPosition = pos;
        PropagateUpward();
    }

    /// <summary>Places this item under prev, then the ones below it.</summary>
    protected virtual void RepositionUnderPrev()
    {
        float delta = prev.CalculateBounds().min.y - list.padding - CalculateBounds().max.y;
        Vector3 pos = mTrans.localPosition;
        pos.y += delta;
        mTrans.localPosition = pos;
        PropagateDownward();
    }
}
