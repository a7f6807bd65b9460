// Stand-in for the A* Pathfinding Project: the scene component that holds the graphs and runs path requests.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

/// <summary>
/// The pathfinding host of a scene. Path requests are queued and computed in the next Update,
/// which then hands each path to its seeker or callback; graph updates are applied then too, or
/// at once by FlushGraphUpdates.
/// </summary>
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public AstarData astarData = new AstarData();

    public PathLog logPathResults = PathLog.Normal;

    /// <summary>How far (world units) a nearest-node search looks when the constraint limits distance.</summary>
    public float maxNearestNodeDistance = 100f;

    private readonly List<Path> pathQueue = new List<Path>();
    private readonly List<GraphUpdateObject> graphUpdates = new List<GraphUpdateObject>();

    public NavGraph[] graphs
    {
        get { return astarData.graphs; }
    }

    void Awake()
    {
        active = this;
    }

    void OnDestroy()
    {
        if (active == this)
        {
            active = null;
        }
    }

    void Update()
    {
        FlushGraphUpdates();

        var paths = pathQueue.ToArray();
        pathQueue.Clear();
        for (int i = 0; i < paths.Length; i++)
        {
            CalculateAndReturn(paths[i]);
        }
    }

    public void Scan()
    {
        graphUpdates.Clear();
        var all = graphs;
        for (int i = 0; i < all.Length; i++)
        {
            all[i].Scan();
        }
    }

    public void UpdateGraphs(Bounds bounds)
    {
        UpdateGraphs(new GraphUpdateObject(bounds));
    }

    public void UpdateGraphs(GraphUpdateObject update)
    {
        graphUpdates.Add(update);
    }

    public void FlushGraphUpdates()
    {
        if (graphUpdates.Count == 0)
        {
            return;
        }
        var updates = graphUpdates.ToArray();
        graphUpdates.Clear();
        var all = graphs;
        for (int g = 0; g < all.Length; g++)
        {
            bool floodFill = false;
            for (int i = 0; i < updates.Length; i++)
            {
                all[g].UpdateArea(updates[i]);
                floodFill |= updates[i].requiresFloodFill;
            }
            if (floodFill)
            {
                all[g].FloodFill();
            }
        }
    }

    /// <summary>
    /// Runs work that must not overlap a path search. Searches run only inside Update, so it is
    /// always safe here and the callback runs at once.
    /// </summary>
    public static void RegisterSafeUpdate(System.Action callback, bool threadSafe)
    {
        if (callback != null)
        {
            callback();
        }
    }

    public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
    {
        var best = new NNInfo();
        float nodeDistance = float.PositiveInfinity;
        float constrainedDistance = float.PositiveInfinity;
        var all = graphs;
        for (int i = 0; i < all.Length; i++)
        {
            var info = all[i].GetNearest(position, constraint, maxNearestNodeDistance);
            if (info.node != null && (info.clampedPosition - position).sqrMagnitude < nodeDistance)
            {
                nodeDistance = (info.clampedPosition - position).sqrMagnitude;
                best.node = info.node;
                best.clampedPosition = info.clampedPosition;
            }
            if (info.constrainedNode != null && (info.constClampedPosition - position).sqrMagnitude < constrainedDistance)
            {
                constrainedDistance = (info.constClampedPosition - position).sqrMagnitude;
                best.constrainedNode = info.constrainedNode;
                best.constClampedPosition = info.constClampedPosition;
            }
        }
        return best;
    }

    /// <summary>Queues a path; it is computed and returned in the next Update.</summary>
    public static void StartPath(Path path)
    {
        active.pathQueue.Add(path);
    }

    private void CalculateAndReturn(Path path)
    {
        if (!path.error)
        {
            path.Calculate(this);
        }
        path.done = true;
        if (path.seeker != null)
        {
            path.seeker.OnPathComplete(path);
        }
        else if (path.callback != null)
        {
            path.callback(path);
        }
    }
}
