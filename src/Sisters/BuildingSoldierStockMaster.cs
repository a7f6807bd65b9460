namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of building_soldier_stock_m.
    /// </summary>
    public class BuildingSoldierStockMaster
    {
        private const string SELECT_STMT = "SELECT building_m_id, building_level, capacity FROM building_soldier_stock_m";

        public readonly int building_m_id;

        public readonly int building_level;

        public readonly int capacity;

        public BuildingSoldierStockMaster(
                int building_m_id,
                int building_level,
                int capacity)
        {
            this.building_m_id = building_m_id;
            this.building_level = building_level;
            this.capacity = capacity;
        }

        public static IEnumerable<BuildingSoldierStockMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new BuildingSoldierStockMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "BuildingSoldierStockMaster(building_m_id=" + building_m_id + ", building_level=" + building_level + ", capacity=" + capacity + ")";
        }
    }
}
