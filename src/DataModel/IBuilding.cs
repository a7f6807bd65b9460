using System.Collections.Generic;
using Sisters;
// ReSharper disable once RedundantUsingDirective
using System;

// ReSharper disable once CheckNamespace
namespace DataModel
{
    /// <summary>
    /// 建築物モデルインターフェイス.
    /// </summary>
    public interface IBuilding : IOtherBuilding
    {
        /// <summary>
        /// レベルアップ代.
        /// </summary>
        System.Nullable<ResourceSet> CostRaiseLevel { get; }
        
        /// <summary>
        /// レベルアップ〜レベルアップ完了までの時間.
        /// </summary>
        System.Nullable<int> PeriodRaiseLevel { get; }

        /// <summary>
        /// 撤去時間.
        /// </summary>
        int PeriodRemove { get; }

        /// <summary>
        /// 生産建築物の種類.
        /// </summary>
        int BuildType { get; }

        /// <summary>
        /// 蓄積最大値.
        /// </summary>
        int StorageCapacity { get; }
        
        /// <summary>
        /// レベルアップ・撤去以外の加算・減算されていない蓄積最大値.
        /// </summary>
        int StaticStorageCapacity { get; }
        
        /// <summary>
        /// 蓄積量.
        /// </summary>
        int Storage { get; }
        
        /// <summary>
        /// 蓄積時間.
        /// </summary>
        int PeriodFillStorage { get; }
        
        /// <summary>
        /// 生産量(1時間あたり).
        /// </summary>
        int ProducePerHour { get; }

        /// <summary>
        /// Factor applied to how fast storage fills, separate from ProducePerHour.
        /// </summary>
        double StorageSpeedFactor { get; }

        /// <summary>
        /// 兵士の配置可能数.
        /// </summary>
        int SoldierCapacity { get; }

        /// <summary>
        /// 生産時間.
        /// </summary>
        int PeriodBuild { get; }

        /// <summary>
        /// 生産建築物の残り生産時間.
        /// </summary>
        long RemainingTimeBuild { get; }

        /// <summary>
        /// レベルアップ建築物のレベルアップ残り時間.
        /// </summary>
        long RemainingTimeRaiseLevel { get; }

        /// <summary>
        /// 撤去残り時間.
        /// </summary>
        long RemainingTimeRemove { get; }

        /// <summary>
        /// 残り生産時間の割合.
        /// </summary>
        double RemainingRatioBuild { get; }
        /// <summary>
        /// 残りレベルアップ時間の割合.
        /// </summary>
        double RemainingRatioRaiseLevel { get; }
        
        /// <summary>
        /// 残り撤去時間の割合.
        /// </summary>
        double RemainingRatioRemove { get; }

        /// <summary>
        /// Each action below comes as a GetStatus/Can query plus the action itself; check the
        /// status before acting so the state is valid.
        /// </summary>
        HarvestStatus GetStatusHarvest();
        bool CanHarvest();
        /// <summary>
        /// Collects the stored output and returns the result of the harvest.
        /// </summary>
        BuildingClasses.ResultHarvest Harvest();
        /// <summary>
        /// How full storage is, as a ratio.
        /// </summary>
        double GetRatioFull();
        /// <summary>
        /// Cancels a build that is in progress.
        /// </summary>
        void CancelBuild();
        BuildingClasses.RaiseLevelStatus GetStatusRaiseLevel();
        bool CanRaiseLevel();
        void RaiseLevel();
        void CancelRaiseLevel();
        /// <summary>
        /// Civilizations whose exterior this building can take; IsLockedForExteriorChange checks
        /// one of them by id.
        /// </summary>
        IList<ICivilization> ExteriorChangeCivilizations { get; }
        ExteriorChangeStatus GetStatusExteriorChange();
        bool IsLockedForExteriorChange(int civilizationId);
        void ChangeExterior(int civ);
        /// <summary>
        /// Move checks take the target tile coordinates.
        /// </summary>
        DataModel.BuildingClasses.MoveStatus GetStatusMove(int x, int y);
        bool CanMove(int x, int y);
        void Move(int x, int y);
        BuildingClasses.RemoveStatus GetStatusRemove();
        bool CanRemove();
        void Remove();
        void CancelRemove();

        /// <summary>
        /// ストッカー容量.
        /// </summary>
        System.Nullable<ResourceSet> StockerCapacity { get; }
        /// <summary>
        /// removeByMoney picks which currency pays for the instant removal: RemoveMoneyCost rather
        /// than RemoveGoldCost.
        /// </summary>
        BuildingClasses.RemoveExpandStatus GetStatusRemoveExpand(bool removeByMoney);
        void RemoveExpand(bool removeByMoney);
        
        /// <summary>
        /// 次レベルの蓄積最大値.
        /// </summary>
        System.Nullable<int> NextLevelStorageCapacity { get; }
        
        /// <summary>
        /// 次のレベルの蓄積時間.
        /// </summary>
        int NextLevelPeriodFillStorage { get; }
        
        /// <summary>
        /// 次レベルのストッカー容量.
        /// </summary>
        System.Nullable<ResourceSet> NextLevelStockerCapacity { get; }
        
        /// <summary>
        /// 次のレベルの生産量(1時間あたり).
        /// </summary>
        int NextLevelProducePerHour { get; }

        /// <summary>
        /// 次のレベルの兵士の配置可能数.
        /// </summary>
        System.Nullable<int> NextLevelSoldierCapacity { get; }
        
        /// <summary>
        /// 時短に必要なコスト.
        /// </summary>
        int CostShortenTime { get; }

        /// <summary>
        /// 時短の残り時間.
        /// </summary>
        long RemainShortenTime { get; }

        /// <summary>
        /// 時短に残り時間をセット.
        /// </summary>
        void ShortenTime();

        /// <summary>
        /// 時短用の残り時間をリセット.
        /// </summary>
        void ResetTime();

        /// <summary>
        /// 即撤去を行うためのGoldコスト.
        /// </summary>
        int RemoveGoldCost { get; }

        /// <summary>
        /// 即撤去を行うためのお金コスト.
        /// </summary>
        int RemoveMoneyCost { get; }
        
        /// <summary>
        /// 所属隊員の配置時間に掛ける係数.
        /// </summary>
        double SoldierPeriodFactor { get; }
        
        /// <summary>
        /// 所属隊員の配置コストに掛ける係数.
        /// </summary>
        double SoldierCostFactor { get; }
        
        /// <summary>
        /// 撤去時に返還される所属隊員配置コストに掛ける係数.
        /// </summary>
        double NextLevelSoldierCostFactor { get; }
        
        /// <summary>
        /// 最大レベル.
        /// </summary>
        int MaxLevel { get; }

        /// <summary>
        /// レベル上限解放に必要な技術.
        /// </summary>
        ITechnology LevelLimitTechnology { get; }
        
        /// <summary>
        /// 建築物が提供する文明年代
        /// </summary>
        int CivilizationAge { get; }

        /// <summary>
        /// 加算可能な文明経験値.
        /// </summary>
        bool IsReceivableCivExp();
        
        /// <summary>
        /// 加算された文明経験値.
        /// </summary>
        BuildingClasses.ResultCivilzationExp ReceiveCivilizationExp();
    }
}
