/*
 * Tracks fog of war for the two armies and picks unexplored places for units to scout. Initialize
 * must run before the first Update, because it creates EyeSightInfos, which Update reads every
 * frame. Each frame, Update opens cells on each group's Visible grid around its sortying heroes
 * and weapons and around all its buildings. GetHeaviestWeightPosition ranks blocks of the grid by
 * how many hidden cells surround them. It leaves out blocks that other units of the group already
 * target, blocks toward visible enemy buildings, and cells that SearchInvalidBlocks found
 * unreachable by pathfinding. It then returns the world centre of a randomly chosen winner.
 */
using Battle;
using DataModel;
using BattleModel;
using UnityEngine;

using Sisters;

using System.Collections.Generic;
using System;

/// <summary>
/// 戦場中の索敵に関する処理を管理する
/// </summary>
public class BattleEyeSightModel : MonoBehaviour {

    /// <summary>
    /// アタッカーの後退における判定で使用するdot演算のスレッショルド値の事前演算
    /// </summary>
    readonly static float escapeDot = Mathf.Cos(Mathf.PI / 4);
    /// <summary>
    /// ヒーローの視認半径内の判定に使う半径の２乗値
    /// </summary>
    readonly static float heroEyesightOpenRadiusSqr = Model.Instance.D.Constant.BATTLE_HERO_EYESIGHT_OPEN_RADIUS * Model.Instance.D.Constant.BATTLE_HERO_EYESIGHT_OPEN_RADIUS;

    /// <summary>
    /// 毎フレーム視界情報を更新
    /// </summary>
    void Update () {
        // While the battle is paused, no cells open for either side.
        if (BattleCtrl.Instance != null && BattleCtrl.Instance.IsPause) {
            return;
        }
        EyeSightInfo eyesightInfo;
        // Both groups use the same hero radius; a group missing from EyeSightInfos is simply not
        // updated.
        if (EyeSightInfos.TryGetValue(BattleCondition.MyArmy.GroupID, out eyesightInfo)) {
            UpdateEyesight(BattleCondition.MyArmy.GroupID, eyesightInfo, heroEyesightOpenRadiusSqr);
        }
        if (EyeSightInfos.TryGetValue(BattleCondition.EnemyArmy.GroupID, out eyesightInfo)) {
            UpdateEyesight(BattleCondition.EnemyArmy.GroupID, eyesightInfo, heroEyesightOpenRadiusSqr);
        }
    }

    /// <summary>
    /// 視界情報 [GroupID,EyeSightInfo]
    /// </summary>
    public static Dictionary<int, EyeSightInfo> EyeSightInfos { get; private set; }

    /// <summary>
    /// 索敵blockサイズ定義
    /// </summary>
    public enum BlockSize {
        ExtraSmall = 1,
        Small = 2,
        Medium = 4,
        Large = 8,
    };

    /// <summary>
    /// 各グループごとの視界情報の定義
    /// </summary>
    public class EyeSightInfo {

        public EyeSightInfo(int groupId) {
            GroupId = groupId;
        }

        /// <summary>
        /// Raised with (row, col) for each cell that UpdateCell newly opens, and for every cell in
        /// OpenAllCell.
        /// </summary>
        public event Action<int, int> UpdateCallback;

        /// <summary>
        /// 視界更新
        /// </summary>
        public void SetArroundCell(int range, int row, int col) {
            // Walks a diamond of Manhattan radius range: each row r gets columns within range
            // minus its distance from row. With range 1 at (5,5), the cells are (6,5), (5,6),
            // (5,5), (5,4) and (4,5). A range of 0 opens only the centre cell, and a negative
            // range opens nothing.
            for (int max = row + range, r = max; r >= row - range; r--) {
                int diff = Mathf.Abs(r - row);
                for (int max2 = col + range - diff, c = max2; c >= col - range + diff; c--) {
                    UpdateCell(r, c);
                }
            }
        }
        /// <summary>
        /// 視界更新の条件分け
        /// </summary>
        void UpdateCell(int row, int col) {
            // Coordinates past the grid are pulled onto the edge cell rather than skipped, so a
            // diamond that overhangs the map revisits border cells, which are already open after
            // the first hit.
            row = Mathf.Clamp(row, 0, BattleMapModel.EyesightMassWidth - 1);
            col = Mathf.Clamp(col, 0, BattleMapModel.EyesightMassHeight - 1);
            // Only a hidden-to-open transition raises the callback or the progress event, so cells
            // that are opened again cost only this check.
            if (!Visible[row, col]) {
                Visible[row, col] = true;
                if (UpdateCallback != null) {
                    UpdateCallback(row, col);
                }
                // Each newly opened cell of the player's group during battle rescans the whole
                // grid through GetEyesightOpenRatio. It reports the explored fraction scaled by
                // Permillion.MILLION, so a ratio of 0.25 is sent as 0.25 × MILLION.
                if (BattleCtrl.Instance != null && IsPlayerGroup && BattleCtrl.Instance.IsBattle) {
                    float openRatio = BattleEyeSightModel.Instance.GetEyesightOpenRatio(GroupId);
                    int progress = (int)(openRatio * Permillion.MILLION);
                    BattleModel.BattleWinLoseConditionModel.SendEvent(CampaignTargetType.player_fog, CampaignActionType.open, progress);
                }
            }
        }

        /// <summary>
        /// Opens the whole grid and raises the callback for every cell, including cells already
        /// open. It sends no progress event.
        /// </summary>
        public void OpenAllCell() {
            int w = BattleMapModel.EyesightMassWidth;
            int h = BattleMapModel.EyesightMassHeight;
            for (int i = 0; i < w; i++) {
                for (int j = 0; j < h; j++) {
                    Visible[i, j] = true;
                    if (UpdateCallback != null) {
                        UpdateCallback(i, j);
                    }
                }
            }
        }

        public int GroupId {
            get;
            private set;
        }

        /// <summary>
        /// 味方GroupIDかどうか判定
        /// </summary>
        public bool IsPlayerGroup {
            get { return GroupId == BattleCondition.MyArmy.GroupID; }
        }

        /// <summary>
        /// Indexed [row along x, column along z]; sized from BattleMapModel when the info is
        /// constructed.
        /// </summary>
        public bool[,] Visible = new bool[BattleMapModel.EyesightMassWidth, BattleMapModel.EyesightMassHeight];
    };

    /// <summary>
    /// Singleton
    /// </summary>
    public static BattleEyeSightModel Instance {
        get;
        private set;
    }

    /// <summary>
    /// 各ユニットの視界情報を更新
    /// </summary>
    void UpdateEyesight(int groupId, EyeSightInfo eyesightInfo, float checkRadiusSqr) {
        // Fetches the group's contributing models from GetBasicModels; each one opens a diamond of
        // its rounded FieldView around the cell holding its CenterPosition.
        List<BattleBasicModel> targets = GetBasicModels(groupId);
        for (int m = 0, size = targets.Count; m < size; m++) {
            BattleBasicModel Model = targets[m];
            // Math.Round uses banker's rounding, so a FieldView of 2.5 gives 2 and 3.5 gives 4.
            int fieldView = (int)Math.Round(Model.FieldView);
            Vector3 basePosition = Model.CenterPosition;
            int row = WorldPosToEyesightPos(basePosition.x, true);
            int col = WorldPosToEyesightPos(basePosition.z, false);
            eyesightInfo.SetArroundCell(fieldView, row, col);

            // Only heroes get the extra radius test, which rounds their square-cornered diamond
            // toward a circle.
            if (!(Model is BattleHeroModel)) {
                continue;
            }
            UpdateEyesightRadiusRange(row, col, basePosition, fieldView, eyesightInfo, checkRadiusSqr);
        }
    }

    /// <summary>
    /// ヒーローの場合は円形に視界を広げる為にBlockチェックの増分を行う
    /// </summary>
    void UpdateEyesightRadiusRange(int x, int z, Vector3 basePosition, int fieldView, EyeSightInfo eyesightInfo, float checkRadiusSqr) {
        // Bounds the eight neighbours of the hero's cell; at a map edge the window shrinks instead
        // of going out of range.
        int startX = Mathf.Clamp(x - 1, 0, BattleMapModel.EyesightMassWidth - 1);
        int endX = Mathf.Clamp(x + 1, 0, BattleMapModel.EyesightMassWidth - 1);
        int startZ = Mathf.Clamp(z - 1, 0, BattleMapModel.EyesightMassHeight - 1);
        int endZ = Mathf.Clamp(z + 1, 0, BattleMapModel.EyesightMassHeight - 1);
        Vector3 targetPosition = Vector3.zero;
        for (int i = startX; i <= endX; i++) {
            for (int j = startZ; j <= endZ; j++) {
                if (i == x && j == z) {
                    continue;
                }
                // 視界が開放されているところは既に半径チェック済みなので
                if (eyesightInfo.Visible[i, j]) {
                    continue;
                }
                // The diamond already opened the four side neighbours when fieldView is 1 or more,
                // and all eight when it is 2 or more. So this loop only adds cells for diagonals
                // at fieldView 1 or for any neighbour at fieldView 0.
                Vector3 pos = GetBlockCenterPosition(BlockSize.ExtraSmall, i, j);
                float minX = pos.x - 40.0f;
                float maxX = pos.x + 40.0f;
                float minZ = pos.z - 40.0f;
                float maxZ = pos.z + 40.0f;
                // Clamping the hero position into the neighbour's ±40 square around its centre
                // gives the square's nearest point to the hero. The neighbour counts as in reach
                // when that nearest point, not the centre, lies within the radius.
                targetPosition.x = Mathf.Clamp(basePosition.x, minX, maxX);
                targetPosition.y = basePosition.y;
                targetPosition.z = Mathf.Clamp(basePosition.z, minZ, maxZ);
                // 距離チェック
                // 半径で計算しているので実質は円形
                if (Vector3.SqrMagnitude(targetPosition - basePosition) > checkRadiusSqr) {
                    continue;
                }

                // A neighbour that passes opens a full fieldView diamond around itself, not just
                // itself.
                eyesightInfo.SetArroundCell(fieldView, i, j);
            }
        }
    }

    /// <summary>
    /// 索敵中かどうか
    /// </summary>
    public bool IsSearch { get; private set; }

    // ブロックの情報
    private struct Block {
        /// <summary>
        /// X and Y are block indices at whatever BlockSize was in use. Weight is the hidden-cell
        /// count from GetWeight, Distance is the squared world distance from the searcher, and
        /// ToGarissonDistance is the squared grid distance to the own garrison.
        /// </summary>
        public Block(int x, int y, float weight, float distance, int toGarissonDistance) {
            X = x; Y = y; Weight = weight; Distance = distance; ToGarissonDistance = toGarissonDistance;
        }
        public int X;
        public int Y;
        public float Weight;
        public float Distance;
        public int ToGarissonDistance;
    };

    /// <summary>
    /// Per group, the block last chosen for each modelKey; other units' entries keep a unit from
    /// picking the same area.
    /// </summary>
    Dictionary<int, Dictionary<string, Block>> targetBlocks;
    /// <summary>
    /// Size-1 cells that pathfinding could not reach; null until SearchInvalidBlocks runs, and left
    /// untouched by Initialize.
    /// </summary>
    List<Block> invalidSearchBlocks;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize () {
        // Recreates both groups' grids as fully hidden and clears all remembered scouting targets.
        EyeSightInfos = new Dictionary<int, EyeSightInfo> ();
        EyeSightInfos.Add(BattleCondition.MyArmy.GroupID, new EyeSightInfo(BattleCondition.MyArmy.GroupID));
        EyeSightInfos.Add(BattleCondition.EnemyArmy.GroupID, new EyeSightInfo(BattleCondition.EnemyArmy.GroupID));
        Instance = this;
        targetBlocks = new Dictionary<int, Dictionary<string, Block>>();
    }

    /// <summary>
    /// 未視界状態の頂点を取得
    /// </summary>
    public Vector3 GetHeaviestWeightPosition(int groupId, string modelKey, BlockSize blockSize, Vector3 position
        , int distance = 4, int ignoreDistance = 2, int randomCount = 1, float attackBuildingSearchDistance = 0) {
        // A randomCount below 1 would make the random pick below empty, so it is raised to 1.
        if (randomCount < 1) {
            randomCount = 1;
        }
        Dictionary<string, Block> prevTargetBlocks;
        if (!targetBlocks.TryGetValue(groupId, out prevTargetBlocks)) {
            prevTargetBlocks = new Dictionary<string, Block>();
            targetBlocks.Add(groupId,prevTargetBlocks);
        }    
        // The caller's own previous target is left out, so it may be picked again; every other
        // unit's target is avoided.
        List<Block> ignoreBlockList = new List<Block>();
        if (prevTargetBlocks.Count > 0) {
            foreach (KeyValuePair<string, Block> kvp in prevTargetBlocks) {
                if (kvp.Key == modelKey) {
                    continue;
                }
                ignoreBlockList.Add (kvp.Value);
            }
        }
        // The garrison cell is cached on the model the first time, using that call's block size,
        // and later calls reuse it for any block size.
        BattleGarrisonModel garrisonModel = BattleGarrisonModel.Get(groupId);
        // 駐屯地座標取得
        int[] garissonPos = garrisonModel.EyesightPos ?? (garrisonModel.EyesightPos = PositionToEyesightPos(garrisonModel.CenterPosition, (int)blockSize));
        // Squared to match the SqrMagnitude comparisons; with the default 0, no building can be
        // closer than 0, so none is excluded.
        attackBuildingSearchDistance *= attackBuildingSearchDistance;
        List<Block> selectBlockDatas = new List<Block>();
        GetSelectTargetBlockList(groupId, blockSize, position, ignoreBlockList, garissonPos, selectBlockDatas, distance, ignoreDistance, randomCount, attackBuildingSearchDistance);
        // Retry over the whole map at size 1: distance covers the larger grid side from any cell,
        // and ignoreDistance 0 lets cells next to the unit qualify.
        if (selectBlockDatas.Count == 0) {
            int width = BattleMapModel.EyesightMassWidth;
            int height = BattleMapModel.EyesightMassHeight;
            blockSize = BlockSize.ExtraSmall;
            GetSelectTargetBlockList(groupId, blockSize, position, ignoreBlockList, garissonPos, selectBlockDatas, width > height ? width : height , 0, randomCount, attackBuildingSearchDistance);
        }
        // If nothing qualifies even then, the caller gets its own position back and no target is
        // recorded.
        if (selectBlockDatas.Count == 0) {
            return position;
        }
        if (randomCount > selectBlockDatas.Count) {
            randomCount = selectBlockDatas.Count;
        }
        // Random.Range with int bounds excludes the maximum, so this picks one of the first
        // randomCount survivors.
        Block block = selectBlockDatas[UnityEngine.Random.Range(0, randomCount)];
        // Recorded at the size actually used, which is ExtraSmall after the fallback, matching the
        // position returned below.
        targetBlocks[groupId][modelKey] = block;
        selectBlockDatas.Clear();
        selectBlockDatas = null;
        return GetBlockCenterPosition(blockSize, block.X, block.Y);
    }

    /// <summary>
    /// BlockSizeに応じた視界の情報を取得
    /// </summary>
    public int GetWeight(int groupId, BlockSize blockSize, int blockRow, int blockColumn) {
        // Counts cells that are hidden and not marked inviolable in a window of 2 × size cells per
        // axis, from (blockRow−1)×size up to (blockRow+1)×size exclusive. For Medium at blockRow 3
        // that is cells 8 to 15; at blockRow 0 the start clamps to 0, giving cells 0 to 3.
        int size = (int)blockSize;
        int count = 0;
        int startX = Mathf.Clamp ((blockRow - 1) * size, 0, BattleMapModel.EyesightMassWidth);
        int endX = Mathf.Clamp ((blockRow + 1) * size, 0, BattleMapModel.EyesightMassWidth + 1);
        int startZ = Mathf.Clamp ((blockColumn - 1) * size, 0, BattleMapModel.EyesightMassHeight);
        int endZ = Mathf.Clamp ((blockColumn + 1) * size, 0, BattleMapModel.EyesightMassHeight + 1);
        for (int i = startX; i < endX; i++) {
            for (int j = startZ; j < endZ; j++) {
                // Cells flagged inviolable for the group add nothing to the weight, even if
                // hidden.
                bool isViolability = !BattleObjectMapInfo.CheckInviolability (groupId, GetBlockCenterPosition(blockSize, i, j));
                if (isViolability && !EyeSightInfos [groupId].Visible [i, j]) {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// 指定した座標が開放済みの視界の内かどうかを判定する
    /// </summary>
    public static bool GetIsVisible(int groupId, Vector3 position) {
        // Positions outside the map count as not visible before any grid lookup, so a clamped edge
        // cell is never reported for them.
        if (!CheckPositionInsideBattleMap(position)) {
            // マップの範囲内でない座標は非表示
            return false;
        }
        int x = WorldPosToEyesightPos(position.x, true);
        int z = WorldPosToEyesightPos(position.z, false);
        return EyeSightInfos[groupId].Visible[x, z];
    }
    /// <summary>
    /// 指定した範囲が開放済みの視界の中にあるかを判定する
    /// </summary>
    public static bool GetIsVisible(int groupId, Vector3 position, int length, bool isAbsoluteInEyesight = true, int margin = 0) {
        // Tests a square of length × 10 world units extending from position in +x and +z. The four
        // probe corners move inward by margin × 10; with length 4 and margin 1, the probes sit 10
        // and 30 units from the origin.
        float distance = 10.0f;
        float offsetMargin = margin * distance;
        float callLength = length * distance;
        // 判定用の座標
        float leftTopX = position.x + offsetMargin;
        float leftTopY = position.z + offsetMargin;
        float rightBottomX = position.x + callLength - offsetMargin;
        float rightBottomY = position.z + callLength - offsetMargin;
        // マップに収まっているか判定する用の４頂点の座標
        float x1 = position.x;
        float y1 = position.z;
        float x2 = position.x + callLength;
        float y2 = position.z + callLength;

		// Checked on the unshrunk square, so part of the area lying off the map fails even when
		// the probes would fit.
		if (!CheckPositionInsideBattleMap(new Vector3(x1, 0, y1)) ||
			!CheckPositionInsideBattleMap(new Vector3(x2, 0, y1)) ||
			!CheckPositionInsideBattleMap(new Vector3(x1, 0, y2)) ||
			!CheckPositionInsideBattleMap(new Vector3(x2, 0, y2))) {
			// マップ外にセルがまたがっている場合は視界外
			return false;
		}
        // With isAbsoluteInEyesight, all four probes must be visible; otherwise any single visible
        // probe is enough.
        if (isAbsoluteInEyesight) {
            if (GetIsVisible(groupId, new Vector3(leftTopX, 0, leftTopY)) &&
                GetIsVisible(groupId, new Vector3(rightBottomX, 0, leftTopY)) && 
                GetIsVisible(groupId, new Vector3(leftTopX, 0, rightBottomY)) &&
                GetIsVisible(groupId, new Vector3(rightBottomX, 0, rightBottomY)))
            {
                return true;
            }
        } else {
            if (GetIsVisible(groupId, new Vector3(leftTopX, 0, leftTopY)) ||
                GetIsVisible(groupId, new Vector3(rightBottomX, 0, leftTopY)) ||
                GetIsVisible(groupId, new Vector3(leftTopX, 0, rightBottomY)) ||
                GetIsVisible(groupId, new Vector3(rightBottomX, 0, rightBottomY)))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 視界の開放率を取得
    /// </summary>
    public float GetEyesightOpenRatio(int groupId) {
        // Unreachable cells are removed from both sides of the ratio. On a 10×10 grid with 4
        // invalid cells and 48 open valid cells, the result is 48 / 96 = 0.5.
        float numerator = BattleMapModel.EyesightMassWidth * BattleMapModel.EyesightMassHeight;
        numerator -= (invalidSearchBlocks == null ? 0 : invalidSearchBlocks.Count);
        float denominator = 0;
        int width = BattleMapModel.EyesightMassWidth;
        int height = BattleMapModel.EyesightMassHeight;
        List<Block> tempInvalidSearchBlocks = null;
        // A copy is consumed as cells match, so invalidSearchBlocks itself is preserved and later
        // lookups search fewer entries.
        if (invalidSearchBlocks != null) {
            tempInvalidSearchBlocks = new List<Block>(invalidSearchBlocks);
        }
        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {
                if (tempInvalidSearchBlocks != null) {
                    int index = tempInvalidSearchBlocks.FindIndex(block => { 
                        return block.X == i && block.Y == j; 
                    });
                    if (index > -1) {
                        tempInvalidSearchBlocks.RemoveAt(index);
                        continue;
                    }
                }
                if (EyeSightInfos[groupId].Visible[i, j]) {
                    denominator++;
                }
            }
        }
        return denominator / numerator;
    }

    /// <summary>
    /// 未索敵ブロックを探し出す
    /// </summary>
    public void SearchInvalidBlocks() {
        // Builds one target per size-1 cell centre except the garrison's own cell and starts a
        // single pathfinding run to all of them. Each position reported back in errorTargets
        // becomes an invalid block and is made inviolable for both groups.
        BattleGarrisonModel garrison = BattleGarrisonModel.Get(BattleCondition.MyArmy.GroupID);
        int[] garissonPos = PositionToEyesightPos(garrison.Position, 1);
        invalidSearchBlocks = new List<Block>();
        int width = BattleMapModel.EyesightMassWidth;
        int height = BattleMapModel.EyesightMassHeight;
        List<Vector3> searchTargets = new List<Vector3>();
        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {
                if (i == garissonPos[0] && j == garissonPos[1]) {
                    continue;
                }
                searchTargets.Add(GetBlockCenterPosition(BlockSize.ExtraSmall, i, j));
            }
        }
        // True until the path callback runs. Meanwhile invalidSearchBlocks is already a fresh
        // empty list, so no cells are treated as unreachable during the search.
        IsSearch = true;
        GameObject searcher = new GameObject();
        searcher.name = ("searcher");
        AOEPath path = searcher.AddComponent<AOEPath>();
        Seeker seeker = searcher.AddComponent<Seeker>();
        BoxCollider collider = searcher.AddComponent<BoxCollider>();
        // The search starts just beside the garrison position, at x − 1 and height 1.
        Vector3 endpoint = garrison.Position;
        endpoint.x -= 1;
        endpoint.y = 1.0f;
        searcher.transform.position = endpoint;
        // The temporary searcher object and its components are destroyed inside the callback, so
        // they live exactly as long as the search.
        path.StartPath(endpoint, searchTargets.ToArray(), seeker, (errorTargets)=> {
            if (errorTargets != null) {
                for (int i = 0, size = errorTargets.Length; i < size; i++) { 
                    Vector3 pos = errorTargets[i];
                    int[] blockGarissonPos = PositionToEyesightPos(pos, 1);
                    // The position is mapped back to size-1 indices, matching how
                    // GetEyesightOpenRatio and candidate filtering compare cells.
                    invalidSearchBlocks.Add(new Block(blockGarissonPos[0], blockGarissonPos[1], 0, 0, 0));
                    BattleObjectMapInfo.AddInviolability(BattleCondition.MyArmy.GroupID, pos, 1);
                    BattleObjectMapInfo.AddInviolability(BattleCondition.EnemyArmy.GroupID, pos, 1);
                }
            }
            searchTargets.Clear();
            path.Clear();
            Destroy(searcher);
            IsSearch = false;
        });
    }

    /// <summary>
    /// 強制で視界を開ける
    /// </summary>
    public void ForceOpenEyesight(int groupId, Vector3 position, int length) {
        // Opens the same diamond a unit of range length would, without the hero radius pass; an
        // unknown group is ignored.
        EyeSightInfo eyeSightInfo;
        if (!EyeSightInfos.TryGetValue(groupId, out eyeSightInfo)) {
            return;
        }
        int row = WorldPosToEyesightPos(position.x, true);
        int col = WorldPosToEyesightPos(position.z, false);
        eyeSightInfo.SetArroundCell(length, row, col);
    }
    
    /// <summary>
    /// 座標がマップの範囲内かどうか判定
    /// </summary>
    static bool CheckPositionInsideBattleMap(Vector3 position) {
		// Half-open bounds: x = MapWidth or z = MapHeight already counts as outside.
		if (0f <= position.x && 0f <= position.z && 
			position.x < BattleCondition.MapWidth && position.z < BattleCondition.MapHeight) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// 座標から視界インデックスへ変換
    /// </summary>
    static int WorldPosToEyesightPos(float pos, bool isPosX) {
        // Scales proportionally into the grid and truncates. With a map 800 wide and 10 cells, x =
        // 795 gives 9 and x = −5 gives 0; anything past the edge is clamped.
        if (isPosX) {
            int x = (int)((pos / BattleCondition.MapWidth) * BattleMapModel.EyesightMassWidth);
            return Mathf.Clamp(x, 0, BattleMapModel.EyesightMassWidth - 1);
        }
        int z = (int)((pos / BattleCondition.MapHeight) * BattleMapModel.EyesightMassHeight);
        return Mathf.Clamp(z, 0, BattleMapModel.EyesightMassHeight - 1);
    }

    /// <summary>
    /// 座標から索敵インデックスへ変換
    /// </summary>
    int[] PositionToEyesightPos(Vector3 pos, int size) {
        // Both axes use the width-derived count num. With 40 cells across and size 4, num is 10
        // blocks, and z is scaled by MapHeight into that same 10.
        int num = BattleMapModel.EyesightMassWidth;
        if (size > 1) {
            num /= size;
        }
        int x = (int)Mathf.Clamp ((pos.x / BattleCondition.MapWidth) * num, 0, num - 1);
        int z = (int)Mathf.Clamp ((pos.z / BattleCondition.MapHeight) * num, 0, num - 1);
        return new int[2] { x, z };
    }

    /// <summary>
    /// 各サイズの索敵インデックスの中央座標を取得
    /// </summary>
    Vector3 GetBlockCenterPosition(BlockSize blockSize, int blockRow, int blockColumn) {
        // Returns the block centre assuming 80 world units per size-1 cell, so each block spans
        // size × 80. Medium block 2 centres at (2 + 0.5) × 320 = 800.
        int size = (int)blockSize;
        int num = BattleMapModel.EyesightMassWidth;
        if (size > 1) { num /= size; }
        int scale = (int)(size * 8 * 10f);
        return new Vector3((blockRow + 0.5f) * scale, 0, (blockColumn + 0.5f) * scale);
    }

    /// <summary>
    /// ユニットの視界に干渉するBasicModelを抜き出す
    /// 1、視界レベルが参加している索敵グループIDのユニットは追加する
    /// 2、視界レベルが参加している索敵グループID以外のユニットには干渉する
    /// 3、どのグループにも干渉しないユニットは除外する
    /// </summary>
    List<BattleBasicModel> GetBasicModels(int groupId) {
        // The list holds heroes, then weapons, then buildings of the group. Heroes and weapons
        // count only while IsSortying; buildings always count.
        List<BattleBasicModel> list = new List<BattleBasicModel>();
        List<BattleHeroModel> heros = BattleHeroModel.HeroModels;
        for (int i = 0, size = heros.Count; i < size; i++) {
            BattleHeroModel hero = heros[i];
            if ((hero.GroupId != groupId) || !hero.IsSortying()) {
                continue;
            }
            list.Add(hero);
        }
        List<BattleWeaponModel> weapons = BattleWeaponModel.WeaponModels;
        for (int i = 0, size = weapons.Count; i < size; i++) {
            BattleWeaponModel weapon = weapons[i];
            if ((weapon.GroupId != groupId) || !weapon.IsSortying()) {
                continue;
            }
            list.Add(weapon);
        }
        List<BattleBuildingModel> buildings = BattleBuildingModel.BuildingModels;
        for (int i = 0, size = buildings.Count; i < size; i++) {
            BattleBuildingModel building = buildings[i];
            if ((building.GroupId != groupId)) {
                continue;
            }
            list.Add(building);
        }
        return list;
    }

    /// <summary>
    /// 比較処理
    /// </summary>
    int SortBlock(Block a, Block b) {
        // Orders by ascending weight, so the heaviest blocks end up last. Weights are whole
        // counts, so the rounding is exact.
        if (a.Weight != b.Weight) {
            return Mathf.RoundToInt(a.Weight - b.Weight);
        } else {
            // Among equal weights, the farther block sorts first, leaving the nearest heavy blocks
            // at the end.
            return (a.Distance > b.Distance) ? -1 : 1;
        }
    }

    /// <summary>
    /// 視界内の索定対象位置取得
    /// </summary>
    void GetSelectTargetBlockList (int groupId, BlockSize blockSize, Vector3 position, List<Block> ignoreBlockList, int[] garissonPos, List<Block> blockList, 
        int distance = 4, int ignoreDistance = 2, int randomCount = 1, float attackBuildingSearchDistance = 0) {
        // Fills blockList with candidate blocks around position at the given size, then trims it
        // to at most randomCount entries: the heaviest first, then the farthest from the garrison.
        float currentWeight = 0;
        Dictionary<string, Block> prevTargetBlocks = targetBlocks[groupId];
        int size = (int)blockSize;
        float blockSizeRate = (size == 1) ? 1.0f : 1.0f / size;
        int width = (int)(BattleMapModel.EyesightMassWidth * blockSizeRate);
        int height = (int)(BattleMapModel.EyesightMassHeight * blockSizeRate);
        int[] pos = PositionToEyesightPos(position, size);
        int x = pos[0];
        int z = pos[1];
        Vector2 unitVec = new Vector2(x, z);
        // XZ検索範囲
        int startX = Mathf.Clamp(x - distance, 0, width);
        // The upper bound is exclusive: with x = 5 and distance 4, columns 1 to 8 are scanned, not
        // 9.
        int endX = Mathf.Clamp(x + distance, 0, width);
        int startZ = Mathf.Clamp(z - distance, 0, height);
        int endZ = Mathf.Clamp(z + distance, 0, height);
        // Keeps the no-go radius smaller than the search radius, so some ring of blocks can still
        // qualify.
        if (ignoreDistance > distance) {
            ignoreDistance = distance - 1;
        }
        // Squared to compare with squared grid distances; ignoreDistance 2 becomes 4, skipping
        // cells such as (x±2, z) and (x±1, z±1).
        ignoreDistance = ignoreDistance == 0 ? 0 : ignoreDistance * ignoreDistance;
        float defaultXRange = 0f;
        // randomCount shifted left by one, i.e. twice randomCount, is how many heaviest blocks
        // survive the first trim.
        int halfRandomCount = randomCount << 1;
        List<Block> invalidBlocks = new List<Block>();
        List<Vector2> invalidVec = null;
        // Enemy garrison or watchtower blocks in range are turned into unit direction vectors from
        // the unit's block, so whole directions toward them are avoided, not just their cells.
        GetAttackBuildingBlocks(attackBuildingSearchDistance, position, groupId, startX, endX, startZ, endZ, invalidBlocks);
        if (invalidBlocks.Count > 0) {
            invalidVec = new List<Vector2>();
            for (int i = 0, size2 = invalidBlocks.Count; i < size2; i++) {
                Block b = invalidBlocks[i];
                Vector2 normalized = new Vector2(b.X, b.Y) - unitVec;
                normalized.Normalize();
                invalidVec.Add(normalized);
            }
        }
        // Unreachable size-1 cells are then merged in as exact-match exclusions only, with no
        // direction vector.
        if (invalidSearchBlocks != null && invalidSearchBlocks.Count > 0) {
            invalidBlocks.AddRange(invalidSearchBlocks);
        }
        Vector2 blockVec = Vector2.one;
        Vector2 invalidPos = Vector2.zero;
        Vector2 targetVec = Vector2.zero;
        for (int i = startX; i < endX; i++) {
            invalidPos.x = i;
            defaultXRange = x - i;
            defaultXRange *= defaultXRange;
            int iSize = i * size;
            for (int j = startZ; j < endZ; j++) {
                if (invalidBlocks.Count > 0) {
                    // A match is removed after it excludes its cell, keeping later searches short.
                    int index = invalidBlocks.FindIndex (b => (b.X == i && b.Y == j));
                    if (index > -1) {
                        invalidBlocks.RemoveAt (index);
                        continue;
                    }
                }
                if (invalidVec != null && invalidVec.Count > 0) {
                    blockVec.x = i;
                    blockVec.y = j;
                    Vector2 normalized = blockVec - unitVec;
                    normalized.Normalize();
                    bool isTowardInvalid = false;
                    for (int k = 0, size2 = invalidVec.Count; k < size2; k++) { 
                        Vector2 invalid = invalidVec[k];
                        // Skips blocks lying within 45° of the direction to any attack building.
                        if (Vector2.Dot(normalized, invalid) > escapeDot) {
                            isTowardInvalid = true;
                            break;
                        }
                    }
                    if (isTowardInvalid) {
                        continue;
                    }
                }
                // 無敵指定がある座標の除外判定
                if (BattleObjectMapInfo.CheckInviolability (groupId, GetBlockCenterPosition(blockSize, i, j))) {
                    // 無敵対象なら乱数対象にならない
                    continue;
                }
                // 視界が開いている座標の除外判定
                if (size == 1) {
                    int jSize = j * size;
                    // Only at size 1 does one block equal one cell; larger blocks rely on their
                    // weight for visibility.
                    if (EyeSightInfos[groupId].Visible[iSize, jSize]) {
                        // 視界がひらいているブロックは乱数対象にならない
                        continue;
                    }
                }
                int weight = GetWeight (groupId, blockSize, i, j);
                // Compares against the first block added, since blockList is unsorted during the
                // scan; lighter candidates are dropped early.
                currentWeight = blockList.Count == 0 ? 0 : blockList [0].Weight;
                if (weight < currentWeight) {
                    continue;
                }
                //指定した範囲に障ってはいけない
                if (ignoreDistance > 0) {
                    // Squared grid distance from the unit's block; blocks at or inside
                    // ignoreDistance are too close to bother scouting.
                    int iDefaultXRange= j - z;
                    iDefaultXRange *= iDefaultXRange;
                    int toTargetLength = (int)(defaultXRange+ iDefaultXRange);
                    if (toTargetLength <= ignoreDistance) {
                        continue;
                    }
                }
                // 一つ前に狙ったブロックは除外
                if (ignoreBlockList.Count > 0) {
                    invalidPos.y = j;
                    bool flag = false;
                    for (int k = 0, size2 = ignoreBlockList.Count; k < size2; k++) { 
                        Block b = ignoreBlockList[k];
                        if (b.X == i && b.Y == j) {
                            flag = true;
                            break;
                        }
                        // Blocks closer than 3 grid units to another unit's target are skipped.
                        // With a target at (10,10), (12,12) at squared distance 8 is skipped,
                        // while (13,10) at 9 is kept.
                        targetVec.x = b.X;
                        targetVec.y = b.Y;
                        // 3以上のマスはOK
                        if (Vector3.SqrMagnitude(targetVec - invalidPos) < 3 * 3) {
                            flag = true;
                            break;
                        }
                    }
                    if (flag) {
                        continue;
                    }
                }
                // Distance is the squared world distance to position, used only as SortBlock's
                // tie-break; the garrison distance below is squared in grid units.
                Vector3 nowBlockPos = GetBlockCenterPosition(blockSize, i, j);
                // 駐屯地距離取得
                float xDefaultXRange = (i - garissonPos[0]);
                xDefaultXRange *= xDefaultXRange;
                float yDefaultXRange = (j - garissonPos[1]);
                yDefaultXRange *= yDefaultXRange;
                int toGarissonDistance = Mathf.RoundToInt(xDefaultXRange) + Mathf.RoundToInt(yDefaultXRange);
                // 条件に合ったBlockを追加
                Block block = new Block(i, j, weight, Vector3.SqrMagnitude (nowBlockPos - position), toGarissonDistance);
                blockList.Add (block);
            }
        }
        // ソート
        blockList.Sort (SortBlock);
        // After sorting, the heaviest entries sit at the end, so removing from the front keeps the
        // last 2 × randomCount.
        if (blockList.Count > halfRandomCount) {
            blockList.RemoveRange (0, blockList.Count - halfRandomCount);
        }
        // 駐屯地から遠い順にソート
        if (blockList.Count > randomCount) {
            // With randomCount 2, the four heaviest blocks are reduced to the two farthest from
            // the garrison, pushing scouts outward.
            blockList.Sort((a, b)=> { 
                return b.ToGarissonDistance - a.ToGarissonDistance;
            });
            blockList.RemoveRange(randomCount, blockList.Count - randomCount);
        }
        invalidBlocks.Clear();
        if (invalidVec != null) {
            invalidVec.Clear();
        }
    }

    /// <summary>
    /// 索敵対象で攻撃対象の建物が近くにあるかどうか
    /// </summary>
    void GetAttackBuildingBlocks(float searchDistance, Vector3 position, int myGroupId, int startX, int endX, int startZ, int endZ, List<Block> ignoreBlocks) {
        // Looks at the opposing battalion's garrison and completed watchtowers. A building counts
        // only if the searching group can see it and it lies within the squared searchDistance of
        // position.
        BattleBattalionModel targetBattalion = BattleBattalionModel.GetOtherBattalion(myGroupId);
        int groupId = targetBattalion.GroupId;
        Block? block = null;
        BattleGarrisonModel targetModel = BattleGarrisonModel.Get(groupId);
        // A null garrison is skipped; with searchDistance 0, no building ever qualifies.
        if (targetModel != null
            && targetModel.IsWithinEyesight(myGroupId)
            && Vector3.SqrMagnitude(targetModel.CenterPosition - position) < searchDistance) {
            if ((block = GetBlockWithinSearchDistance(targetModel.CenterPosition, 1, startX, endX, startZ, endZ)) != null) {
                ignoreBlocks.Add(block.Value);
            }
        }
        List<BattleWatchTowerModel> watchTowers = BattleWatchTowerModel.WatchTowers;
        for (int i = 0, size = watchTowers.Count; i < size; i++) { 
            BattleWatchTowerModel watchTower = watchTowers[i];
            if (watchTower.IsSameGroup(groupId) 
                && watchTower.IsCompletion()
                && watchTower.IsWithinEyesight(myGroupId)
                && Vector3.SqrMagnitude(watchTower.CenterPosition - position) < searchDistance) {
                if ((block = GetBlockWithinSearchDistance(watchTower.CenterPosition, 1, startX, endX, startZ, endZ)) != null) {
                    ignoreBlocks.Add(block.Value);
                }
            }
        }
    }

    /// <summary>
    /// lengthがbuildingLength(1)のBlock判定
    /// </summary>
    Block? GetBlockWithinSearchDistance(Vector3 position, int blockSize, int startX, int endX, int startZ, int endZ) {
        // Locates the building at the given size and returns its block only if it falls inside the
        // scan window, treating the end bounds as exclusive.
        int[] blockPos = PositionToEyesightPos(position, blockSize);
        int x = blockPos[0];
        int z = blockPos[1];
        if (Mathf.Clamp(x, startX, endX - 1) == x && Mathf.Clamp(z, startZ, endZ - 1) == z) {
            return new Block(x, z, 0, 0, 0);
        }
        return null;
    }
};
