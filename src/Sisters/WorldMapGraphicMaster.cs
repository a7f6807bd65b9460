/*
 * Maps rows of world_map_graphic_m, each giving a graphic type, a graphic name and integer x, y
 * coordinates. LoadAll issues the SELECT, with an optional WHERE text, and yields one read-only
 * object per row as the caller iterates.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of world_map_graphic_m.
    /// </summary>
    public class WorldMapGraphicMaster
    {
        /// <summary>
        /// LoadAll reads the results by ordinal, so the column order here must match it.
        /// </summary>
        private const string SELECT_STMT = "SELECT id, graphic_type, graphic, x, y FROM world_map_graphic_m";

        public readonly int id;

        public readonly WorldMapGraphicType graphic_type;

        public readonly string graphic;

        public readonly int x;

        public readonly int y;

        public WorldMapGraphicMaster(
                int id,
                WorldMapGraphicType graphic_type,
                string graphic,
                int x,
                int y)
        {
            this.id = id;
            this.graphic_type = graphic_type;
            this.graphic = graphic;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// The query starts on first enumeration, and the connection must remain open until
        /// enumeration ends. An empty whereClause means no filter; other text is placed after "
        /// WHERE ".
        /// </summary>
        public static IEnumerable<WorldMapGraphicMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // graphic_type arrives as an integer and is cast to WorldMapGraphicType; a
                        // NULL graphic becomes null.
                        yield return new WorldMapGraphicMaster(
                            reader.GetInt32(0),
                            (WorldMapGraphicType)reader.GetInt32(1),
                            reader.IsDBNull(2) ? null : reader.GetString(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "WorldMapGraphicMaster(id=" + id + ", graphic_type=" + graphic_type + ", graphic=" + graphic + ", x=" + x + ", y=" + y + ")";
        }
    }
}
