using System;
using System.Collections.Generic;
using Sisters;
using DataModel.BuildingClasses;
using DataModel.TroopsClasses;


// ReSharper disable once CheckNamespace
// ReSharper disable InconsistentNaming

namespace DataModel
{
    /// <summary>
    /// 所有する地モデルインターフェイス.
    /// </summary>
    public interface ICity
    {
        
        /// <summary>
        /// 城が所属するプレイヤー情報.
        /// </summary>
        IPlayerService Player { get; }
        
        /// <summary>
        /// 城が所有する技術ツリー.
        /// </summary>
        ITechnologyTree TechnologyTree { get; }

        /// <summary>
        /// 城が所属するプレイヤー文明
        /// </summary>
        /// <value>The player civilization.</value>
        IPlayerCivilization PlayerCivilization { get; }

        /// <summary>
        /// 城が所有するリソースの容量.
        /// </summary>
        ResourceSet Capacity { get; }
        
        /// <summary>
        /// 城が所有する建築物の所属する各配置可能兵数の合計.
        /// </summary>
        int SoldierCount { get; }
        
        /// <summary>
        /// 城が所有する各兵上限値の合計.
        /// </summary>
        int SoldierCapacity { get; }

        /// <summary>
        /// IDから建築物オブジェクトを取得.
        /// </summary>
        /// <param name="buildingId">Building identifier.</param>
        /// <returns></returns>
        IBuilding GetBuilding(int buildingId);

        /// <summary>
        /// 座標から建築物オブジェクトを取得.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns></returns>
        IBuilding GetBuilding(int x, int y);

        /// <summary>
        /// 建築物クラスIDから建築物オブジェクトを取得する.
        /// </summary>
        IList<IBuilding> GetBuildingsByBuildingClassId(int buildingClassId) ;

        /// <summary>
        /// 指定位置にあるか
        /// </summary>
        /// <returns>boolean.</returns>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="category">y</param>
        bool IsExistBuilding(int x, int y, BuildingCategory category);

        /// <summary>
        /// IDから兵生産建築物オブジェクトを取得.
        /// </summary>
        /// <returns>IProduceSoldierBuilding.</returns>
        /// <param name="buildingId">Building identifier.</param>
        IProduceSoldierBuilding GetProduceSoldierBuilding(int buildingId);

        /// <summary>
        /// 所有する建築物のID一覧を取得.
        /// </summary>
        List<int> GetBuildingIds();

        /// <summary>
        /// 指定カテゴリで絞り込んだ、所有する建築物のID一覧を取得.
        /// </summary>
        List<int> GetBuildingIds(BuildingCategory category);

        /// <summary>
        /// 建築物の個数を取得.
        /// </summary>
        /// <returns>建築されている全ての建築物を数えて返す</returns>
        int GetNumberBuiltAll();

        /// <summary>
        /// 建築物の個数を取得.
        /// </summary>
        /// <returns>指定idの建築物を数えて返す/returns>
        /// <param name="buildingClassId">Building id.</param>
        int GetNumberBuilt(int buildingClassId);
        
        /// <summary>
        /// 建築物サイズ.
        /// </summary>
        /// <returns>buildingClassIdのサイズを返す.</returns>
        /// <param name="buildingClassId">Building class identifier.</param>
        int GetBuildingSize(int buildingClassId);

        /// <summary>
        /// 建築物建築開始のステータスを取得.
        /// </summary>
        BuildStatus GetStatusBuild(int buildingClassId);

        /// <summary>
        /// 建築物建築開始のステータスを取得.
        /// </summary>
        BuildStatus GetStatusBuild(int buildingClassId, int x, int y);

        /// <summary>
        /// 建築物建築開始条件を満たしているか.
        /// </summary>
        bool CanBuild(int buildingClassId);

        /// <summary>
        /// 建築物建築開始条件を満たしているか.
        /// </summary>
        bool CanBuild(int buildingClassId, int x, int y);

        /// <summary>
        /// 建築物建築開始処理.
        /// </summary>
        ResultBuild Build(int buildingClassId, int x, int y);

        /// <summary>
        /// 課金アイテム使用時の 建築物建築開始のステータスを取得.
        /// </summary>
        BuildStatus GetStatusBuildWithItem(int buildingClassId);

        /// <summary>
        /// 課金アイテム使用時の 建築物建築開始のステータスを取得.
        /// </summary>
        BuildStatus GetStatusBuildWithItem(int buildingClassId, int x, int y);

        /// <summary>
        /// 課金アイテム使用時の建築物建築開始処理.
        /// </summary>
        ResultBuild BuildWithItem(int buildingClassId, int x, int y);

        /// <summary>
        /// 建築物同時建築数が上限かどうか.
        /// </summary>
        bool IsMaxSameTimeBuildNum();

        /// <summary>
        /// 建築者時短が最小時間の建築物を返す.
        /// </summary>
        IBuilding GetLowShortenCostBuilding();

        /// <summary>
        /// 所持の兵士の数をすべて取得.
        /// </summary>
        /// <returns>所持の兵士の数をすべて取得.</returns>
        Dictionary<int, int> GetSoldierCounts();

        /// <summary>
        /// 所持の兵士の数を取得.
        /// </summary>
        /// <returns>所持の兵士の数を取得.</returns>
        int GetSoldierCount(int soldierTypeId);

        /// <summary>
        /// 指定兵数を削減.
        /// </summary>
        void ReduceSoldiers(int soldierTypeId, int number);

        /// <summary>
        /// 未配置（生産済み未受け取り）の兵士数を取得.
        /// </summary>
        int GetNumberSoldiersNotReady();

        /// <summary>
        /// 指定した兵士の未配置（生産済み未受け取り）の兵士数を取得.
        /// </summary>
        int GetNumberSoldiersNotReady(int soldierTypeId);

        /// <summary>
        /// どの軍でも未配置（生産済み未受け取り）の兵士がいるかどうか.
        /// </summary>
        bool IsAnySoldiersTrainingNotReady();

        /// <summary>
        /// 配置までの時間取得
        /// </summary>
        /// <returns>配置までの時間.</returns>
        int GetPeriod(int buildingClassId, int soldierTypeId);

        /// <summary>
        /// 兵士の生産コスト.
        /// </summary>
        /// <returns>生産コストのResourceSet.</returns>
        ResourceSet GetSoldierProductionCost(int buildingClassId, int level, int soldierTypeId, bool honorTech = true);

        /// <summary>
        /// 自然災害ステータスを取得.
        /// </summary>
        UnlockGroundStatus GetStatusUnlockGround(int x, int y);

        /// <summary>
        /// 自然災害ステータスを撤去する.
        /// </summary>
        void UnlockGround(int x, int y);

        /// <summary>
        /// 撤去アイテムの個数を取得.
        /// </summary>
        int GetNumberGroundUnlockItem();

        /// <summary>
        /// 指定した建築物の最大建築数を取得
        /// </summary>
        int GetBuildingLimitNum(int classId);

        /// <summary>
        /// 利用可能な建築物データの一覧を取得.
        /// </summary>
        IList<IBuildingClassData> GetAvailableBuildingClassData();

        /// <summary>
        /// 指定した建築物の利用可能な建築物データを取得.
        /// </summary>
        IBuildingClassData GetAvailableBuildingClassData(int building_m_id);

        /// <summary>
        /// 該当する建築物一覧を取得.
        /// </summary>
        IList<IBuildingClassData> GetAvailableFilteringBuildingClassData(BuildingFilterType type);

        /// <summary>
        /// 所有している建築数 [NOTE] Statsを取得し直しているので処理には注意すること。Refreshしない限りデータが更新されることはない
        /// </summary>
        int BuildingNum { get; }
        
        /// <summary>
        /// 一度に建築ができる数.
        /// </summary>
        int SameTimeBuildNum { get; }
        
        /// <summary>
        /// 兵生産キューの空き状況.
        /// </summary>
        int SoldierPoolVacancy { get; }
        
        
        /// <summary>
        /// 使用可能な全兵種の配置可能数、残り生産可能数などのデータを取得.
        /// </summary>
        IList<ISoldierTypeData> GetAvailableSoldierTypeData(SoldierSortType sortType = SoldierSortType.IDDesc, SoldierGroupType? groupType = null);
        
        /// <summary>
        /// 指定座標のフィールドオブジェクトをロックしているか.
        /// </summary>
        bool IsLocked(int x, int y);

        /// <summary>
        /// 最後にのこった報酬及び情報数の通知.
        /// </summary>
        void GetLatestRewardAndInformationCount(Action<int, int, OperationMaintenanceNews, long> callback);
        
        /// <summary>
        /// 各年代の文明変更コストのResourceSet.
        /// </summary>
        /// <returns>コストResourceSet.</returns>
        ResourceSet GetExteriorChangeCost(IBuilding building);

        /// <summary>
        /// Budget for batch-training soldiers, worked out from what the city currently has.
        /// </summary>
        IBatchTrainingResult GetBatchTrainingSoldierBudget();

        /// <summary>
        /// 指定している物資のレートを取得
        /// </summary>
        /// <param name="givingType">渡すリソース</param>
        /// <param name="takingType">受取るリソース</param>
        int GetTradeRate(ResourceType givingType, ResourceType takingType);
        
        /// <summary>
        /// リソースを交換する
        /// </summary>
        /// <param name="givingType">渡すリソースタイプ</param>
        /// <param name="givingAmount">渡すリソースの量</param>
        /// <param name="takingType">受取るリソースタイプ</param>
        /// <param name="takingAmount">受取るリソースの量</param>
        void TradeResource(ResourceType givingType, int givingAmount, ResourceType takingType, int takingAmount);
    }
}
