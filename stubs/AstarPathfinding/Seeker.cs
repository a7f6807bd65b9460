// Stand-in for the A* Pathfinding Project: the component that asks for paths and finishes them with its modifiers.
using Pathfinding;
using UnityEngine;

/// <summary>
/// Requests paths for its game object, one at a time: a new request cancels one still waiting,
/// whose callback is then never called. A finished path gets the start and end rule, then the
/// modifier components on the same object, then the segment split of PathModifier, before its
/// callback.
/// </summary>
public class Seeker : MonoBehaviour
{
    public StartEndModifier startEndModifier = new StartEndModifier();
    public TagMask traversableTags = new TagMask(-1, -1);

    private Path path;

    public Path GetCurrentPath()
    {
        return path;
    }

    public bool IsDone()
    {
        return path == null || path.IsDone();
    }

    public ABPath GetNewPath(Vector3 start, Vector3 end)
    {
        return ABPath.Construct(start, end, null);
    }

    public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null, int graphMask = -1)
    {
        return StartPath(GetNewPath(start, end), callback, graphMask);
    }

    public Path StartPath(Path p, OnPathDelegate callback = null, int graphMask = -1)
    {
        if (path != null && !path.IsDone())
        {
            path.seeker = null;
            path.callback = null;
            path.Error();
        }
        path = p;
        p.callback = callback;
        p.enabledTags = traversableTags.tagsChange;
        p.seeker = this;
        AstarPath.StartPath(p);
        return p;
    }

    public MultiTargetPath StartMultiTargetPath(Vector3 start, Vector3[] endPoints, bool pathsForAll, OnPathDelegate callback = null, int graphMask = -1)
    {
        var p = MultiTargetPath.Construct(start, endPoints, null);
        p.pathsForAll = pathsForAll;
        StartPath(p, callback, graphMask);
        return p;
    }

    /// <summary>Lets go of the last finished path.</summary>
    public void ReleaseClaimedPath()
    {
        if (path != null && path.IsDone())
        {
            path = null;
        }
    }

    internal void OnPathComplete(Path p)
    {
        if (p != path)
        {
            return;
        }
        if (!p.error)
        {
            startEndModifier.Apply(p);
            var modifiers = GetComponents<MonoModifier>();
            for (int i = 0; i < modifiers.Length; i++)
            {
                modifiers[i].Apply(p);
            }
        }
        if (p.callback != null)
        {
            p.callback(p);
        }
    }
}

namespace Pathfinding
{
    /// <summary>Which node tags a seeker's paths may enter (tagsChange, a bit mask).</summary>
    public class TagMask
    {
        public int tagsChange;
        public int tagsSet;

        public TagMask(int change, int set)
        {
            tagsChange = change;
            tagsSet = set;
        }
    }
}
