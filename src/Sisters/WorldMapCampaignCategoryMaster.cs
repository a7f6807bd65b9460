/*
 * Maps rows of world_map_campaign_category_m to immutable objects. LoadAll runs a SELECT of three
 * columns, optionally filtered, and yields one instance per row while its reader is open. Name
 * passes the stored name through Localizer.Translate on each read, while ToString shows the raw
 * stored value.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of world_map_campaign_category_m.
    /// </summary>
    public class WorldMapCampaignCategoryMaster
    {
        private const string SELECT_STMT = "SELECT campaign_category_id, name, sort FROM world_map_campaign_category_m";

        public readonly int campaign_category_id;

        public readonly string name;

        public readonly int sort;

        public WorldMapCampaignCategoryMaster(
                int campaign_category_id,
                string name,
                int sort)
        {
            this.campaign_category_id = campaign_category_id;
            this.name = name;
            this.sort = sort;
        }

        /// <summary>
        /// An iterator: the command only runs once enumeration starts, so the connection must stay
        /// open until it ends. The reader and command are disposed when enumeration finishes or the
        /// enumerator is disposed. The default empty whereClause selects every row; any other text
        /// is appended after " WHERE ".
        /// </summary>
        public static IEnumerable<WorldMapCampaignCategoryMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // Values are read by column position in SELECT_STMT order, so editing the
                        // SELECT means editing these indexes too. A NULL name becomes null.
                        yield return new WorldMapCampaignCategoryMaster(
                            reader.GetInt32(0),
                            reader.IsDBNull(1) ? null : reader.GetString(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }

        public string Name { get { return Localizer.Translate(this.name); } }

        public override string ToString()
        {
            return "WorldMapCampaignCategoryMaster(campaign_category_id=" + campaign_category_id + ", name=" + name + ", sort=" + sort + ")";
        }
    }
}
