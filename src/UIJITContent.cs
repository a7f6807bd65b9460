using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list whose cells its protocol makes when the list is populated and takes back when it is emptied; the
/// cells stand one under the other from the start index on.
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
    /// Makes the cells from the start index to the end, laid out one under the other; the offset (a share of the
    /// view) and the duration say how the view moves to the start index.
    /// </summary>
    public virtual void Populate(int startIndex = 0, float offset = 0f, float duration = 0f)
    {
        Empty();
        if (proto == null)
        {
            return;
        }
        float y = 0f;
        for (int i = Mathf.Max(startIndex, 0); i < proto.Len; i++)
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
        }
    }
}
