// Stand-in for the A* Pathfinding Project: path requests and their results.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    /// <summary>
    /// A path request. AstarPath computes it in its next Update; the result is the list of nodes
    /// (path) and of points (vectorPath), or error when no path was found or Error was called.
    /// </summary>
    public abstract class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public List<GraphNode> path = new List<GraphNode>();
        public bool error;
        public string errorLog = "";
        public OnPathDelegate callback;
        /// <summary>Picks the start and end nodes; walkable nodes by default.</summary>
        public NNConstraint nnConstraint = NNConstraint.Default;
        /// <summary>A bit mask of the node tags the path may enter.</summary>
        public int enabledTags = -1;

        internal Seeker seeker;
        internal bool done;

        public bool IsDone()
        {
            return done;
        }

        /// <summary>Ends the path with an error; a path not yet computed is then not searched.</summary>
        public void Error()
        {
            LogError("Path ended by a call to Error");
        }

        /// <summary>
        /// Clears the result so the object can be used for a new request. The lists are replaced,
        /// not emptied, so whoever took the old points keeps them.
        /// </summary>
        public virtual void Reset()
        {
            vectorPath = new List<Vector3>();
            path = new List<GraphNode>();
            error = false;
            errorLog = "";
            callback = null;
            seeker = null;
            done = false;
        }

        protected void LogError(string message)
        {
            error = true;
            errorLog += message;
        }

        internal abstract void Calculate(AstarPath host);

        protected GraphNode NearestNode(AstarPath host, Vector3 point)
        {
            return host.GetNearest(point, nnConstraint).constrainedNode;
        }

        protected static List<Vector3> Points(List<GraphNode> nodes)
        {
            var points = new List<Vector3>(nodes.Count);
            for (int i = 0; i < nodes.Count; i++)
            {
                points.Add(nodes[i].position);
            }
            return points;
        }
    }

    /// <summary>A path from one point to another.</summary>
    public class ABPath : Path
    {
        public Vector3 startPoint;
        public Vector3 endPoint;
        public GraphNode startNode;
        public GraphNode endNode;

        public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            return new ABPath { startPoint = start, endPoint = end, callback = callback };
        }

        internal override void Calculate(AstarPath host)
        {
            startNode = NearestNode(host, startPoint);
            endNode = NearestNode(host, endPoint);
            if (startNode == null || endNode == null)
            {
                LogError("Couldn't find a node close to the start or end point");
                return;
            }
            var found = startNode.graph.Search(startNode, new[] { endNode }, enabledTags, false)[0];
            if (found == null)
            {
                LogError("Searched the whole area but could not reach the end node");
                return;
            }
            path = found;
            vectorPath = Points(found);
        }
    }

    /// <summary>
    /// Paths from one point to several targets. vectorPaths and nodePaths hold one entry per
    /// target, null for a target that can't be reached; vectorPath and path hold the shortest.
    /// With pathsForAll off the search stops at the first target it reaches.
    /// </summary>
    public class MultiTargetPath : ABPath
    {
        public Vector3[] targetPoints;
        public bool pathsForAll = true;
        public List<Vector3>[] vectorPaths;
        public List<GraphNode>[] nodePaths;

        public static MultiTargetPath Construct(Vector3 start, Vector3[] targets, OnPathDelegate callback = null)
        {
            return new MultiTargetPath { startPoint = start, targetPoints = targets, callback = callback };
        }

        internal override void Calculate(AstarPath host)
        {
            vectorPaths = new List<Vector3>[targetPoints.Length];
            nodePaths = new List<GraphNode>[targetPoints.Length];
            startNode = NearestNode(host, startPoint);
            if (startNode == null)
            {
                LogError("Couldn't find a node close to the start point");
                return;
            }
            var targetNodes = new GraphNode[targetPoints.Length];
            for (int i = 0; i < targetPoints.Length; i++)
            {
                targetNodes[i] = NearestNode(host, targetPoints[i]);
            }
            nodePaths = startNode.graph.Search(startNode, targetNodes, enabledTags, pathsForAll);
            int shortest = -1;
            for (int i = 0; i < nodePaths.Length; i++)
            {
                if (nodePaths[i] == null)
                {
                    continue;
                }
                vectorPaths[i] = Points(nodePaths[i]);
                if (shortest < 0 || nodePaths[i].Count < nodePaths[shortest].Count)
                {
                    shortest = i;
                }
            }
            if (shortest < 0)
            {
                LogError("None of the targets could be reached");
                return;
            }
            path = nodePaths[shortest];
            vectorPath = new List<Vector3>(vectorPaths[shortest]);
            endPoint = targetPoints[shortest];
            endNode = targetNodes[shortest];
        }
    }
}
