/*
 * Describes one building class, identified only by its id, for building lists and detail screens.
 * Nothing is cached except the id, so every property read queries G.buildingMRepos, G.city,
 * G.playerService or the static City, BuildingUtil and ProduceSoldierBuilding helpers again, and
 * the values follow the player's current level and technology state. Most capacity, production and
 * soldier figures are read from the level-1 masters. The soldier period and cost factors depend on
 * BuildingCategory, and MaxLevel comes from the technology tree.
 */
using Sisters;
using DataModel;
using ResourceSet = DataModel.ResourceSet;
using ResourceType = Sisters.ResourceType;

namespace DataModelImplements
{
	public class BuildingClassData : IBuildingClassData
	{

        public BuildingClassData(int building_m_id)
        {
            this.BuildingClassID = building_m_id;
        }

        public int BuildingClassID { get; private set; }

        /// <summary>
        /// Fetched again from the repository on each access, so the properties built on it also
        /// re-query each time.
        /// </summary>
        private BuildingMaster BuildingMaster { get { return G.buildingMRepos.GetBuildingClassMaster(this.BuildingClassID); } }

        private BuildingLevelMaster BuildingLevelMaster
        {
            get
            {
                // Level 1 is always requested, so Description, ShortDescription and PeriodBuild
                // describe the building as it is first built.
                return G.buildingMRepos.GetBuildingLevelMaster(this.BuildingClassID, 1);
            }
        }

        private int civID { get { return G.playerCivilization.CurrentCivilization.CivilizationID; } }

        public string Name { get { return this.BuildingMaster.Name; } }

        public string Description { get { return this.BuildingLevelMaster.Description; } }

        public string ShortDescription { get { return this.BuildingLevelMaster.ShortDescription; } }

        public bool IsCharged
        {
            get
            {
                // Any nonzero money cost counts as charged, whatever its sign.
                return this.CostVirtualMoneyBuild != 0;
            }
        }

        public int CostVirtualMoneyBuild
        {
            get
            {
                // CostBuild passes the same 0 second argument, so the money cost and the resource
                // cost refer to the same case.
                return City.GetCostMoneyBuild(this.BuildingClassID, 0);
            }
        }

        public ResourceSet CostBuild
        {
            get
            {
                return City.GetCostResourceBuild(this.BuildingClassID, 0);
            }
        }

        public int PeriodBuild { get { return this.BuildingLevelMaster.PeriodBuild; } }

        public int NumBuilt { get{ return G.city.GetNumberBuilt(this.BuildingClassID); } }
        public int LimitNum {
            get{
                // The limit is looked up for the player's current level. When there is no limit
                // master for that level, the limit is 0.
                var master = G.buildingMRepos.GetBuildingLimitMaster(this.BuildingClassID, G.playerService.Level);
                return master != null ? master.build_limit : 0;
            }
        }
        public int? LimitOpenNextLevel { get{ return G.buildingMRepos.GetBuildingLimitOpenNextLevel(this.BuildingClassID, G.playerService.Level); } }

        public BuildingCategory BuildingCategory { get { return this.BuildingMaster.building_category; } }

        public string SelectSE { get { return this.BuildingMaster.select_se; } }

        public string AmbientSE { get { return this.BuildingMaster.ambient_se; } }

        public int SortID { get { return this.BuildingMaster.sort; } }

        public int StorageCapacity 
        {
            get
            {
                // Storage capacity comes from the pool_amount of the level-1 resource-gain master.
                // A building with no such master reports 0.
                var master = G.buildingMRepos.GetBuildingResourceGainMaster(this.BuildingClassID, 1);
                if(master != null)
                {
                    return master.pool_amount;
                }
                return 0;
            }
        }

        public int SoldierCapacity 
        {
            get
            {
                var master = G.buildingMRepos.GetBuildingSoldierStockMaster(this.BuildingClassID, 1);
                // A building with no level-1 soldier stock master reports a capacity of 0.
                return master != null ? master.capacity : 0;
            }
        }

        public double StorageSpeedFactor
        {
            get
            {
                // A building that gains no resource type gets a factor of 0, and ProducePerHour
                // and PeriodFillStorage then receive that 0.
                if (BuildingMaster.gain_resource_type == null)
                {
                    return 0;
                }
                return BuildingUtil.GetStorageSpeedFactor((ResourceType)BuildingMaster.gain_resource_type);
            }
        }

        /// <summary>
        /// Math.Round with no mode rounds halves to the even number, so 12.5 becomes 12 and 13.5
        /// becomes 14.
        /// </summary>
        public int ProducePerHour { get { return (int)System.Math.Round(BuildingUtil.ProducePerHourCalculation(this.BuildingClassID, 1, this.StorageSpeedFactor)); } }

        public int PeriodFillStorage { get { return BuildingUtil.PeriodFillStorageCalculation(this.BuildingClassID, 1, this.StorageSpeedFactor); } }

        public ResourceSet? StockerCapacity
        {
            get
            {
                // Returns null when the class has no level-1 resource stock master. Otherwise the
                // set is built in food, wood, stone, gold order.
                var master = G.buildingMRepos.GetBuildingResourceStockMaster(this.BuildingClassID, 1);
                if (master == null)
                {
                    return null;
                }
                return new ResourceSet(master.food, master.wood, master.stone, master.gold);
            }
        }

        public int LimitTraining
        {
            get
            {
                var master = G.buildingMRepos.GetBuildingSoldierTrainingLevelMaster(this.BuildingClassID, 1);
                // A building with no level-1 training master reports 0 simultaneous trainings.
                return master != null ? master.simultaneously_training_count : 0;
            }
        }

        public bool IsDiscounted { get { return City.IsDiscounted(this.BuildingClassID); } }

        public int DiscountedPeriod { get { return City.DiscountedPeriod(this.BuildingClassID); } }

        /// <summary>
        /// A building stays new until MarkAsReadBuildingList records its id through
        /// G.city.ReadBuilding.
        /// </summary>
        public bool IsNew { get { return !G.city.HasReadBuilding(BuildingClassID); } }

        public void MarkAsReadBuildingList() 
        {
            G.city.ReadBuilding(BuildingClassID);
        }

        public double SoldierPeriodFactor
        {
            get
            {
                // Only the four soldier-producing categories map to a soldier type. Every other
                // category gets 0.0.
                switch (this.BuildingCategory)
                {
                    case Sisters.BuildingCategory.produce_soldier_militia:
                        return ProduceSoldierBuilding.GetPeriodFactor(SoldierType.militia);
                    case Sisters.BuildingCategory.produce_soldier_spearman:
                        return ProduceSoldierBuilding.GetPeriodFactor(SoldierType.spear_man);
                    case Sisters.BuildingCategory.produce_soldier_cavalry:
                        return ProduceSoldierBuilding.GetPeriodFactor(SoldierType.cavalry);
                    case Sisters.BuildingCategory.produce_soldier_archer:
                        return ProduceSoldierBuilding.GetPeriodFactor(SoldierType.archer);

                    default:
                        return 0.0;
                }
            }
        }

        public double SoldierCostFactor
        {
            get
            {
                // The level-1 cost rate, converted by Permillion.ToRate, is added to the
                // additional factor of the matching soldier type.
                var costResourceRate = Permillion.ToRate(ProduceSoldierBuilding.cost_resource_rate(this.BuildingClassID, 1));
                double costAdditionalFactor;
                switch (this.BuildingCategory)
                {
                    case Sisters.BuildingCategory.produce_soldier_militia:
                        costAdditionalFactor = ProduceSoldierBuilding.GetCostAdditionalFactor(SoldierType.militia) + costResourceRate;
                        break;
                    case Sisters.BuildingCategory.produce_soldier_spearman:
                        costAdditionalFactor = ProduceSoldierBuilding.GetCostAdditionalFactor(SoldierType.spear_man) + costResourceRate;
                        break;
                    case Sisters.BuildingCategory.produce_soldier_cavalry:
                        costAdditionalFactor = ProduceSoldierBuilding.GetCostAdditionalFactor(SoldierType.cavalry) + costResourceRate;
                        break;
                    case Sisters.BuildingCategory.produce_soldier_archer:
                        costAdditionalFactor = ProduceSoldierBuilding.GetCostAdditionalFactor(SoldierType.archer) + costResourceRate;
                        break;
                    default:
                        costAdditionalFactor = 0.0;
                        break;
                }
                // The result is 1 minus the combined factor, floored at 0. For example, 0.2 + 0.1
                // = 0.3 gives 0.7, 1.2 gives 0.0, and a negative combined factor such as -0.1
                // gives 1.1.
                return costAdditionalFactor > 1.0 ? 0.0 : 1.0 - costAdditionalFactor;
            }
        }

        public int MaxLevel
        {
            get
            {
                // Walks the technology masters in the order the repository returns them. Each
                // unlocked technology sets lev to its building_level_limit, and the walk stops at
                // the first locked one. For unlocked(3), locked(5), unlocked(7) the result is 3,
                // and an empty list gives 1.
                int lev = 1;
                var masters = G.buildingMRepos.GetSortedBuildingTechnologyMasterList(BuildingClassID);
                foreach (var master in masters)
                {
                    var tech = G.technologyTree.GetTechnology(master.technology_m_id);
                    if (tech.IsUnlocked)
                    {
                        lev = master.building_level_limit;
                    }
                    else
                    {
                        return lev;
                    }
                }

                return lev;
            }
        }
    }
}
