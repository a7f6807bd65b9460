// Stand-in for the A* Pathfinding Project: a grid graph of square nodes on the ground plane, and its search.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>How a grid graph finds the obstacles that make a node unwalkable.</summary>
    public class GraphCollision
    {
        /// <summary>Layers whose colliders block the nodes under them.</summary>
        public int mask = -1;
        /// <summary>Size of the area checked around a node centre, in nodes.</summary>
        public float diameter = 1f;
        public bool collisionCheck = true;
        /// <summary>
        /// This stub never reads heightCheck, so every node keeps the height of center. In the
        /// library, a height check raycasts down to find the ground under each node.
        /// </summary>
        public bool heightCheck = true;
    }

    /// <summary>
    /// width x depth square nodes of nodeSize, centred on center. A node is unwalkable when a
    /// collider of a masked layer covers its checked area. Paths move to the 8 neighbours; with
    /// cutCorners off a diagonal step needs both side nodes walkable, with it on one is enough.
    /// </summary>
    public class GridGraph : NavGraph
    {
        public int width;
        public int depth;
        public float nodeSize = 1f;
        public Vector3 center;
        public bool cutCorners = true;
        public GraphCollision collision = new GraphCollision();
        public Vector2 unclampedSize;

        internal GraphNode[] nodes = new GraphNode[0];
        private int nodesWidth;
        private int nodesDepth;
        private Vector3 origin;

        private static readonly int[] offsetX = { 1, 0, -1, 0, 1, -1, -1, 1 };
        private static readonly int[] offsetZ = { 0, 1, 0, -1, 1, 1, -1, -1 };

        public void UpdateSizeFromWidthDepth()
        {
            unclampedSize = new Vector2(width * nodeSize, depth * nodeSize);
        }

        public override void Scan()
        {
            nodesWidth = width;
            nodesDepth = depth;
            origin = new Vector3(center.x - unclampedSize.x * 0.5f, center.y, center.z - unclampedSize.y * 0.5f);
            nodes = new GraphNode[width * depth];
            for (int z = 0; z < depth; z++)
            {
                for (int x = 0; x < width; x++)
                {
                    var position = origin + new Vector3((x + 0.5f) * nodeSize, 0, (z + 0.5f) * nodeSize);
                    nodes[z * width + x] = new GraphNode(this, z * width + x, position);
                }
            }
            var blockers = FindBlockers();
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i].Walkable = !IsBlocked(nodes[i].position, blockers);
            }
            FloodFill();
        }

        public List<GraphNode> GetNodesInArea(Bounds bounds)
        {
            var result = new List<GraphNode>();
            if (nodes.Length == 0)
            {
                return result;
            }
            Vector3 min = bounds.min;
            Vector3 max = bounds.max;
            int x0, z0, x1, z1;
            CellOf(min, out x0, out z0);
            CellOf(max, out x1, out z1);
            for (int z = z0; z <= z1; z++)
            {
                for (int x = x0; x <= x1; x++)
                {
                    var node = nodes[z * nodesWidth + x];
                    var p = node.position;
                    if (p.x >= min.x && p.x <= max.x && p.z >= min.z && p.z <= max.z)
                    {
                        result.Add(node);
                    }
                }
            }
            return result;
        }

        public override void UpdateArea(GraphUpdateObject update)
        {
            if (nodes.Length == 0)
            {
                return;
            }
            var inside = GetNodesInArea(update.bounds);
            var blockers = update.updatePhysics ? FindBlockers() : null;
            for (int i = 0; i < inside.Count; i++)
            {
                if (blockers != null)
                {
                    inside[i].Walkable = !IsBlocked(inside[i].position, blockers);
                }
                update.Apply(inside[i]);
            }
        }

        public override void FloodFill()
        {
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i].Area = 0;
            }
            uint area = 0;
            var open = new Queue<int>();
            for (int i = 0; i < nodes.Length; i++)
            {
                if (!nodes[i].Walkable || nodes[i].Area != 0)
                {
                    continue;
                }
                area++;
                nodes[i].Area = area;
                open.Enqueue(i);
                while (open.Count > 0)
                {
                    int current = open.Dequeue();
                    for (int dir = 0; dir < 8; dir++)
                    {
                        int next = Neighbour(current, dir);
                        if (next >= 0 && nodes[next].Area == 0)
                        {
                            nodes[next].Area = area;
                            open.Enqueue(next);
                        }
                    }
                }
            }
        }

        public override NNInfo GetNearest(Vector3 position, NNConstraint constraint, float maxDistance)
        {
            var info = new NNInfo();
            if (nodes.Length == 0)
            {
                return info;
            }
            int cx, cz;
            CellOf(position, out cx, out cz);
            info.node = nodes[cz * nodesWidth + cx];
            info.clampedPosition = ClampToNode(position, info.node);

            constraint = constraint ?? NNConstraint.None;
            float limit = constraint.constrainDistance ? maxDistance * maxDistance : float.PositiveInfinity;
            if ((info.clampedPosition - position).sqrMagnitude > limit)
            {
                return info;
            }
            if (constraint.Suitable(info.node))
            {
                info.constrainedNode = info.node;
                info.constClampedPosition = info.clampedPosition;
                return info;
            }

            // Rings of cells around the point, nearest first, until no later ring can hold a
            // nearer node than the best one found.
            int maxRing = Mathf.Max(nodesWidth, nodesDepth);
            if (constraint.constrainDistance)
            {
                maxRing = Mathf.Min(maxRing, Mathf.CeilToInt(maxDistance / nodeSize));
            }
            float best = float.PositiveInfinity;
            for (int ring = 1; ring <= maxRing; ring++)
            {
                float inner = (ring - 1) * nodeSize;
                if (inner * inner > best)
                {
                    break;
                }
                for (int z = cz - ring; z <= cz + ring; z++)
                {
                    if (z < 0 || z >= nodesDepth)
                    {
                        continue;
                    }
                    bool edge = z == cz - ring || z == cz + ring;
                    for (int x = cx - ring; x <= cx + ring; x += edge ? 1 : 2 * ring)
                    {
                        if (x < 0 || x >= nodesWidth)
                        {
                            continue;
                        }
                        var node = nodes[z * nodesWidth + x];
                        var clamped = ClampToNode(position, node);
                        float distance = (clamped - position).sqrMagnitude;
                        if (distance < best && distance <= limit && constraint.Suitable(node))
                        {
                            best = distance;
                            info.constrainedNode = node;
                            info.constClampedPosition = clamped;
                        }
                    }
                }
            }
            return info;
        }

        internal IEnumerable<GraphNode> NodesWithin(Vector3 position, float radius)
        {
            int x0, z0, x1, z1;
            CellOf(position - new Vector3(radius, 0, radius), out x0, out z0);
            CellOf(position + new Vector3(radius, 0, radius), out x1, out z1);
            float radiusSqr = radius * radius;
            for (int z = z0; z <= z1; z++)
            {
                for (int x = x0; x <= x1; x++)
                {
                    var node = nodes[z * nodesWidth + x];
                    float dx = node.position.x - position.x;
                    float dz = node.position.z - position.z;
                    if (dx * dx + dz * dz <= radiusSqr)
                    {
                        yield return node;
                    }
                }
            }
        }

        /// <summary>True when every node under the straight line from a to b can be entered.</summary>
        internal bool IsClearLine(Vector3 a, Vector3 b, int tagMask)
        {
            float length = Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));
            int steps = Mathf.Max(1, Mathf.CeilToInt(length / (nodeSize * 0.25f)));
            for (int i = 0; i <= steps; i++)
            {
                int x, z;
                CellOf(Vector3.Lerp(a, b, (float)i / steps), out x, out z);
                if (!CanEnter(nodes[z * nodesWidth + x], tagMask))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Searches from start over the nodes the tag mask lets in. With a single target it is an
        /// A* search; with several it spreads by cost until every target is reached, or until the
        /// first one when not all are wanted. Each target's node list is returned, null where it
        /// can't be reached.
        /// </summary>
        internal List<GraphNode>[] Search(GraphNode start, GraphNode[] targets, int tagMask, bool all)
        {
            var result = new List<GraphNode>[targets.Length];
            var cost = new float[nodes.Length];
            var parent = new int[nodes.Length];
            var closed = new bool[nodes.Length];
            for (int i = 0; i < cost.Length; i++)
            {
                cost[i] = float.PositiveInfinity;
                parent[i] = -1;
            }
            var pending = new Dictionary<int, List<int>>();
            for (int t = 0; t < targets.Length; t++)
            {
                if (targets[t] == null || targets[t].graph != this)
                {
                    continue;
                }
                List<int> list;
                if (!pending.TryGetValue(targets[t].index, out list))
                {
                    pending[targets[t].index] = list = new List<int>();
                }
                list.Add(t);
            }
            Vector3 goal = targets.Length == 1 && targets[0] != null ? targets[0].position : Vector3.zero;
            bool heuristic = targets.Length == 1;

            var open = new Heap();
            cost[start.index] = 0;
            open.Push(start.index, 0);
            while (open.Count > 0 && pending.Count > 0)
            {
                int current = open.Pop();
                if (closed[current])
                {
                    continue;
                }
                closed[current] = true;

                List<int> reached;
                if (pending.TryGetValue(current, out reached))
                {
                    pending.Remove(current);
                    var nodePath = Trace(parent, current);
                    for (int i = 0; i < reached.Count; i++)
                    {
                        result[reached[i]] = i == 0 ? nodePath : new List<GraphNode>(nodePath);
                    }
                    if (!all)
                    {
                        break;
                    }
                }

                for (int dir = 0; dir < 8; dir++)
                {
                    int next = Neighbour(current, dir);
                    if (next < 0 || closed[next] || !CanEnter(nodes[next], tagMask))
                    {
                        continue;
                    }
                    float step = dir < 4 ? nodeSize : nodeSize * 1.41421356f;
                    float nextCost = cost[current] + step;
                    if (nextCost < cost[next])
                    {
                        cost[next] = nextCost;
                        parent[next] = current;
                        float estimate = heuristic ? Vector3.Distance(nodes[next].position, goal) : 0f;
                        open.Push(next, nextCost + estimate);
                    }
                }
            }
            return result;
        }

        private List<GraphNode> Trace(int[] parent, int end)
        {
            var list = new List<GraphNode>();
            for (int i = end; i >= 0; i = parent[i])
            {
                list.Add(nodes[i]);
            }
            list.Reverse();
            return list;
        }

        private static bool CanEnter(GraphNode node, int tagMask)
        {
            return node.Walkable && ((tagMask >> (int)node.Tag) & 1) != 0;
        }

        /// <summary>The walkable neighbour of a node in one of 8 directions, or -1.</summary>
        private int Neighbour(int index, int dir)
        {
            int x = index % nodesWidth + offsetX[dir];
            int z = index / nodesWidth + offsetZ[dir];
            if (x < 0 || z < 0 || x >= nodesWidth || z >= nodesDepth || !nodes[z * nodesWidth + x].Walkable)
            {
                return -1;
            }
            if (dir >= 4)
            {
                bool sideX = nodes[(index / nodesWidth) * nodesWidth + x].Walkable;
                bool sideZ = nodes[z * nodesWidth + index % nodesWidth].Walkable;
                if (cutCorners ? !(sideX || sideZ) : !(sideX && sideZ))
                {
                    return -1;
                }
            }
            return z * nodesWidth + x;
        }

        private void CellOf(Vector3 position, out int x, out int z)
        {
            x = Mathf.Clamp(Mathf.FloorToInt((position.x - origin.x) / nodeSize), 0, nodesWidth - 1);
            z = Mathf.Clamp(Mathf.FloorToInt((position.z - origin.z) / nodeSize), 0, nodesDepth - 1);
        }

        private Vector3 ClampToNode(Vector3 position, GraphNode node)
        {
            float half = nodeSize * 0.5f;
            return new Vector3(
                Mathf.Clamp(position.x, node.position.x - half, node.position.x + half),
                node.position.y,
                Mathf.Clamp(position.z, node.position.z - half, node.position.z + half));
        }

        private List<Bounds> FindBlockers()
        {
            var blockers = new List<Bounds>();
            if (!collision.collisionCheck)
            {
                return blockers;
            }
            var colliders = Object.FindObjectsOfType(typeof(Collider));
            for (int i = 0; i < colliders.Length; i++)
            {
                var collider = colliders[i] as Collider;
                if (collider != null && collider.gameObject.activeInHierarchy && ((collision.mask >> collider.gameObject.layer) & 1) != 0)
                {
                    blockers.Add(collider.bounds);
                }
            }
            return blockers;
        }

        /// <summary>
        /// This stub blocks a node when its square of diameter times nodeSize overlaps the
        /// axis-aligned bounds of an active collider on a masked layer, compared on the ground
        /// plane only. The library instead asks the physics engine, with a check shaped by the
        /// collision settings at each node.
        /// </summary>
        private bool IsBlocked(Vector3 position, List<Bounds> blockers)
        {
            float radius = collision.diameter * nodeSize * 0.5f;
            for (int i = 0; i < blockers.Count; i++)
            {
                Vector3 min = blockers[i].min;
                Vector3 max = blockers[i].max;
                if (position.x + radius > min.x && position.x - radius < max.x && position.z + radius > min.z && position.z - radius < max.z)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A binary min-heap of node indices by priority.</summary>
        private class Heap
        {
            private readonly List<KeyValuePair<float, int>> items = new List<KeyValuePair<float, int>>();

            public int Count
            {
                get { return items.Count; }
            }

            public void Push(int index, float priority)
            {
                items.Add(new KeyValuePair<float, int>(priority, index));
                int i = items.Count - 1;
                while (i > 0)
                {
                    int up = (i - 1) / 2;
                    if (items[up].Key <= items[i].Key)
                    {
                        break;
                    }
                    var swap = items[up];
                    items[up] = items[i];
                    items[i] = swap;
                    i = up;
                }
            }

            public int Pop()
            {
                int top = items[0].Value;
                items[0] = items[items.Count - 1];
                items.RemoveAt(items.Count - 1);
                int i = 0;
                while (true)
                {
                    int left = i * 2 + 1;
                    int right = left + 1;
                    int least = i;
                    if (left < items.Count && items[left].Key < items[least].Key)
                    {
                        least = left;
                    }
                    if (right < items.Count && items[right].Key < items[least].Key)
                    {
                        least = right;
                    }
                    if (least == i)
                    {
                        break;
                    }
                    var swap = items[least];
                    items[least] = items[i];
                    items[i] = swap;
                    i = least;
                }
                return top;
            }
        }
    }
}
