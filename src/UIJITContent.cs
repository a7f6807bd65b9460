using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list whose cells its protocol makes when the list is populated and takes back when it is emptied; the
/// cells stand one under the other in the order of their indices, those of negative indices (a protocol's rows
/// before its first) above that of index 0, and the view opens at the start index.
/// </summary>
public class UIJITContent : MonoBehaviour
{
    /// <summary>The offset that puts the start index in the middle of the view.</summary>
    public const float CenterOffset = 0.5f;

    /// <summary>Pixels between two cells.</summary>
    public float padding = 0f;

    protected readonly List<UIWidget> cells = new List<UIWidget>();

    public JITContentProtocol proto { get; set; }

    public float CenterOnStartIndexOffset
    {
        get { return CenterOffset; }
    }

    public List<UIWidget> Cells
    {
        get { return cells; }
    }

    /// <summary>Gives every cell back to the protocol.</summary>
    public virtual void Empty()
    {
        foreach (UIWidget cell in cells)
        {
            if (cell != null && proto != null)
            {
                proto.Retire(cell);
            }
        }
        cells.Clear();
    }

    /// <summary>
    /// Makes every cell, laid out one under the other: those of indices 0 to Len - 1, then, while the protocol has
    /// cells for them and Len is not reached, those of -1, -2... above index 0; and moves the view at once so that
    /// the start index stands at the offset, a share of the view (0 its top, 1 its bottom); the scroll view takes no
    /// duration.
    /// </summary>
    public virtual void Populate(int startIndex = 0, float offset = 0f, float duration = 0f)
    {
        Empty();
        if (proto == null)
        {
            return;
        }
        float y = 0f;
        UIWidget start = null;
        for (int i = 0; i < proto.Len; i++)
        {
            UIWidget cell = proto.CellAt(i);
            if (cell == null)
            {
                continue;
            }
            cell.transform.parent = transform;
            cell.transform.localPosition = new Vector3(0f, y, 0f);
            y -= cell.height + padding;
            cells.Add(cell);
            if (i == startIndex)
            {
                start = cell;
            }
        }
        float above = 0f;
        for (int i = -1; cells.Count < proto.Len; i--)
        {
            UIWidget cell = proto.CellAt(i);
            if (cell == null)
            {
                break;
            }
            cell.transform.parent = transform;
            above += cell.height + padding;
            cell.transform.localPosition = new Vector3(0f, above, 0f);
            cells.Insert(0, cell);
            if (i == startIndex)
            {
                start = cell;
            }
        }
        UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (start != null && scrollView != null)
        {
            Vector4 clip = scrollView.panel.finalClipRegion;
            float top = scrollView.transform.InverseTransformPoint(start.transform.position).y;
            scrollView.MoveRelative(new Vector3(0f, clip.y + clip.w * 0.5f - offset * (clip.w - start.height) - top, 0f));
        }
    }
}
