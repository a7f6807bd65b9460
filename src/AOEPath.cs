/*
 * Wraps an A* Seeker to request paths asynchronously and then steer along the returned waypoint
 * list. A request sets isNowScanning, stores its start and end, and hands the search to the
 * seeker. The matching completion callback stores the path, picks the current waypoint and fires
 * the caller's callback once. Callers then poll GetCurrentTargetPosition to advance through
 * waypoints and IsDeadEnd to detect arrival. The static EnableArea is shared by every instance: a
 * multi-target search records a reachable area, which later constraint-area searches and AOESeeker
 * searches are given.
 */
using Pathfinding;
using UnityEngine;
using System;
using System.Collections.Generic;

public class AOEPath : MonoBehaviour
{
    // 自分で線を引く方向指定をする際の閾値に使用する
    // 事前計算する
    private static readonly float DECIDE_WAYPOINT_THRESHOLD = Mathf.Cos(80 * Mathf.Deg2Rad);

    /// <summary>
    /// Null until a single-target search succeeds, and again after Clear or a multi-target
    /// completion. A failed search leaves the previous path in place.
    /// </summary>
    private Path astarPath = null;

    private Vector3 targetDeadEnd;

    /// <summary>
    /// Index into astarPath.vectorPath of the waypoint currently steered toward.
    /// </summary>
    private int currentWaypoint;

    /// <summary>
    /// While true, the first two StartPath overloads and StartConstraintAreaPath return without
    /// doing anything. Each completion callback and Clear reset it.
    /// </summary>
    private bool isNowScanning = false;

    private Vector3 prevStart;
    private Vector3 prevEnd;
    /// <summary>
    /// Copy of the requested targets, indexed in step with the multi-target results.
    /// </summary>
    private Vector3[] prevEnds = null;
    private Action<bool, Vector3> callback;
    private Action<Vector3[]> multiCallback;

    public Seeker Seeker
    {
        get
        {
            if (seeker == null)
            {
                // Fetched lazily from the same GameObject on first use, unless a value was
                // assigned through the setter.
                seeker = GetComponent<Seeker>();
            }
            return seeker;
        }
        set { seeker = value; }
    }

    public Vector3 TargetDeadEnd
    {
        get { return targetDeadEnd; }
    }

    public Vector3 StartPos
    {
        get { return prevStart; }
    }

    public Vector3 EndPos
    {
        get { return prevEnd; }
    }

    // 歩行可能エリア
    public static uint EnableArea
    {
        // Zero means no area is known. A multi-target StartPath resets it to 0, and its completion
        // sets it from the first reachable target.
        get;
        private set;
    }

    public int CurrentWaypoint
    {
        get { return currentWaypoint; }
    }

    public bool IsCreatedPath
    {
        get { return astarPath != null && astarPath.vectorPath.Count > 0; }
    }

    public int PathCount
    {
        get { return astarPath != null ? astarPath.vectorPath.Count : 0; }
    }

    public bool IsNowScanning
    {
        get { return isNowScanning; }
    }

    private Seeker seeker;
    
    /// <summary>
    /// ひとつ前に指定した位置から検索して発見できたパスの大きさ2乗
    /// </summary>
    public float CreateStartEndDistaneSqr
    {
        get
        {
            // Only a two-point path is measured: (0,0,0) to (3,0,4) gives 25. Any other waypoint
            // count returns 0.
            if (astarPath != null && astarPath.vectorPath.Count == 2)
            {
                return Vector3.SqrMagnitude(astarPath.vectorPath[1] - astarPath.vectorPath[0]);
            }

            return 0.0f;
        }
    }

    private void CompleteMultiPathCallback(Path p)
    {
        var mp = p as MultiTargetPath;
        
        var results = mp.vectorPaths;
        List<Vector3> list = new List<Vector3>();
        for (int i = 0, max = results.Length; i < max; i++)
        {
            var result = results[i];
            // Target i counts as unreachable when its path is null or ends more than 1 unit from
            // the requested point (squared distance above 1). Unreachable targets are collected
            // for the callback; reachable ones only feed EnableArea.
            if (result == null || Vector3.SqrMagnitude(prevEnds[i] - result[result.Count - 1]) > 1f)
            {
                list.Add(prevEnds[i]);
                continue;
            }

            // 歩行可能エリア設定
            // 取りあえず最初の要素の Area を使っておく
            if (EnableArea == 0)
            {
                // The area of the first node on the first reachable path becomes EnableArea. Later
                // reachable targets are skipped because the value is no longer 0.
                EnableArea = mp.nodePaths[i][0].Area;
            }
        }

        currentWaypoint = CalcCurrentWaypoint(transform.position);
        isNowScanning = false;

        if (multiCallback != null)
        {
            // The callback receives null when every target was reachable, otherwise the array of
            // unreachable targets. It is then cleared so it fires only once.
            multiCallback(list.Count == 0 ? null : list.ToArray());
            multiCallback = null;
        }

        list.Clear();
        list = null;
        // No path is kept after a multi-target search, so IsCreatedPath becomes false.
        astarPath = null;
    }

    private void CompletePathCallback(Path p)
    {
        // On error, the previous path and targetDeadEnd stay in place.
        if (!p.error)
        {
            this.astarPath = p;

            targetDeadEnd = astarPath.vectorPath[astarPath.vectorPath.Count - 1];
        }

        // Starting from the first segment that lies ahead keeps a unit from steering back to
        // waypoints it has already passed.
        currentWaypoint = CalcCurrentWaypoint(transform.position);
        isNowScanning = false;

        if (callback != null)
        {
            // The first argument is true on failure; prevEnd is the end passed to StartPath.
            callback(p.error, prevEnd);
            callback = null;
        }
    }

    private void CompleteConstructPathCallback(Path p)
    {
        if (!p.error)
        {
            this.astarPath = p;
            targetDeadEnd = astarPath.vectorPath[astarPath.vectorPath.Count - 1];
        }

        // Unlike CompletePathCallback, steering always restarts from the first waypoint.
        currentWaypoint = 0;
        isNowScanning = false;

        if (callback != null)
        {
            callback(p.error, prevEnd);
            callback = null;
        }
    }

    public void StartPath(Vector3 start, Vector3 end, Seeker seeker = null, Action<bool, Vector3> callback = null, float radius = 0)
    {
        // Returns silently, with no callback, when there is no graph or a search is already
        // running.
        if (AstarPath.active.graphs == null || AstarPath.active.graphs.Length == 0 || isNowScanning)
        {
            return;
        }

        isNowScanning = true;

        prevStart = start;
        prevEnd = end;

        this.callback = callback;

        // A seeker argument overrides this component's Seeker for this request only.
        StartPathFromSeeker((seeker ?? Seeker), start, end, new OnPathDelegate(this.CompletePathCallback), radius);
    }

    public void StartPath(Vector3 start, Vector3[] end, Seeker seeker = null, Action<Vector3[]> callback = null)
    {
        if (AstarPath.active.graphs == null || AstarPath.active.graphs.Length == 0 || isNowScanning)
        {
            return;
        }

        isNowScanning = true;

        // Copied so later changes to the caller's array cannot shift the per-target comparison in
        // CompleteMultiPathCallback.
        prevEnds = new Vector3[end.Length];
        end.CopyTo(prevEnds, 0);
        this.multiCallback = callback;

        // Cleared so the completion takes the area from this search's own results.
        EnableArea = 0;

        if (seeker == null)
        {
            Seeker.StartMultiTargetPath(start, end, true, this.CompleteMultiPathCallback);
        }
        else
        {
            seeker.StartMultiTargetPath(start, end, true, this.CompleteMultiPathCallback);
        }
    }

    public void StartPath(Vector3 start, Vector3 end, Action<bool, List<Vector3>> callback, Seeker seeker = null, float radius = 0)
    {
        // This overload does not check isNowScanning and leaves prevStart unchanged.
        if (AstarPath.active.graphs == null || AstarPath.active.graphs.Length == 0)
        {
            return;
        }
        isNowScanning = true;

        // The stored callback is dropped so CompletePathCallback does not fire it. The caller's
        // callback runs after the path is stored and receives the raw vectorPath.
        this.callback = null;

        prevEnd = end;
        StartPathFromSeeker((seeker ?? Seeker), start, end, p =>
            {
                this.CompletePathCallback(p);
                callback(p.error, p.vectorPath);
            }, radius);
    }

    public void StartConstraintAreaPath(Vector3 start, Vector3 end, Seeker seeker = null, Action<bool, Vector3> callback = null)
    {
        if (AstarPath.active.graphs == null || AstarPath.active.graphs.Length == 0 || isNowScanning)
        {
            return;
        }

        isNowScanning = true;

        prevStart = start;
        prevEnd = end;

        this.callback = callback;

        var s = (seeker ?? Seeker);
        var path = s.GetNewPath(start, end);
        // The area constraint applies only once EnableArea is known from an earlier multi-target
        // search; otherwise the path keeps the seeker's default constraint.
        if (path != null && path.nnConstraint != null && EnableArea > 0)
        {
            // 歩行到達可能エリアの指定
            path.nnConstraint.constrainArea = true;
            path.nnConstraint.area = (int)EnableArea;
            path.nnConstraint.constrainWalkability = true;
        }

        s.StartPath(path, this.CompleteConstructPathCallback);
    }

    public Vector3 GetCurrentTargetPosition(Vector3 position, float length = 10)
    {
        if (astarPath == null)
        {
            return position;
        }

        // Clamps the index in case a newer, shorter path replaced the one it pointed into. An
        // empty path makes it -1, and the position itself is returned.
        currentWaypoint = Mathf.Min(currentWaypoint, astarPath.vectorPath.Count - 1);
        if (currentWaypoint < 0)
        {
            return position;
        }
        Vector3 targetWaypoint = astarPath.vectorPath[currentWaypoint];

        if (currentWaypoint < astarPath.vectorPath.Count - 1)
        {
            // Squared distances are compared, so the default 10 becomes 100. It advances at most
            // one waypoint per call and never past the last one.
            length *= length;
            if (Vector3.SqrMagnitude(targetWaypoint - position) < length)
            {
                ++currentWaypoint;
                targetWaypoint = astarPath.vectorPath[currentWaypoint];
            }
        }

        return targetWaypoint;
    }

    /// <summary>
    /// targetPosまでの距離と AOEPath の制約を反映した歩行が可能か確認を行います
    /// AOEPath クラス内で広域 Seach が行われますので検索処理が複数回必要となるようなループ中では実行しないでください
    /// </summary>
    /// <param name="targetPos"></param>
    /// <returns></returns>
    public bool IsMovableOnPath(Vector3 targetPos)
    {

        if (AOEPathFinder.Instance == null || astarPath == null)
        {
            return false;
        }

        // 引数に入れた targetPos から直接移動できるか確認を行う

        NNInfo nn = AOEPathFinder.Instance.GetNode(targetPos);
        // Prefers the node that met the lookup constraint, then tests it against the current
        // path's own constraint.
        GraphNode node = nn.constrainedNode != null ? nn.constrainedNode : nn.node;

        return astarPath.nnConstraint.Suitable(node);
    }

    /// <summary>
    /// 最終ウェイポイントに到達していて、その点から length 以内にいるか判定します
    /// </summary>
    /// <param name="position"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    public bool IsDeadEnd(Vector3 position, float length = 10f)
    {
        if (astarPath == null)
        {
            return false; // まだ更新されてないということだから今回はfalse
        }
        List<Vector3> pathes = astarPath.vectorPath;
        if (currentWaypoint == pathes.Count - 1)
        {
            // Here length is a plain distance that gets squared. IsDeadEndSqrDistance takes it
            // already squared, so its default of 100 matches 10 here.
            length *= length;
            return Vector3.SqrMagnitude(pathes[currentWaypoint] - position) <= length;
        }

        return false;
    }

    /// <summary>
    /// 最終ウェイポイントに到達していて、その点からの距離の2乗が length 以内か判定します
    /// </summary>
    /// <param name="position"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    public bool IsDeadEndSqrDistance(Vector3 position, float length = 100f)
    {
        if (astarPath == null)
        {
            return false; // まだ更新されてないということだから今回はfalse
        }

        if (currentWaypoint == astarPath.vectorPath.Count - 1 && Vector3.SqrMagnitude(astarPath.vectorPath[currentWaypoint] - position) <= length)
        {
            return true;
        }

        return false;
    }

    public void Clear()
    {
        if (astarPath == null)
        {
            currentWaypoint = 0;
            return;
        }
        currentWaypoint = 0;

        // The seeker's claim is released only when the path had points; the path is then reset and
        // dropped.
        if (astarPath.vectorPath != null && astarPath.vectorPath.Count > 0)
        {
            seeker.ReleaseClaimedPath();
        }

        astarPath.Reset();
        astarPath = null;

        prevStart = Vector3.zero;
        prevEnd = Vector3.zero;

        // Clearing the scanning flag lets a new StartPath be accepted immediately.
        isNowScanning = false;
    }

    static Path StartPathFromSeeker(Seeker target, Vector3 start, Vector3 end, OnPathDelegate callback, float radius = 0)
    {
        // An AOESeeker also receives the radius and the current EnableArea. A plain Seeker gets
        // only start and end, so radius has no effect there.
        AOESeeker aoeseek = target as AOESeeker;
        if (aoeseek == null)
        {
            return target.StartPath(start, end, callback);
        }
        else
        {
            return aoeseek.StartAOEPath(start, end, radius, callback, -1, (int)EnableArea);
        }
    }

    /// <summary>
    /// 現在位置から進行方向にあるウェイポイントを求めます
    /// </summary>
    /// <returns></returns>
    private int CalcCurrentWaypoint(Vector3 position)
    {
        if (astarPath == null)
        {
            return 0;
        }

        List<Vector3> pathes = astarPath.vectorPath;
        // For segment (0,0,0)→(10,0,0), a position at (-5,0,0) has flat vector (5,0) to the start:
        // the dot product is 1 > 0.174, so 0 is returned. From (5,0,0) the vector is (-5,0), the
        // dot product is -1, and the next segment is tried. Height is ignored, a zero-length
        // segment never matches, and 0 is returned when nothing matches.
        for (int i = 0, max = pathes.Count - 1; i < max; i++)
        {
            // 始点が同じで終点が近い点群で方向ベクトル計算
            var moveDir = pathes[i + 1] - pathes[i];
            var toPos = pathes[i] - position;
            Vector3 dirA = new Vector2(moveDir.x, moveDir.z).normalized;
            Vector3 dirB = new Vector2(toPos.x, toPos.z).normalized;

            // 1に近ければほぼ同じ方向とみなされると判定して
            if (Vector2.Dot(dirA, dirB) > DECIDE_WAYPOINT_THRESHOLD)
            {
                // 何に近くても、その寄っていた所を次の移動点として設定
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// EnableAreaメンバをリセットする
    /// </summary>
    public static void ResetEnableArea()
    {
        EnableArea = 0;
    }
}
