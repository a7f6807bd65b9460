namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of building_technology_m.
    /// </summary>
    public class BuildingTechnologyMaster
    {
        private const string SELECT_STMT = "SELECT building_m_id, technology_m_id, building_level_limit FROM building_technology_m";

        public readonly int building_m_id;

        public readonly int technology_m_id;

        public readonly int building_level_limit;

        public BuildingTechnologyMaster(
                int building_m_id,
                int technology_m_id,
                int building_level_limit)
        {
            this.building_m_id = building_m_id;
            this.technology_m_id = technology_m_id;
            this.building_level_limit = building_level_limit;
        }

        public static IEnumerable<BuildingTechnologyMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new BuildingTechnologyMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "BuildingTechnologyMaster(building_m_id=" + building_m_id + ", technology_m_id=" + technology_m_id + ", building_level_limit=" + building_level_limit + ")";
        }
    }
}
