using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The content of the hero cover flow: the cells of its protocol stand in a row, cellWidth apart, under a
/// scroll view; only the cells within halfWindow of the centred one are made, and the others are given back.
/// OnCenter is told the index of the cell nearest the picking point whenever it changes.
/// </summary>
public class UIJITCircularContent : UIJITContent
{
    public float cellWidth = 200f;
    public int halfWindow = 3;

    /// <summary>Told the index of the centred cell.</summary>
    public Action<int> OnCenter;

    private readonly Dictionary<UIWidget, int> indexes = new Dictionary<UIWidget, int>();
    private UIScrollView scrollView;
    private int centerIndex = -1;

    /// <summary>The middle of the scroll view's clipped area, in world space.</summary>
    public Vector3 PickingPoint()
    {
        UIPanel panel = ScrollView != null ? ScrollView.panel : NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null)
        {
            return transform.position;
        }
        Vector3[] corners = panel.worldCorners;
        return (corners[0] + corners[2]) * 0.5f;
    }

    /// <summary>Gives every cell back to the protocol.</summary>
    public override void Empty()
    {
        base.Empty();
        indexes.Clear();
        centerIndex = -1;
    }

    /// <summary>Makes the cells round the start index and centres it; the offset and duration are not used.</summary>
    public override void Populate(int startIndex = 0, float offset = 0f, float duration = 0f)
    {
        Empty();
        if (proto == null || proto.Len == 0)
        {
            return;
        }
        startIndex = Mathf.Clamp(startIndex, 0, proto.Len - 1);
        Fill(startIndex);
        UIWidget start = cells.Find(c => indexes[c] == startIndex);
        if (start != null)
        {
            Recenter(start);
        }
    }

    /// <summary>Moves the scroll view so that the cell stands at the picking point.</summary>
    public void Recenter(UIWidget cell)
    {
        if (cell == null || ScrollView == null || ScrollView.panel == null)
        {
            return;
        }
        Transform panelTrans = ScrollView.panel.cachedTransform;
        Vector3 offset = panelTrans.InverseTransformPoint(cell.transform.position) - panelTrans.InverseTransformPoint(PickingPoint());
        offset.y = 0f;
        offset.z = 0f;
        ScrollView.MoveRelative(-offset);
        Track();
    }

    private UIScrollView ScrollView
    {
        get
        {
            if (scrollView == null)
            {
                scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            }
            return scrollView;
        }
    }

    private void LateUpdate()
    {
        if (proto != null && cells.Count > 0)
        {
            Track();
        }
    }

    /// <summary>Keeps the cells round the centred one, and tells OnCenter when it changes.</summary>
    private void Track()
    {
        if (proto == null || proto.Len == 0)
        {
            return;
        }
        float x = transform.InverseTransformPoint(PickingPoint()).x;
        int center = Mathf.Clamp(Mathf.RoundToInt(x / cellWidth), 0, proto.Len - 1);
        Fill(center);
        if (center != centerIndex)
        {
            centerIndex = center;
            if (OnCenter != null)
            {
                OnCenter(center);
            }
        }
    }

    private void Fill(int center)
    {
        int min = Mathf.Max(center - halfWindow, 0);
        int max = Mathf.Min(center + halfWindow, proto.Len - 1);
        for (int i = cells.Count - 1; i >= 0; --i)
        {
            UIWidget cell = cells[i];
            int index = indexes[cell];
            if (index < min || index > max)
            {
                cells.RemoveAt(i);
                indexes.Remove(cell);
                proto.Retire(cell);
            }
        }
        for (int index = min; index <= max; ++index)
        {
            if (indexes.ContainsValue(index))
            {
                continue;
            }
            UIWidget cell = proto.CellAt(index);
            if (cell == null)
            {
                continue;
            }
            cell.transform.parent = transform;
            cell.transform.localPosition = new Vector3(index * cellWidth, 0f, 0f);
            cells.Add(cell);
            indexes[cell] = index;
        }
    }
}
