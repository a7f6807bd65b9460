// Stand-in for the A* Pathfinding Project: the rules a nearest-node search applies, and its result.
using UnityEngine;

namespace Pathfinding
{
    /// <summary>Which nodes a nearest-node search may return.</summary>
    public class NNConstraint
    {
        private static readonly NNConstraint none = new NNConstraint
        {
            constrainWalkability = false,
            constrainArea = false,
            constrainTags = false,
            constrainDistance = false,
        };

        public bool constrainWalkability = true;
        public bool walkable = true;
        public bool constrainArea;
        public int area = -1;
        public bool constrainTags = true;
        /// <summary>A bit mask of the node tags allowed.</summary>
        public int tags = -1;
        /// <summary>Limits the search to AstarPath.maxNearestNodeDistance around the point.</summary>
        public bool constrainDistance = true;

        /// <summary>A new constraint: walkable nodes, any tag, near the point.</summary>
        public static NNConstraint Default
        {
            get { return new NNConstraint(); }
        }

        /// <summary>One shared constraint that lets every node pass.</summary>
        public static NNConstraint None
        {
            get { return none; }
        }

        public virtual bool Suitable(GraphNode node)
        {
            if (node == null)
            {
                return false;
            }
            if (constrainWalkability && node.Walkable != walkable)
            {
                return false;
            }
            if (constrainArea && area >= 0 && node.Area != area)
            {
                return false;
            }
            if (constrainTags && ((tags >> (int)node.Tag) & 1) == 0)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// A constraint that also looks at the nodes around a candidate: every node within the radius
    /// must pass the walkability, area and tag checks switched on by the constrainAround* flags.
    /// With useStartArea, once SetStart has given a start node, its area stands in for area.
    /// </summary>
    public class AreaNNConstraint : NNConstraint
    {
        public bool constrainAroundWalkability = true;
        public bool constrainAroundArea = true;
        public bool constrainAroundTags = true;

        private readonly float radius;
        private readonly bool useStartArea;
        private GraphNode start;

        public AreaNNConstraint(float radius, bool useStartArea = false)
        {
            this.radius = radius;
            this.useStartArea = useStartArea;
        }

        public void SetStart(GraphNode node)
        {
            start = node;
        }

        private int RequiredArea
        {
            get { return useStartArea && start != null ? (int)start.Area : area; }
        }

        public override bool Suitable(GraphNode node)
        {
            if (node == null)
            {
                return false;
            }
            if (constrainWalkability && node.Walkable != walkable)
            {
                return false;
            }
            if (constrainArea && RequiredArea >= 0 && node.Area != RequiredArea)
            {
                return false;
            }
            if (constrainTags && ((tags >> (int)node.Tag) & 1) == 0)
            {
                return false;
            }
            if (radius <= 0 || !(constrainAroundWalkability || constrainAroundArea || constrainAroundTags))
            {
                return true;
            }
            foreach (var around in node.graph.NodesWithin(node.position, radius))
            {
                if (constrainAroundWalkability && around.Walkable != walkable)
                {
                    return false;
                }
                if (constrainAroundArea && RequiredArea >= 0 && around.Area != RequiredArea)
                {
                    return false;
                }
                if (constrainAroundTags && ((tags >> (int)around.Tag) & 1) == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// The result of a nearest-node search: the node nearest the point, the nearest node that
    /// passes the constraint (null when none is found), and the point moved onto each of them.
    /// </summary>
    public struct NNInfo
    {
        public GraphNode node;
        public GraphNode constrainedNode;
        public Vector3 clampedPosition;
        public Vector3 constClampedPosition;
    }
}
