using UnityEngine;

/// <summary>
/// What a UIJITContent list shows: how many cells, each cell made when it is needed, and given back when it is
/// no longer shown.
/// </summary>
public abstract class JITContentProtocol
{
    public virtual int Len
    {
        get { return 0; }
    }

    public virtual UIWidget CellAt(int index)
    {
        return null;
    }

    public virtual void Retire(UIWidget cell)
    {
    }
}
