using DataModel;
using UnityEngine;

/// <summary>
/// Base of the cells on the technology tree: a cell shows one tile of a category's grid.
/// </summary>
public abstract class TechnologyTreeCellBase : MonoBehaviour
{
    /// <summary>
    /// The distance between neighbouring cells (x: columns, y: rows).
    /// </summary>
    public static readonly Vector2 CellOffset = new Vector2(200f, 200f);

    [SerializeField]
    private Vector3 normalCellPosition;
    [SerializeField]
    private Vector3 rootCellPosition;
    [SerializeField]
    private Vector3 strenghenCellPosition;

    protected ITechnologyGridTile info;

    public ITechnologyGridTile TechInfo
    {
        get { return this.info; }
    }

    protected Vector3 NormalCellPosition
    {
        get { return this.normalCellPosition; }
    }

    protected Vector3 RootCellPosition
    {
        get { return this.rootCellPosition; }
    }

    protected Vector3 StrenghenCellPosition
    {
        get { return this.strenghenCellPosition; }
    }

    /// <summary>
    /// Shows the tile: everything is hidden first, then the cell draws what the tile holds.
    /// </summary>
    public void Setup(ITechnologyGridTile tile)
    {
        this.info = tile;
        this.HideObject();
        this.CreateCell();
    }

    public virtual void Dispose()
    {
        this.HideObject();
        this.info = null;
    }

    protected virtual void CreateCell()
    {
    }

    protected virtual void HideObject()
    {
    }
}
