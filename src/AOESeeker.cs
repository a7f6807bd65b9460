using Pathfinding;
using UnityEngine;

/// <summary>
/// A seeker whose paths start and end on nodes with room for a unit of the given radius,
/// kept to one connected area when one is given.
/// </summary>
public class AOESeeker : Seeker
{
    public Path StartAOEPath(Vector3 start, Vector3 end, float radius, OnPathDelegate callback, int graphMask, int area)
    {
        ABPath p = GetNewPath(start, end);
        var constraint = new AreaNNConstraint(radius);
        constraint.tags = traversableTags.tagsChange;
        if (area > 0)
        {
            constraint.constrainArea = true;
            constraint.area = area;
        }
        p.nnConstraint = constraint;
        return StartPath(p, callback, graphMask);
    }
}
