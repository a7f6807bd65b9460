/*
 * Declares the contract for the world-map battle service. Properties expose the map, armies,
 * costs, and the world-map, treasure, rival, start and finish responses. Void methods with Action
 * callbacks request that data. Query methods filter deployable battle buildings and siege weapons
 * by technology ids, civilization id and age. Sorted variants of those queries give default values
 * for the sort key and the order.
 */
using System;
using System.Collections.Generic;
using Sisters;
// ReSharper disable once RedundantUsingDirective

// ReSharper disable once CheckNamespace
namespace DataModel
{
    public interface IBattleService : IBattleSortiedSoldiersData
    {
        /// <summary>
        /// クエストの地図選択情報.
        /// </summary>
        BattleMapMaster SelectedMap { get; }

        /// <summary>
        /// 交換コスト
        /// </summary>
        int RivalChangeCost { get; }

        /// <summary>
        /// 達人戦の勝利数
        /// </summary>
        int BattleWinCount { get; }

        /// <summary>
        /// 自分軍情報.
        /// </summary>
        ActiveArmy MyArmy { get; }

        /// <summary>
        /// 敵軍情報.
        /// </summary>
        ActiveArmy Enemy { get; }

        /// <summary>
        /// 戦闘の結果を表示する必要があるか.
        /// </summary>
        bool ShouldShowResult { get; set; }

        /// <summary>
        /// 戦闘を開始できるか.
        /// </summary>
        bool CanStartBattle { get; }

        /// <summary>
        /// 兵補充コスト
        /// </summary>
        int ChargeSoldierCost { get; }

        /// <summary>
        /// Declared with the same name and type as in IBattleRobService.
        /// </summary>
        BattleAutoChargeLogicType ChargeSoldierStatus { get; }

        /// <summary>
        /// 兵を補充します
        /// </summary>
        void ChargeSoldier();

        /// <summary>
        /// 世界地図画面情報.
        /// </summary>
        WorldMapResponse worldMapData { get; }

        /// <summary>
        /// コスト.
        /// </summary>
        int Cost { get; }

        bool CanAsyncBattle { get; }
        /// <summary>
        /// Besides onResponse, callers must supply onAsyncMatchLogNotFound as a separate error
        /// handler. The map data is exposed through worldMapData.
        /// </summary>
        void WorldMap(
            bool change,
            Action onResponse,
            Action onAsyncMatchLogNotFound);

        /// <summary>
        /// Affordability check that pairs with the RivalChangeCost property.
        /// </summary>
        bool HaveEnoughChangeCost();

        /// <summary>
        /// 世界地図の宝を受け取るAPIのレスポンスを取得.
        /// </summary>
        /// <returns>world_map_treasure_receiveのレスポンス.</returns>
        WorldMapTreasureReceiveResponse worldMapTreasureReceiveData { get; }

        /// <summary>
        /// 世界地図の宝を受け取るAPIをコールする.
        /// </summary>
        void worldMapTreasureReceive(
            long world_map_treasure_id,
            Action onResponse);

        /// <summary>
        /// 世界地図の敵情報.
        /// </summary>
        RivalInfoResponse RivalInfo { get; }

        /// <summary>
        /// Same signature as the raid service's LoadRivalInfo; the result is read from RivalInfo.
        /// </summary>
        void LoadRivalInfo(
            long rival_person_id,
            Action onResponse);

        /// <summary>
        /// 自国の軍情報の取得.
        /// </summary>
        void SetUpMyArmyData();

        /// <summary>
        /// 対戦開始API.
        /// </summary>
        AsyncStartResponse startResponse { get; }

        /// <summary>
        /// onResponse receives a bool. Soldier shortage and restricted-battle failures arrive
        /// through their own callbacks instead.
        /// </summary>
        void AsyncReportStart(
            long rival_person_id,
            bool isNpc,
            Action<bool> onResponse,
            Action onSoldierNotEnoughError,
            Action onRestrictedBattleError);

        /// <summary>
        /// 対戦終了API.
        /// </summary>
        AsyncFinishResponse FinishResponse { get; }

        /// <summary>
        /// Unlike BattleRobReportFinish, onAsyncStarted has no default, so every caller must pass
        /// it explicitly.
        /// </summary>
        void AsyncReportFinish(
            BattleFinishReason finishType,
            long damageRatio,
            Action onResponse,
            Action onAsyncStarted);

        /// <summary>
        /// Win and lose conditions are separate lists of the same ICampaignCondition type.
        /// </summary>
        List<ICampaignCondition> AsyncBattleWinConditions { get; }

        List<ICampaignCondition> AsyncBattleLoseConditions { get; }

        /// <summary>
        /// The unsorted query groups results in an AvailableBattleBuildingsSet rather than a flat
        /// list.
        /// </summary>
        AvailableBattleBuildingsSet GetAvailableBattleBuildings(IList<int> techs, int civId, int age);

        IList<WeaponSiegeDeployable> GetAvailableWeaponSieges(
            IList<int> techs,
            int civId,
            int age);

        /// <summary>
        /// When the last two arguments are omitted, results sort by BattleBuildingSortType.Sort in
        /// SortDesc order.
        /// </summary>
        IList<BattleBuildingDeployable> GetSortedAvailableBattleBuildings(
            IList<int> techs,
            int civId,
            int age,
            BattleBuildingSortType sortIndex = BattleBuildingSortType.Sort,
            BattleBuildingOrderType sortOrder = BattleBuildingOrderType.SortDesc);

        /// <summary>
        /// Follows the same default pattern as the building query, using WeaponSiegeSortType.Sort
        /// and SortDesc.
        /// </summary>
        IList<WeaponSiegeDeployable> GetSortedAvailableWeaponSieges(IList<int> techs, int civId, int age, WeaponSiegeSortType sortIndex = WeaponSiegeSortType.Sort, WeaponSiegeOrderType sortOrder = WeaponSiegeOrderType.SortDesc);

        bool IsAsyncBattleTutorial { get; set; }
        /// <summary>
        /// Read-only; ClearAsyncBattleTutorialDisplay is the declared way to change it, while
        /// IsAsyncBattleTutorial above has its own setter.
        /// </summary>
        bool IsClearAsyncBattleTutorialDisplay { get; }
        bool IsHonorRankingDisplay { get; }
        void ClearAsyncBattleTutorialDisplay();
    }
}
