/*
 * Serves world map and campaign master rows from arrays filled at construction. Categories are
 * sorted by sort value, and scenarios by sort value then scenario id, when they are loaded. The
 * first, last, listed and next-uncleared scenario lookups therefore all follow that order. The
 * other tables keep the order LoadAll returned. Single-row lookups return the first match or null,
 * and list lookups return an empty sequence when nothing matches.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// World map and campaign master data. The tables are read once in the constructor and held
    /// for the lifetime of this object.
    /// </summary>
    public class CampaignMasterRepositorySqlite : ICampaignMasterRepository
    {
        private WorldMapCampaignCategoryMaster[] categories;
        private WorldMapCampaignCategoryPositionMaster[] positions;
        private WorldMapCampaignScenarioMaster[] scenarios;
        private WorldMapGraphicMaster[] graphics;
        private WorldMapTreasureMaster[] treasures;
        private CampaignLevelMaster[] levels;
        private CampaignRewardMaster[] rewards;
        private CampaignReinforcementMaster[] reinforcements;
        private CampaignWinConditionPackMaster[] winPacks;
        private CampaignLoseConditionPackMaster[] losePacks;
        private CampaignConditionMaster[] conditions;

        public CampaignMasterRepositorySqlite(IDbConnection conn)
        {
            // Sorted once here so the category list comes back in sort order without sorting on
            // each call.
            categories = WorldMapCampaignCategoryMaster.LoadAll(conn, string.Empty).OrderBy(t => t.sort).ToArray();
            positions = WorldMapCampaignCategoryPositionMaster.LoadAll(conn, string.Empty).ToArray();
            // ThenBy fixes the order when two scenarios share a sort value: with sort 1 for
            // scenario ids 12 and 10, id 10 comes first.
            scenarios = WorldMapCampaignScenarioMaster.LoadAll(conn, string.Empty).OrderBy(t => t.sort).ThenBy(t => t.campaign_scenario_id).ToArray();
            graphics = WorldMapGraphicMaster.LoadAll(conn, string.Empty).ToArray();
            treasures = WorldMapTreasureMaster.LoadAll(conn, string.Empty).ToArray();
            levels = CampaignLevelMaster.LoadAll(conn, string.Empty).ToArray();
            rewards = CampaignRewardMaster.LoadAll(conn, string.Empty).ToArray();
            reinforcements = CampaignReinforcementMaster.LoadAll(conn, string.Empty).ToArray();
            winPacks = CampaignWinConditionPackMaster.LoadAll(conn, string.Empty).ToArray();
            losePacks = CampaignLoseConditionPackMaster.LoadAll(conn, string.Empty).ToArray();
            conditions = CampaignConditionMaster.LoadAll(conn, string.Empty).ToArray();
        }

        public IEnumerable<WorldMapCampaignCategoryMaster> GetWorldMapCampaignCategoryMasterList()
        {
            // Returns the sorted array itself.
            return categories;
        }

        public WorldMapCampaignCategoryMaster GetWorldMapCampaignCategoryMaster(int campaign_category_id)
        {
            return categories.FirstOrDefault(t => t.campaign_category_id == campaign_category_id);
        }

        public WorldMapCampaignCategoryPositionMaster GetWorldMapCampaignCategoryPositionMaster(int id)
        {
            return positions.FirstOrDefault(t => t.id == id);
        }

        public IEnumerable<WorldMapCampaignCategoryPositionMaster> GetWorldMapCampaignCategoryPositionMasterList(int campaign_category_id, WorldMapPositionType positionType)
        {
            // Empty when the category has no positions of that type.
            return positions.Where(t => t.campaign_category_id == campaign_category_id && t.position_type == positionType);
        }

        /// <summary>
        /// Scenarios come in their sort order, here and in the methods below.
        /// </summary>
        public IEnumerable<WorldMapCampaignScenarioMaster> GetWorldMapCampaignScenarioMasterList(int campaign_category_id)
        {
            return scenarios.Where(t => t.campaign_category_id == campaign_category_id);
        }

        public WorldMapCampaignScenarioMaster GetWorldMapCampaignLastScenarioMaster()
        {
            // The last scenario in sort order, which need not be the highest id; null when the
            // table is empty.
            return scenarios.LastOrDefault();
        }

        public WorldMapCampaignScenarioMaster GetWorldMapCampaignScenarioMaster(int campaign_scenario_id)
        {
            // Matches campaign_scenario_id, unlike GetWorldMapScenarioMaster, which matches the
            // row id.
            return scenarios.FirstOrDefault(t => t.campaign_scenario_id == campaign_scenario_id);
        }

        public WorldMapCampaignScenarioMaster GetWorldMapScenarioMaster(int m_id)
        {
            return scenarios.FirstOrDefault(t => t.id == m_id);
        }

        public WorldMapCampaignScenarioMaster GetFirstScenarioMaster()
        {
            // First in sort order; null on an empty table.
            return scenarios.FirstOrDefault();
        }

        public int GetScenarioCount()
        {
            // Counts the scenarios of every category together.
            return scenarios.Length;
        }

        /// <summary>
        /// Null when every scenario is cleared.
        /// </summary>
        public WorldMapCampaignScenarioMaster GetUnclearedIDLeast(IList<CampaignStatus> cleared)
        {
            // Walks scenarios in sort order and returns the first whose scenario id is absent from
            // cleared. With scenarios 1, 2 and 3 in that order and 1 and 3 cleared, it returns 2.
            // Each scenario scans the whole cleared list, and a null list throws once any scenario
            // is checked.
            return scenarios.FirstOrDefault(t => !cleared.Any(c => c.campaign_scenario_id == t.campaign_scenario_id));
        }

        public WorldMapGraphicMaster GetWorldMapGraphicMaster(int id)
        {
            return graphics.FirstOrDefault(t => t.id == id);
        }

        public WorldMapTreasureMaster GetWorldMapTreasureMaster(GameElementType game_element_type)
        {
            // The first treasure for that element type; null when there is none.
            return treasures.FirstOrDefault(t => t.game_element_type == game_element_type);
        }

        public IEnumerable<WorldMapGraphicMaster> GetWorldMapGraphicMasterList(WorldMapGraphicType graphic_type)
        {
            return graphics.Where(t => t.graphic_type == graphic_type);
        }

        public CampaignLevelMaster GetCampaignLevelMaster(int campaign_scenario_id, CampaignDifficulty difficulty)
        {
            // The first row matching both the scenario and the difficulty; null when the pair is
            // absent.
            return levels.FirstOrDefault(t => t.campaign_scenario_id == campaign_scenario_id && t.difficulty == difficulty);
        }

        public IEnumerable<CampaignRewardMaster> GetCampaignRewardMasterList(int campaign_scenario_id, CampaignDifficulty difficulty, bool is_first)
        {
            // is_first must match exactly, so rows with different is_first values never appear in
            // the same list.
            return rewards.Where(t => t.campaign_scenario_id == campaign_scenario_id && t.difficulty == difficulty && t.is_first == is_first);
        }

        public CampaignRewardMaster GetRewardMaster(int m_id)
        {
            return rewards.FirstOrDefault(t => t.id == m_id);
        }

        public IEnumerable<CampaignReinforcementMaster> GetEnemyReinforcementMaster(int id)
        {
            // Sorted by order_id so the reinforcements come in their set order.
            return reinforcements.Where(t => t.reinforcement_id == id).OrderBy(t => t.order_id);
        }

        public IEnumerable<CampaignWinConditionPackMaster> GetCampaignWinConditionPackMaster(int winConditionPackId)
        {
            // Every row of the pack; empty when the id is unknown.
            return winPacks.Where(t => t.win_condition_pack_id == winConditionPackId);
        }

        public IEnumerable<CampaignLoseConditionPackMaster> GetCampaignLoseConditionPackMaster(int loseConditionPackId)
        {
            // Every row of the pack; empty when the id is unknown.
            return losePacks.Where(t => t.lose_condition_pack_id == loseConditionPackId);
        }

        public CampaignConditionMaster GetCampaignConditionMaster(int id)
        {
            return conditions.FirstOrDefault(t => t.id == id);
        }

        public IEnumerable<CampaignRewardMaster> GetTechnologyRewardMasterList()
        {
            // Every reward that grants a technology, across all scenarios and difficulties.
            return rewards.Where(t => t.game_element_type == GameElementType.technology);
        }
    }
}
