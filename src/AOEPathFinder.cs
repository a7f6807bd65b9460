/*
 * Builds and rescans one grid graph for the active A* scene and offers lookup helpers on it. These
 * cover nearest-node queries, placement tests, snapping a position to the nearest allowed one, and
 * path smoothing. The first instance to run Start becomes the static Instance that AOEPath uses.
 * UpdateScan must run before GetNearNodes or GetAreaNodes, which read the created graph.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class AOEPathFinder : MonoBehaviour
{
    private static AOEPathFinder instance;
    /// <summary>
    /// One point per 20 units: a 50-unit leg gives floor(50 × 0.05) = 2 points.
    /// </summary>
    private static readonly float segmentRatio = 1.0f / 20.0f;     //スプライン区間を分割する個数の乗算値算出用（スプライン区間距離 * この定数で分割個数算出）

    private GridGraph gridGraph;

    public static AOEPathFinder Instance
    {
        get { return instance; }
    }

    public enum SceneType
    {
        Home,
        Battle,
    }

    public void UpdateScan(SceneType type)
    {
        AstarData data = AstarPath.active.astarData;

        // The graph is created only on the first call, so type matters only then; later calls just
        // rescan.
        if (gridGraph == null)
        {
            if (type == SceneType.Battle)
            {
                gridGraph = data.AddGraph(typeof(GridGraph)) as GridGraph;
                int width = BattleModel.BattleMapModel.MapMassWidth;
                int depth = BattleModel.BattleMapModel.MapMassHeight;
                // Battle grids are centered at half the map size, with one node per map mass at 10
                // units each.
                float nodeCenterX = DataModel.BattleCondition.MapWidth * 0.5f;
                float nodeCenterZ = DataModel.BattleCondition.MapHeight * 0.5f;

                gridGraph.width = width;
                gridGraph.depth = depth;

                gridGraph.center = new Vector3(nodeCenterX, 0, nodeCenterZ);

                gridGraph.nodeSize = 10f; // あんまりデータが大きくなっちゃうわけにも行かないし10にしてみる


                gridGraph.UpdateSizeFromWidthDepth();
                gridGraph.collision.heightCheck = false;
                gridGraph.collision.mask = LayerConst.PathCollisionMask;
            }
            else if (type == SceneType.Home)
            {
                gridGraph = data.AddGraph(typeof(GridGraph)) as GridGraph;
                // 60 nodes × 4 units gives 240 units per side; centered at (120,0,120), the grid
                // covers 0 to 240 on x and z.
                gridGraph.width = 60;
                gridGraph.depth = 60;
                gridGraph.center = new Vector3(120, 0, 120);
                gridGraph.nodeSize = 4;
                gridGraph.cutCorners = false;

                gridGraph.UpdateSizeFromWidthDepth();
                gridGraph.collision.heightCheck = false;
                gridGraph.collision.mask = LayerConst.BuildingAreaMask | LayerConst.PathCollisionMask;
            }
        }

        AstarPath.active.logPathResults = PathLog.None;

        // 再計算
        AstarPath.active.Scan();
    }

    /// <summary>
    /// 該当の範囲のグラフを再計算する
    /// </summary>
    /// <param name="colliderBounds"></param>
    public void UpdateGraphs(Bounds colliderBounds)
    {
        AstarPath.active.UpdateGraphs(colliderBounds);
    }

    public List<GraphNode> GetNearNodes(Vector3 pos)
    {
        // Queries a box one node wide around pos.
        return GetAreaNodes(new Bounds(pos, new Vector3(gridGraph.nodeSize, gridGraph.nodeSize, gridGraph.nodeSize)));
    }

    public List<GraphNode> GetAreaNodes(Bounds bounds)
    {
        return gridGraph.GetNodesInArea(bounds);
    }

    /// <summary>
    /// AstarPath専用NNInfo
    /// AOE専用ではない点に注意
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="constraint"></param>
    /// <param name="fullScan"></param>
    /// <returns></returns>
    public NNInfo GetNode(Vector3 pos, NNConstraint constraint = null, bool fullScan = false)
    {
        constraint = constraint ?? NNConstraint.None;
        // constrainDistance is written onto the given constraint object, so it stays set after the
        // call. A fullScan of false limits the search distance.
        constraint.constrainDistance = !fullScan;

        return AstarPath.active.GetNearest(pos, constraint);
    }

    public bool IsPutable(Vector3 pos, NNConstraint constraint)
    {
        // The node is found with GetNode's default lookup, then tested against constraint (Default
        // when null). No node means false.
        var info = GetNode(pos);

        GraphNode node = info.constrainedNode != null ? info.constrainedNode : info.node;
        if (node == null)
        {
            return false;
        }

        constraint = constraint ?? NNConstraint.Default;

        return constraint.Suitable(node);
    }

    /// <summary>
    /// 最も近い置ける場所を取得する
    /// パスリンの挙動は全く考慮していないので
    /// 近くても挙動次第では置けない可能性が有る場合あり
    /// </summary>
    /// <param name="nodePosition"></param>
    /// <param name="constraint"></param>
    /// <param name="fullScan"></param>
    /// <returns></returns>
    public Vector3 GetNearestPosition(Vector3 nodePosition, NNConstraint constraint = null, bool fullScan = false)
    {
        if (AstarPath.active != null)
        {
            // Coalesced before IsPutable so the test and the search use the same constraint.
            constraint = constraint ?? NNConstraint.Default;
            if (!IsPutable(nodePosition, constraint))
            {
                var info = GetNode(nodePosition, constraint, fullScan);
                // Uses constClampedPosition when a node met the constraint, else the unconstrained
                // clampedPosition.
                nodePosition = info.constrainedNode == null ? info.clampedPosition : info.constClampedPosition;
            }
        }

        return nodePosition;
    }

    /// <summary>
    /// パス補正の簡易版
    /// ２点間の距離から分割個数を算出
    /// 分割した点群を前後の点の中点へ寄せて平滑化する
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static List<Vector3> SmoothSimple(List<Vector3> path)
	{
		// 1点以下なら算出不可能なので早期リターン
		if( 2 > path.Count )
		{
			// Returns the same list instance, not a copy.
			return path;
        }

        // 最終的なパスの点群数を算出
        int segmentMax = 0;
        for (int i = 0, max = path.Count - 1; i < max; i++)
        {
            segmentMax += Mathf.FloorToInt(Vector3.Distance(path[i], path[i + 1]) * segmentRatio);
        }

        var result = new List<Vector3>(segmentMax + 1);

        int count = 0;
        float reAdd = 0;
        for (int i = 0, max = path.Count - 1; i < max; i++)
        {
            // 基準点２つの距離から分割数を算出
            float distseg = Vector3.Distance(path[i], path[i + 1]);
            // reAdd carries the leftover distance from the previous leg into this leg's point
            // count, and addratio pulls the points back by that share of this leg.
            var segmentCount = Mathf.FloorToInt((distseg + reAdd) * segmentRatio);

            float addratio = reAdd / distseg;
            var line = path[i + 1] - path[i];

            for (int j = 0; j < segmentCount; j++)
            {
                // A leg from (0,0,0) to (50,0,0) with no carry yields points at 0 and 25, then
                // reAdd becomes 10. A leg whose distance plus carry is under 20 adds no points.
                result.Add(line * (Mathf.Max(0, (float)j / (float)segmentCount - addratio)) + path[i]);
                count++;
            }

            reAdd = (distseg + reAdd) % 20;
        }

        // The final point is always kept.
        result.Add(path[path.Count - 1]);

        // Two relaxation passes keep both endpoints fixed. Each interior point moves halfway
        // toward the midpoint of its neighbours, using the previous point's value from before this
        // pass: x values 0, 30, 40 move the middle point to 25.
        for (int j = 0; j < 2; j++)
        {
            Vector3 start = result[0];
            for (int i = 1, max = result.Count - 1; i < max; i++)
            {
                Vector3 now = result[i];
                // 区間座標の計算
                result[i] = Vector3.Lerp(now, (start + result[i + 1]) * 0.5f, 0.5f);
                start = now;
            }
        }

        return result;
    }

    void Start()
    {
        // The first instance wins; later ones do not replace it.
        if (instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
    }
}
