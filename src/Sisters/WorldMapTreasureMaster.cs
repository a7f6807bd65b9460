/*
 * Maps rows of world_map_treasure_m, pairing a game element type with a graphic name. LoadAll
 * yields one read-only instance per row, optionally filtered by a WHERE text.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of world_map_treasure_m.
    /// </summary>
    public class WorldMapTreasureMaster
    {
        private const string SELECT_STMT = "SELECT game_element_type, graphic FROM world_map_treasure_m";

        public readonly GameElementType game_element_type;

        public readonly string graphic;

        public WorldMapTreasureMaster(
                GameElementType game_element_type,
                string graphic)
        {
            this.game_element_type = game_element_type;
            this.graphic = graphic;
        }

        /// <summary>
        /// An iterator: the query runs only when enumerated, and the reader and command are
        /// disposed when enumeration ends. An empty whereClause returns every row.
        /// </summary>
        public static IEnumerable<WorldMapTreasureMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // Column 0 is cast from an integer to GameElementType, and a NULL graphic
                        // in column 1 becomes null.
                        yield return new WorldMapTreasureMaster(
                            (GameElementType)reader.GetInt32(0),
                            reader.IsDBNull(1) ? null : reader.GetString(1));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "WorldMapTreasureMaster(game_element_type=" + game_element_type + ", graphic=" + graphic + ")";
        }
    }
}
