using Pathfinding;
using UnityEngine;

/// <summary>
/// Tags the nodes within radius of the centre of the bounds. A node that already carries
/// another unit's tag gets overlapTag instead; the grid's walkability is left as it is.
/// </summary>
public class AOEGraphUpdateObject : GraphUpdateObject
{
    public int overlapTag;

    private readonly float radius;

    public AOEGraphUpdateObject(float radius, Bounds bounds) : base(bounds)
    {
        this.radius = radius;
        updatePhysics = false;
    }

    public override void Apply(GraphNode node)
    {
        Vector3 offset = node.position - bounds.center;
        offset.y = 0;
        if (!modifyTag || offset.magnitude > radius)
        {
            return;
        }
        if (setTag != 0 && node.Tag != 0 && node.Tag != (uint)setTag)
        {
            node.Tag = (uint)overlapTag;
        }
        else
        {
            node.Tag = (uint)setTag;
        }
    }
}
