/*
 * Maps rows of world_map_campaign_scenario_m: each scenario has its own id, a
 * campaign_scenario_id, the category it belongs to, a name, a sort value and map coordinates.
 * LoadAll queries the table, optionally filtered, and yields read-only instances one row at a
 * time. Name translates the stored name when read.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of world_map_campaign_scenario_m.
    /// </summary>
    public class WorldMapCampaignScenarioMaster
    {
        /// <summary>
        /// Seven columns whose order fixes the ordinals 0 to 6 used when building each instance.
        /// </summary>
        private const string SELECT_STMT = "SELECT id, campaign_scenario_id, campaign_category_id, name, sort, x, y FROM world_map_campaign_scenario_m";

        public readonly int id;

        public readonly int campaign_scenario_id;

        public readonly int campaign_category_id;

        public readonly string name;

        public readonly int sort;

        public readonly int x;

        public readonly int y;

        public WorldMapCampaignScenarioMaster(
                int id,
                int campaign_scenario_id,
                int campaign_category_id,
                string name,
                int sort,
                int x,
                int y)
        {
            this.id = id;
            this.campaign_scenario_id = campaign_scenario_id;
            this.campaign_category_id = campaign_category_id;
            this.name = name;
            this.sort = sort;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Deferred like the other master loaders: the query runs on first enumeration, and the
        /// command and reader are released when enumeration completes or stops. An empty
        /// whereClause selects all rows; otherwise it is appended after " WHERE ".
        /// </summary>
        public static IEnumerable<WorldMapCampaignScenarioMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }

                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Only the name column, at ordinal 3, is checked for NULL; it becomes
                        // null. The other six columns are read as Int32 by position.
                        yield return new WorldMapCampaignScenarioMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.IsDBNull(3) ? null : reader.GetString(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5),
                            reader.GetInt32(6));
                    }
                }
            }
        }

        /// <summary>
        /// Each read calls Localizer.Translate on the stored name, so the result follows the
        /// current translation rather than being cached.
        /// </summary>
        public string Name { get { return Localizer.Translate(this.name); } }

        public override string ToString()
        {
            return "WorldMapCampaignScenarioMaster(id=" + id + ", campaign_scenario_id=" + campaign_scenario_id + ", campaign_category_id=" + campaign_category_id + ", name=" + name + ", sort=" + sort + ", x=" + x + ", y=" + y + ")";
        }
    }
}
