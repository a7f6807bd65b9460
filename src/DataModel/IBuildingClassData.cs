/*
 * Describes one building class as offered to the player. It covers identity and text, build cost
 * in resources or virtual money, build time, and built versus allowed counts. It also holds
 * category and sound names, capacity and production figures, and per-soldier time and cost
 * factors. Every property is read-only; the single method, MarkAsReadBuildingList, pairs with the
 * IsNew flag.
 */
using Sisters;
// ReSharper disable once RedundantUsingDirective

// ReSharper disable once CheckNamespace
namespace DataModel
{
    public interface IBuildingClassData
    {
        int BuildingClassID { get; }
        string Name { get; }
        string Description { get; }
        string ShortDescription { get; }
        bool IsDiscounted { get; }
        int DiscountedPeriod { get; }
        bool IsCharged { get; }
        int CostVirtualMoneyBuild { get; }
        ResourceSet CostBuild { get; }
        
        /// <summary>
        /// 建築時間.
        /// </summary>
        int PeriodBuild { get; }
        
        /// <summary>
        /// 建築済みの数.
        /// </summary>
        int NumBuilt { get; }
        
        /// <summary>
        /// 建築可能数.
        /// </summary>
        int LimitNum { get; }

        /// <summary>
        /// 必要レベルが上がることで開放される建築数の最大値.
        /// </summary>
        int? LimitOpenNextLevel { get; }

        BuildingCategory BuildingCategory { get; }
        string SelectSE { get; }
        string AmbientSE { get; }
        int SortID { get; }
        int StorageCapacity { get; }
        int SoldierCapacity { get; }
        int PeriodFillStorage { get; }
        int ProducePerHour { get; }
        double StorageSpeedFactor { get; }

        /// <summary>
        /// Nullable, so callers must handle a missing value, as with LimitOpenNextLevel.
        /// </summary>
        ResourceSet? StockerCapacity { get; }
        int LimitTraining { get; }
        bool IsNew { get; }
        void MarkAsReadBuildingList();
        
        /// <summary>
        /// Factor applied to soldier placement time, alongside SoldierCostFactor for cost.
        /// </summary>
        double SoldierPeriodFactor { get; }
        
        double SoldierCostFactor { get; }

        int MaxLevel { get; }
    }
}
