// Stand-in for the A* Pathfinding Project: a node of a graph.
using UnityEngine;

namespace Pathfinding
{
    public class GraphNode
    {
        internal readonly GridGraph graph;
        internal readonly int index;

        internal GraphNode(GridGraph graph, int index, Vector3 position)
        {
            this.graph = graph;
            this.index = index;
            this.position = position;
            Walkable = true;
        }

        /// <summary>The node's centre in world space.</summary>
        public Vector3 position { get; private set; }

        public bool Walkable { get; set; }

        /// <summary>The tag (0-31) that a path's tag mask must allow for the path to enter the node.</summary>
        public uint Tag { get; set; }

        /// <summary>The connected part of the graph the node is in (0 for an unwalkable node).</summary>
        public uint Area { get; internal set; }
    }
}
