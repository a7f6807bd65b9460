namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of building_underlay_graphic_m.
    /// </summary>
    public class BuildingUnderlayGraphicMaster
    {
        private const string SELECT_STMT = "SELECT building_m_id, civilization_m_id, age, bundle_name FROM building_underlay_graphic_m";

        public readonly int building_m_id;

        public readonly int civilization_m_id;

        public readonly int age;

        public readonly string bundle_name;

        public BuildingUnderlayGraphicMaster(
                int building_m_id,
                int civilization_m_id,
                int age,
                string bundle_name)
        {
            this.building_m_id = building_m_id;
            this.civilization_m_id = civilization_m_id;
            this.age = age;
            this.bundle_name = bundle_name;
        }

        public static IEnumerable<BuildingUnderlayGraphicMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new BuildingUnderlayGraphicMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.IsDBNull(3) ? null : reader.GetString(3));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "BuildingUnderlayGraphicMaster(building_m_id=" + building_m_id + ", civilization_m_id=" + civilization_m_id + ", age=" + age + ", bundle_name=" + bundle_name + ")";
        }
    }
}
