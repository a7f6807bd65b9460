// Stand-in for the A* Pathfinding Project: a change to the nodes inside some bounds.
using UnityEngine;

namespace Pathfinding
{
    /// <summary>
    /// Applied to every node whose centre lies inside the bounds (on the ground plane): with
    /// updatePhysics the node's walkability is first checked again against the colliders, then
    /// Apply sets the walkability and tag asked for.
    /// </summary>
    public class GraphUpdateObject
    {
        public Bounds bounds;
        public bool requiresFloodFill = true;
        public bool updatePhysics = true;
        public bool modifyWalkability;
        public bool setWalkability;
        public bool modifyTag;
        public int setTag;

        public GraphUpdateObject()
        {
        }

        public GraphUpdateObject(Bounds bounds)
        {
            this.bounds = bounds;
        }

        public virtual void Apply(GraphNode node)
        {
            if (modifyWalkability)
            {
                node.Walkable = setWalkability;
            }
            if (modifyTag)
            {
                node.Tag = (uint)setTag;
            }
        }
    }
}
