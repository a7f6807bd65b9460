/*
 * Maps rows of world_map_campaign_category_position_m, each linking a campaign category to a
 * position type and integer x, y coordinates. LoadAll builds the query from SELECT_STMT and an
 * optional filter and yields one read-only instance per row as the caller enumerates.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of world_map_campaign_category_position_m.
    /// </summary>
    public class WorldMapCampaignCategoryPositionMaster
    {
        /// <summary>
        /// The column order here fixes the ordinals 0 to 4 that LoadAll reads, so the two must
        /// change together.
        /// </summary>
        private const string SELECT_STMT = "SELECT id, campaign_category_id, position_type, x, y FROM world_map_campaign_category_position_m";

        public readonly int id;

        public readonly int campaign_category_id;

        public readonly WorldMapPositionType position_type;

        public readonly int x;

        public readonly int y;

        public WorldMapCampaignCategoryPositionMaster(
                int id,
                int campaign_category_id,
                WorldMapPositionType position_type,
                int x,
                int y)
        {
            this.id = id;
            this.campaign_category_id = campaign_category_id;
            this.position_type = position_type;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Lazy: nothing runs until enumeration, and the reader and command live until it ends or
        /// is disposed, so the connection must stay open meanwhile. An empty whereClause gives
        /// every row, otherwise the text follows " WHERE ".
        /// </summary>
        public static IEnumerable<WorldMapCampaignCategoryPositionMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // position_type is stored as an integer and cast straight to
                        // WorldMapPositionType. A number with no named member still casts, giving
                        // an unnamed enum value.
                        yield return new WorldMapCampaignCategoryPositionMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            (WorldMapPositionType)reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "WorldMapCampaignCategoryPositionMaster(id=" + id + ", campaign_category_id=" + campaign_category_id + ", position_type=" + position_type + ", x=" + x + ", y=" + y + ")";
        }
    }
}
