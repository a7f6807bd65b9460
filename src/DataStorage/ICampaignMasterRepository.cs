/*
 * Reads campaign master data: world map categories and their positions, scenarios by category or
 * id, the first and last scenarios, and the scenario count. It also reads graphics and treasures,
 * difficulty levels, rewards, enemy reinforcements, win and lose condition packs, single
 * conditions and technology rewards.
 */
namespace DataStorage
{
	using System.Collections.Generic;
	using Sisters;

	public interface ICampaignMasterRepository
	{
		IEnumerable<WorldMapCampaignCategoryMaster> GetWorldMapCampaignCategoryMasterList();
		WorldMapCampaignCategoryMaster GetWorldMapCampaignCategoryMaster(int campaign_category_id);

		WorldMapCampaignCategoryPositionMaster GetWorldMapCampaignCategoryPositionMaster(int id);
		IEnumerable<WorldMapCampaignCategoryPositionMaster> GetWorldMapCampaignCategoryPositionMasterList(int campaign_category_id, WorldMapPositionType positionType);

		IEnumerable<WorldMapCampaignScenarioMaster> GetWorldMapCampaignScenarioMasterList(int campaign_category_id);
		/// <summary>
		/// Neither this nor GetFirstScenarioMaster takes a key, so both answer for the whole
		/// scenario set.
		/// </summary>
		WorldMapCampaignScenarioMaster GetWorldMapCampaignLastScenarioMaster();
		/// <summary>
		/// Keep this apart from GetWorldMapScenarioMaster: both return a scenario master for an
		/// int, but this one is keyed by campaign_scenario_id and the other by m_id.
		/// </summary>
		WorldMapCampaignScenarioMaster GetWorldMapCampaignScenarioMaster(int campaign_scenario_id);
		WorldMapCampaignScenarioMaster GetWorldMapScenarioMaster(int m_id);

		WorldMapCampaignScenarioMaster GetFirstScenarioMaster();
		
		int GetScenarioCount();

		/// <summary>
		/// Takes the caller's list of CampaignStatus values and returns a single scenario master.
		/// </summary>
		WorldMapCampaignScenarioMaster GetUnclearedIDLeast(IList<CampaignStatus> cleared);

		WorldMapGraphicMaster GetWorldMapGraphicMaster(int id);
		WorldMapTreasureMaster GetWorldMapTreasureMaster(GameElementType game_element_type);

		IEnumerable<WorldMapGraphicMaster> GetWorldMapGraphicMasterList(WorldMapGraphicType graphic_type);
		
		CampaignLevelMaster GetCampaignLevelMaster(int campaign_scenario_id, CampaignDifficulty difficulty);

		/// <summary>
		/// is_first is a third key beside scenario and difficulty, so the same scenario and
		/// difficulty can yield different reward lists.
		/// </summary>
		IEnumerable<CampaignRewardMaster> GetCampaignRewardMasterList(int campaign_scenario_id, CampaignDifficulty difficulty, bool is_first);
		CampaignRewardMaster GetRewardMaster(int m_id);

		IEnumerable<CampaignReinforcementMaster> GetEnemyReinforcementMaster(int id);
		/// <summary>
		/// Win and lose conditions come as sequences of pack entries by pack id, while
		/// GetCampaignConditionMaster returns one condition by its own id.
		/// </summary>
		IEnumerable<CampaignWinConditionPackMaster> GetCampaignWinConditionPackMaster(int winConditionPackId);
		IEnumerable<CampaignLoseConditionPackMaster> GetCampaignLoseConditionPackMaster(int loseConditionPackId);
		CampaignConditionMaster GetCampaignConditionMaster(int id);
		IEnumerable<CampaignRewardMaster> GetTechnologyRewardMasterList();
	}
}
