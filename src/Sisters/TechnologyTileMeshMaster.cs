/*
 * Loads technology_tile_mesh_m rows, each placing a tile type at integer x and y within a mesh
 * category and optionally naming a technology. LoadAll streams the rows from the given connection
 * and casts the category and tile columns to their enums.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_tile_mesh_m.
    /// </summary>
    public class TechnologyTileMeshMaster
    {
        private const string SELECT_STMT = "SELECT category_id, technology_m_id, x, y, tile_type FROM technology_tile_mesh_m";

        public readonly TechnologyTileMeshCategory category_id;

        /// <summary>
        /// Nullable because the column may be NULL, in which case the row names no technology.
        /// Compare with null rather than 0.
        /// </summary>
        public readonly int? technology_m_id;

        public readonly int x;

        public readonly int y;

        public readonly TechnologyTileMesh tile_type;

        public TechnologyTileMeshMaster(
                TechnologyTileMeshCategory category_id,
                int? technology_m_id,
                int x,
                int y,
                TechnologyTileMesh tile_type)
        {
            this.category_id = category_id;
            this.technology_m_id = technology_m_id;
            this.x = x;
            this.y = y;
            this.tile_type = tile_type;
        }

        public static IEnumerable<TechnologyTileMeshMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != string.Empty)
                {
                    // A non-empty whereClause follows " WHERE " unchanged. The empty default loads
                    // the whole table.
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
                        // The (int?) cast gives both branches of the conditional the type int?,
                        // which a bare null would not allow. The enum casts accept any integer,
                        // whether it is a defined member or not.
                        yield return new TechnologyTileMeshMaster(
                            (TechnologyTileMeshCategory)reader.GetInt32(0),
                            reader.IsDBNull(1) ? (int?)null : reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            (TechnologyTileMesh)reader.GetInt32(4));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyTileMeshMaster(category_id=" + category_id + ", technology_m_id=" + technology_m_id + ", x=" + x + ", y=" + y + ", tile_type=" + tile_type + ")";
        }
    }
}
