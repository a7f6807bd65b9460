using UnityEngine;

/// <summary>
/// A cell of a list that creates its cells as they come into view; Index is the row the cell shows.
/// </summary>
public abstract class JITContentCell : MonoBehaviour
{
    public abstract int Index { get; set; }
}
