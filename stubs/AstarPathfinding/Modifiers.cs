// Stand-in for the A* Pathfinding Project: the modifiers that finish a path's points.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>A step that changes a finished path's points.</summary>
    public abstract class PathModifier
    {
        /// <summary>
        /// The segment length of the steering hero's AI mode (world units), one setting for every
        /// seeker; the game reads it back as the distance within which a path counts as complete.
        /// </summary>
        public static int maxSegmentLength;

        public abstract void Apply(Path p);
    }

    /// <summary>
    /// Sets the first and last points of a path: Original puts back the point that was asked
    /// for, SnapToNode keeps the centre of the start or end node.
    /// </summary>
    public class StartEndModifier : PathModifier
    {
        public enum Exactness
        {
            SnapToNode,
            Original,
        }

        public Exactness exactStartPoint = Exactness.Original;
        public Exactness exactEndPoint = Exactness.Original;

        public override void Apply(Path p)
        {
            var multi = p as MultiTargetPath;
            if (multi != null)
            {
                for (int i = 0; i < multi.vectorPaths.Length; i++)
                {
                    Adjust(multi.vectorPaths[i], multi.startPoint, multi.targetPoints[i]);
                }
            }
            var ab = p as ABPath;
            if (ab != null)
            {
                Adjust(ab.vectorPath, ab.startPoint, ab.endPoint);
            }
        }

        private void Adjust(List<Vector3> points, Vector3 start, Vector3 end)
        {
            if (points == null || points.Count == 0)
            {
                return;
            }
            if (exactStartPoint == Exactness.Original)
            {
                points[0] = start;
            }
            if (exactEndPoint == Exactness.Original)
            {
                if (points.Count == 1)
                {
                    points.Add(end);
                }
                else
                {
                    points[points.Count - 1] = end;
                }
            }
        }
    }

    /// <summary>A modifier that sits on the seeker's game object.</summary>
    public abstract class MonoModifier : MonoBehaviour
    {
        public abstract void Apply(Path p);
    }

    /// <summary>
    /// Straightens a path: keeps only the points where it must turn, dropping each point that
    /// the one before can reach in a straight line over nodes the path may enter.
    /// </summary>
    public class FunnelModifier : MonoModifier
    {
        public override void Apply(Path p)
        {
            var points = p.vectorPath;
            if (points.Count < 3 || p.path.Count == 0)
            {
                return;
            }
            var graph = p.path[0].graph;
            var result = new List<Vector3> { points[0] };
            int anchor = 0;
            for (int i = 2; i < points.Count; i++)
            {
                if (!graph.IsClearLine(points[anchor], points[i], p.enabledTags))
                {
                    anchor = i - 1;
                    result.Add(points[anchor]);
                }
            }
            result.Add(points[points.Count - 1]);
            points.Clear();
            points.AddRange(result);
        }
    }
}
