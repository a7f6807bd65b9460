// Stand-in for the UI toolkit: lays its children out in cells of a fixed size, in rows or columns.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;

    /// <summary>Which point of the laid-out block sits at the grid's origin.</summary>
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    /// <summary>Cells per row (or column); 0 for one line.</summary>
    public int maxPerLine = 0;

    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>Leaves inactive children out of the layout.</summary>
    public bool hideInactive = true;

    public OnReposition onReposition;

    /// <summary>Orders the children when sorting is Custom.</summary>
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

    public static int SortByName(Transform a, Transform b)
    {
        return string.Compare(a.name, b.name);
    }

    public static int SortHorizontal(Transform a, Transform b)
    {
        return a.localPosition.x.CompareTo(b.localPosition.x);
    }

    public static int SortVertical(Transform a, Transform b)
    {
        return b.localPosition.y.CompareTo(a.localPosition.y);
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
        if (sorting != Sorting.None)
        {
            if (sorting == Sorting.Alphabetic) StableSort(list, SortByName);
            else if (sorting == Sorting.Horizontal) StableSort(list, SortHorizontal);
            else if (sorting == Sorting.Vertical) StableSort(list, SortVertical);
            else if (onCustomSort != null) StableSort(list, onCustomSort);
            else Sort(list);
        }
        return list;
    }

    /// <summary>Orders the children for Custom sorting when no onCustomSort is given.</summary>
    protected virtual void Sort(List<Transform> list)
    {
    }

    static void StableSort(List<Transform> list, System.Comparison<Transform> comparison)
    {
        var order = new Dictionary<Transform, int>();
        for (int i = 0; i < list.Count; ++i) order[list[i]] = i;
        list.Sort((a, b) =>
        {
            int c = comparison(a, b);
            return c != 0 ? c : order[a].CompareTo(order[b]);
        });
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (mReposition)
        {
            mReposition = false;
            Reposition();
        }
    }

    /// <summary>Puts each child in its cell: left to right and top to bottom (or top to bottom, then left to right).</summary>
    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        int maxX = 0;
        int maxY = 0;
        var positions = new Vector3[list.Count];
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            float depth = t.localPosition.z;
            positions[i] = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        // Moves the block so that the pivot's point of it sits at the origin.
        float fx = 0f;
        float fy = 0f;
        if (pivot != UIWidget.Pivot.TopLeft)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            if (arrangement == Arrangement.Horizontal)
            {
                fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
                fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
            }
            else
            {
                fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
                fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
            }
        }

        for (int i = 0; i < list.Count; ++i)
        {
            Vector3 pos = positions[i];
            pos.x -= fx;
            pos.y -= fy;
            list[i].localPosition = pos;
        }

        if (onReposition != null) onReposition();
    }
}
