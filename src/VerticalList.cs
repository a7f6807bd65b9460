using UnityEngine;

/// <summary>
/// A vertical list that holds only the cells in view. Cells are asked of the item request handler by the id of a
/// linked cell and a direction (-1 above, +1 below); a null answer ends the list on that side. Dragging scrolls it.
/// </summary>
public class VerticalList : MonoBehaviour
{
    public delegate VerticalListItem ItemRequestHandler(int id, int direction);

    public float padding;
    /// <summary>The y, in the list's space, at which a cell counts as selected.</summary>
    public float centerLine;

    private ItemRequestHandler requestHandler;
    private VerticalListItem first;
    private VerticalListItem last;
    /// <summary>The handler gave no cell past the first (above) or the last (below): the list ends there.</summary>
    private bool endAbove;
    private bool endBelow;
    private Transform mTrans;
    private UIPanel mPanel;

    public VerticalListItem ExpandedItem { get; set; }

    public bool ScrollLock { get; set; }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    /// <summary>The clipped area of the list's panel, in the list's space.</summary>
    public Bounds clipping
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
            }
            if (mPanel == null)
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }
            Vector4 cr = mPanel.finalClipRegion;
            Vector3 min = cachedTransform.InverseTransformPoint(mPanel.cachedTransform.TransformPoint(new Vector3(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f, 0f)));
            Vector3 max = cachedTransform.InverseTransformPoint(mPanel.cachedTransform.TransformPoint(new Vector3(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f, 0f)));
            Bounds b = new Bounds(min, Vector3.zero);
            b.Encapsulate(max);
            return b;
        }
    }

    public void SetItemRequestHandler(ItemRequestHandler handler)
    {
        requestHandler = handler;
    }

    /// <summary>Makes the item the list's only cell; the cells around it are asked for as the view needs them.</summary>
    public void AddFirstItem(VerticalListItem item)
    {
        item.list = this;
        item.prev = null;
        item.next = null;
        first = item;
        last = item;
        endAbove = false;
        endBelow = false;
    }

    /// <summary>Gives back every linked cell: to the resource manager, or destroyed.</summary>
    public void RetireAllItems()
    {
        VerticalListItem item = first;
        while (item != null)
        {
            VerticalListItem following = item.next;
            Retire(item);
            item = following;
        }
    }

    /// <summary>Forgets the cells and their links.</summary>
    public void CleanUpLinks()
    {
        first = null;
        last = null;
        ExpandedItem = null;
        endAbove = false;
        endBelow = false;
    }

    private void OnDrag(Vector2 delta)
    {
        if (ScrollLock || first == null)
        {
            return;
        }
        first.Move(new Vector3(0f, delta.y, 0f));
    }

    private void LateUpdate()
    {
        if (first == null || requestHandler == null)
        {
            return;
        }
        Bounds clip = clipping;
        // Fill the view above the first cell and below the last, up to where the list ends.
        while (!endAbove && first.CalculateBounds().max.y < clip.max.y)
        {
            VerticalListItem item = requestHandler(first.dataID, -1);
            if (item == null)
            {
                endAbove = true;
                break;
            }
            Link(item, null, first);
            first = item;
        }
        while (!endBelow && last.CalculateBounds().min.y > clip.min.y)
        {
            VerticalListItem item = requestHandler(last.dataID, 1);
            if (item == null)
            {
                endBelow = true;
                break;
            }
            Link(item, last, null);
            last = item;
        }
        // Retire the cells wholly out of view, keeping at least one.
        while (first != last && first != ExpandedItem && first.CalculateBounds().min.y > clip.max.y)
        {
            VerticalListItem item = first;
            first = item.next;
            first.prev = null;
            endAbove = false;
            Retire(item);
        }
        while (last != first && last != ExpandedItem && last.CalculateBounds().max.y < clip.min.y)
        {
            VerticalListItem item = last;
            last = item.prev;
            last.next = null;
            endBelow = false;
            Retire(item);
        }
    }

    private void Link(VerticalListItem item, VerticalListItem above, VerticalListItem below)
    {
        item.list = this;
        item.prev = above;
        item.next = below;
        if (above != null)
        {
            above.next = item;
            above.PropagateDownward();
        }
        if (below != null)
        {
            below.prev = item;
            below.PropagateUpward();
        }
    }

    private void Retire(VerticalListItem item)
    {
        item.prev = null;
        item.next = null;
        if (item.isResourceManaged)
        {
            Daughters.ResourceManager.Unspawn(item.gameObject);
        }
        else
        {
            Destroy(item.gameObject);
        }
    }
}
