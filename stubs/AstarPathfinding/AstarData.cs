// Stand-in for the A* Pathfinding Project: the list of graphs a scene's pathfinder holds, and their base class.
using System;
using UnityEngine;

namespace Pathfinding
{
    public class AstarData
    {
        public NavGraph[] graphs = new NavGraph[0];

        public NavGraph AddGraph(Type type)
        {
            var graph = (NavGraph)Activator.CreateInstance(type);
            var list = new NavGraph[graphs.Length + 1];
            graphs.CopyTo(list, 0);
            list[graphs.Length] = graph;
            graphs = list;
            return graph;
        }
    }

    public abstract class NavGraph
    {
        public abstract void Scan();

        public abstract void UpdateArea(GraphUpdateObject update);

        /// <summary>Numbers the connected parts of the walkable nodes (areas), from 1.</summary>
        public abstract void FloodFill();

        public abstract NNInfo GetNearest(Vector3 position, NNConstraint constraint, float maxDistance);
    }

    public enum PathLog
    {
        None,
        Normal,
    }
}
