// Stand-in for the UI toolkit: lays its children out in rows and columns sized by the children's own bounds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    /// <summary>Cells per row; 0 for one row.</summary>
    public int columns = 0;

    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;

    /// <summary>Leaves inactive children out of the layout.</summary>
    public bool hideInactive = true;

    /// <summary>Space kept on each side of every cell.</summary>
    public Vector2 padding = Vector2.zero;

    public OnReposition onReposition;

    public System.Comparison<Transform> onCustomSort;

    protected bool mReposition = false;

    /// <summary>Lays the children out again on the next update.</summary>
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    /// <summary>The children that take part, in layout order.</summary>
    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        var list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
        }
        System.Comparison<Transform> comparison = null;
        if (sorting == Sorting.Alphabetic) comparison = UIGrid.SortByName;
        else if (sorting == Sorting.Horizontal) comparison = UIGrid.SortHorizontal;
        else if (sorting == Sorting.Vertical) comparison = UIGrid.SortVertical;
        else if (sorting == Sorting.Custom) comparison = onCustomSort;
        if (comparison != null)
        {
            var order = new Dictionary<Transform, int>();
            for (int i = 0; i < list.Count; ++i) order[list[i]] = i;
            list.Sort((a, b) =>
            {
                int c = comparison(a, b);
                return c != 0 ? c : order[a].CompareTo(order[b]);
            });
        }
        return list;
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void LateUpdate()
    {
        if (mReposition)
        {
            mReposition = false;
            Reposition();
        }
    }

    /// <summary>
    /// Puts each child in its cell: a column is as wide as its widest child, a row as tall as its tallest, and each
    /// child's top-left corner (bottom-left when going up) sits at its cell's, inside the padding.
    /// </summary>
    public void Reposition()
    {
        mReposition = false;
        List<Transform> children = GetChildList();
        int count = children.Count;
        if (count == 0)
        {
            if (onReposition != null) onReposition();
            return;
        }

        int cols = columns > 0 ? columns : count;
        int rows = (count + cols - 1) / cols;
        var bounds = new Bounds[count];
        var colWidth = new float[cols];
        var rowHeight = new float[rows];

        for (int i = 0; i < count; ++i)
        {
            Transform t = children[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
            Vector3 scale = t.localScale;
            b = new Bounds(Vector3.Scale(b.center, scale), Vector3.Scale(b.size, scale));
            bounds[i] = b;
            int c = i % cols;
            int r = i / cols;
            colWidth[c] = Mathf.Max(colWidth[c], b.size.x);
            rowHeight[r] = Mathf.Max(rowHeight[r], b.size.y);
        }

        float yOffset = 0f;
        for (int r = 0; r < rows; ++r)
        {
            float xOffset = 0f;
            for (int c = 0; c < cols; ++c)
            {
                int i = r * cols + c;
                if (i >= count) break;
                Transform t = children[i];
                Bounds b = bounds[i];
                Vector3 pos = t.localPosition;
                pos.x = xOffset + padding.x - b.min.x;
                if (direction == Direction.Down) pos.y = -(yOffset + padding.y) - b.max.y;
                else pos.y = yOffset + padding.y - b.min.y;
                t.localPosition = pos;
                xOffset += colWidth[c] + padding.x * 2f;
            }
            yOffset += rowHeight[r] + padding.y * 2f;
        }

        if (onReposition != null) onReposition();
    }
}
