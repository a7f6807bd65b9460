/*
 * Answers building questions from master tables held in arrays, with nothing written back. Lookups
 * by an exact key, such as class and level, return the first matching row or null. Lookups by a
 * threshold, such as age, player level or destroyed count, keep rows at or below the value and
 * take the highest. Time-limited discounts are matched against a half-open window. Integer answers
 * use 0 to mean that nothing matched.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// City building master data. The tables are read once in the constructor and held for the
    /// lifetime of this object.
    /// </summary>
    public class BuildingMasterRepositorySqlite : IBuildingMasterRepository
    {
        /// <summary>
        /// Each array holds one whole table, and every query below scans its array linearly.
        /// </summary>
        private BuildingMaster[] buildings;
        private BuildingLevelMaster[] levels;
        private BuildingResourceStockMaster[] resourceStocks;
        private BuildingResourceGainMaster[] resourceGains;
        private BuildingSoldierTrainingTypeMaster[] trainingTypes;
        private BuildingSoldierTrainingLevelMaster[] trainingLevels;
        private BuildingSoldierStockMaster[] soldierStocks;
        private BuildingGraphicMaster[] graphics;
        private BuildingUnderlayGraphicMaster[] underlays;
        private BuildingLimitMaster[] limits;
        private BuildingDiscountMaster[] discounts;
        private BuildingTechnologyMaster[] technologies;
        private BuildingMarketplaceMaster[] marketplace;
        private CityExpandObjectCostMaster[] expandCosts;

        /// <summary>
        /// conn is used only during construction and is not kept, so later queries never touch the
        /// database.
        /// </summary>
        public BuildingMasterRepositorySqlite(IDbConnection conn)
        {
            buildings = BuildingMaster.LoadAll(conn, string.Empty).ToArray();
            levels = BuildingLevelMaster.LoadAll(conn, string.Empty).ToArray();
            resourceStocks = BuildingResourceStockMaster.LoadAll(conn, string.Empty).ToArray();
            resourceGains = BuildingResourceGainMaster.LoadAll(conn, string.Empty).ToArray();
            trainingTypes = BuildingSoldierTrainingTypeMaster.LoadAll(conn, string.Empty).ToArray();
            trainingLevels = BuildingSoldierTrainingLevelMaster.LoadAll(conn, string.Empty).ToArray();
            soldierStocks = BuildingSoldierStockMaster.LoadAll(conn, string.Empty).ToArray();
            graphics = BuildingGraphicMaster.LoadAll(conn, string.Empty).ToArray();
            underlays = BuildingUnderlayGraphicMaster.LoadAll(conn, string.Empty).ToArray();
            limits = BuildingLimitMaster.LoadAll(conn, string.Empty).ToArray();
            discounts = BuildingDiscountMaster.LoadAll(conn, string.Empty).ToArray();
            technologies = BuildingTechnologyMaster.LoadAll(conn, string.Empty).ToArray();
            marketplace = BuildingMarketplaceMaster.LoadAll(conn, string.Empty).ToArray();
            expandCosts = CityExpandObjectCostMaster.LoadAll(conn, string.Empty).ToArray();
        }

        public BuildingMaster GetBuildingClassMaster(int buildingClassId)
        {
            // Null when no class has that id.
            return buildings.FirstOrDefault(t => t.building_m_id == buildingClassId);
        }

        public IEnumerable<BuildingMaster> GetBuildingClassMasterList()
        {
            // Every class, in the order the table was loaded.
            return buildings;
        }

        public BuildingLevelMaster GetBuildingLevelMaster(int buildingClassId, int level)
        {
            // Null when that class has no row for that level, for example a level above its
            // maximum.
            return levels.FirstOrDefault(t => t.building_m_id == buildingClassId && t.building_level == level);
        }

        public BuildingLevelMaster GetBuildingMaxLevelMaster(int buildingClassId)
        {
            // Sorts the class's level rows from highest down and takes the first, so rows for
            // levels 1 to 5 give level 5. Null when the class has no levels.
            return levels.Where(t => t.building_m_id == buildingClassId).OrderByDescending(t => t.building_level).FirstOrDefault();
        }

        public BuildingResourceStockMaster GetBuildingResourceStockMaster(int buildingClassId, int level)
        {
            // Exact match on class and level; null when that pair has no row.
            return resourceStocks.FirstOrDefault(t => t.building_m_id == buildingClassId && t.building_level == level);
        }

        public BuildingResourceGainMaster GetBuildingResourceGainMaster(int buildingClassId, int level)
        {
            return resourceGains.FirstOrDefault(t => t.building_m_id == buildingClassId && t.building_level == level);
        }

        public BuildingSoldierTrainingTypeMaster GetBuildingSoldierTrainingTypeMaster(int building_m_id, int battle_soldier_m_id)
        {
            // Null when that building does not train that soldier.
            return trainingTypes.FirstOrDefault(t => t.building_m_id == building_m_id && t.battle_soldier_m_id == battle_soldier_m_id);
        }

        public IEnumerable<BuildingSoldierTrainingTypeMaster> GetBuildingSoldierTrainingTypeMasterList(int building_m_id)
        {
            // Empty when the building trains no soldiers.
            return trainingTypes.Where(t => t.building_m_id == building_m_id);
        }

        public BuildingSoldierTrainingLevelMaster GetBuildingSoldierTrainingLevelMaster(int building_m_id, int building_level)
        {
            return trainingLevels.FirstOrDefault(t => t.building_m_id == building_m_id && t.building_level == building_level);
        }

        public BuildingSoldierStockMaster GetBuildingSoldierStockMaster(int building_m_id, int building_level)
        {
            return soldierStocks.FirstOrDefault(t => t.building_m_id == building_m_id && t.building_level == building_level);
        }

        /// <summary>
        /// The graphic of the highest age not above the given one.
        /// </summary>
        public BuildingGraphicMaster GetBuildingGraphicMaster(int building_m_id, int age)
        {
            // With graphics for ages 1, 3 and 5, asking for age 4 gives the age 3 graphic; an age
            // below the lowest gives null.
            return graphics.Where(t => t.building_m_id == building_m_id && t.age <= age).OrderByDescending(t => t.age).FirstOrDefault();
        }

        /// <summary>
        /// Null when the building has no underlay for that civilization up to that age.
        /// </summary>
        public BuildingUnderlayGraphicMaster GetBuildingUnderlayGraphicMaster(int building_m_id, int civilization_m_id, int age)
        {
            // Same rule as the graphic lookup, except the civilization must also match.
            return underlays.Where(t => t.building_m_id == building_m_id && t.civilization_m_id == civilization_m_id && t.age <= age).OrderByDescending(t => t.age).FirstOrDefault();
        }

        /// <summary>
        /// The row of the highest minimum player level that the player has reached.
        /// </summary>
        public BuildingLimitMaster GetBuildingLimitMaster(int buildingClassId, int player_level)
        {
            // With rows at player levels 1, 10 and 20, player level 15 gives the level 10 row; a
            // player below every row gets null.
            return limits.Where(t => t.building_m_id == buildingClassId && t.min_player_level <= player_level).OrderByDescending(t => t.min_player_level).FirstOrDefault();
        }

        public int? GetBuildingLimitOpenNextLevel(int buildingClassId, int player_level)
        {
            // The lowest minimum level still above the player's: with rows at 1, 10 and 20, player
            // level 15 gives 20. Null once the player has passed every row.
            var next = limits.Where(t => t.building_m_id == buildingClassId && t.min_player_level > player_level).OrderBy(t => t.min_player_level).FirstOrDefault();
            return next != null ? next.min_player_level : (int?)null;
        }

        /// <summary>
        /// A discount without a civilization applies to every civilization.
        /// </summary>
        public BuildingDiscountMaster GetBuildingDiscountMaster(int building_m_id, int civilization_m_id, long time)
        {
            // The start is inclusive and the end exclusive, so a time equal to discount_end is
            // outside the window. When several rows match, the first in table order wins.
            return discounts.FirstOrDefault(t => t.building_m_id == building_m_id
                && (!t.civilization_m_id.HasValue || t.civilization_m_id.Value == civilization_m_id)
                && t.discount_start <= time && time < t.discount_end);
        }

        public IEnumerable<BuildingTechnologyMaster> GetSortedBuildingTechnologyMasterList(int building_m_id)
        {
            // Sorted by the building level each technology needs, lowest first.
            return technologies.Where(t => t.building_m_id == building_m_id).OrderBy(t => t.building_level_limit);
        }

        public BuildingTechnologyMaster GetBuildingTechnology(int technology_m_id)
        {
            return technologies.FirstOrDefault(t => t.technology_m_id == technology_m_id);
        }

        /// <summary>
        /// The first building class, by id, that trains the soldier.
        /// </summary>
        public int GetBuildingClassIdForCost(int battle_soldier_m_id)
        {
            // FirstOrDefault on an int sequence gives 0 when no class trains the soldier, so 0
            // means none was found.
            return trainingTypes.Where(t => t.battle_soldier_m_id == battle_soldier_m_id).OrderBy(t => t.building_m_id).Select(t => t.building_m_id).FirstOrDefault();
        }

        public int GetBuildingClassIdForPeriod(int battle_soldier_m_id)
        {
            // Uses the same lookup as the cost, so the two answers always agree.
            return GetBuildingClassIdForCost(battle_soldier_m_id);
        }

        /// <summary>
        /// 0 when the marketplace does not trade that pair.
        /// </summary>
        public int GetBuildingMarketPlaceTradeRate(int givingType, int takingType)
        {
            // The enum fields are cast to int so they can be compared with the integer arguments.
            var rate = marketplace.FirstOrDefault(t => (int)t.giving_type == givingType && (int)t.taking_type == takingType);
            return rate != null ? rate.trade_rate : 0;
        }

        /// <summary>
        /// The row of the highest destroyed count reached, for an object of that size.
        /// </summary>
        public CityExpandObjectCostMaster GetCityExpandObjectCostMaster(int expand_object_destroyed_count, int size_x, int size_y)
        {
            // With rows at destroyed counts 0, 5 and 10, seven destroyed gives the count 5 row.
            // Both size axes must match exactly.
            return expandCosts.Where(t => t.size_x == size_x && t.size_y == size_y && t.destroyed_count <= expand_object_destroyed_count).OrderByDescending(t => t.destroyed_count).FirstOrDefault();
        }
    }
}
