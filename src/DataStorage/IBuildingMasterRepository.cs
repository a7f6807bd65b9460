/*
 * Reads building master data, mostly keyed by building id and level. It covers class and level
 * records including the maximum level, resource stock and gain, soldier training types and levels,
 * and soldier stock. It also covers graphics by age and civilization, limits by player level,
 * time-based discounts, technologies and city expansion costs. Results come back as single
 * records, sequences, plain ints or a nullable int, depending on the query.
 */
namespace DataStorage
{
	using System.Collections.Generic;
	using Sisters;

	public interface IBuildingMasterRepository
	{
		BuildingMaster GetBuildingClassMaster(int buildingClassId);
		IEnumerable<BuildingMaster> GetBuildingClassMasterList();

		BuildingLevelMaster GetBuildingLevelMaster(int buildingClassId, int level);
		/// <summary>
		/// Needs only the class id, unlike GetBuildingLevelMaster, which also takes the level.
		/// </summary>
		BuildingLevelMaster GetBuildingMaxLevelMaster(int buildingClassId);
		BuildingResourceStockMaster GetBuildingResourceStockMaster(int buildingClassId, int level);
		BuildingResourceGainMaster GetBuildingResourceGainMaster(int buildingClassId, int level);

		BuildingSoldierTrainingTypeMaster GetBuildingSoldierTrainingTypeMaster(int building_m_id, int battle_soldier_m_id);
		IEnumerable<BuildingSoldierTrainingTypeMaster> GetBuildingSoldierTrainingTypeMasterList(int building_m_id);

		BuildingSoldierTrainingLevelMaster GetBuildingSoldierTrainingLevelMaster(int building_m_id, int building_level);

		BuildingSoldierStockMaster GetBuildingSoldierStockMaster(int building_m_id, int building_level);

		BuildingGraphicMaster GetBuildingGraphicMaster(int building_m_id, int age);
		BuildingUnderlayGraphicMaster GetBuildingUnderlayGraphicMaster(int building_m_id, int civilization_m_id, int age);

		BuildingLimitMaster GetBuildingLimitMaster(int buildingClassId, int player_level);
		/// <summary>
		/// Returns a nullable int, so callers must handle null as well as a level number.
		/// </summary>
		int? GetBuildingLimitOpenNextLevel(int buildingClassId, int player_level);

		/// <summary>
		/// The long time value is passed with the building and civilization ids, so the discount
		/// found can differ for the same building at different times.
		/// </summary>
		BuildingDiscountMaster GetBuildingDiscountMaster(int building_m_id, int civilization_m_id, long time);

		IEnumerable<BuildingTechnologyMaster> GetSortedBuildingTechnologyMasterList(int building_m_id);

		BuildingTechnologyMaster GetBuildingTechnology(int technology_m_id);

		/// <summary>
		/// This lookup and GetBuildingClassIdForPeriod both map a soldier master id to a building
		/// class id, one for cost and one for period, so callers must pick the one that matches
		/// their purpose.
		/// </summary>
		int GetBuildingClassIdForCost(int battle_soldier_m_id);
		int GetBuildingClassIdForPeriod(int battle_soldier_m_id);

		/// <summary>
		/// giving comes first and taking second, so swapping them asks for the opposite trade.
		/// </summary>
		int GetBuildingMarketPlaceTradeRate(int givingType, int takingType);

		/// <summary>
		/// The cost is keyed by how many expand objects have been destroyed and by the object's x
		/// and y size, so the same size can cost differently as the count grows.
		/// </summary>
		CityExpandObjectCostMaster GetCityExpandObjectCostMaster(int expand_object_destroyed_count, int size_x, int size_y);
	}
}
