namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of building_soldier_training_level_m.
    /// </summary>
    public class BuildingSoldierTrainingLevelMaster
    {
        private const string SELECT_STMT = "SELECT building_m_id, building_level, simultaneously_training_count, cost_resource_rate FROM building_soldier_training_level_m";

        public readonly int building_m_id;

        public readonly int building_level;

        public readonly int simultaneously_training_count;

        public readonly int cost_resource_rate;

        public BuildingSoldierTrainingLevelMaster(
                int building_m_id,
                int building_level,
                int simultaneously_training_count,
                int cost_resource_rate)
        {
            this.building_m_id = building_m_id;
            this.building_level = building_level;
            this.simultaneously_training_count = simultaneously_training_count;
            this.cost_resource_rate = cost_resource_rate;
        }

        public static IEnumerable<BuildingSoldierTrainingLevelMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new BuildingSoldierTrainingLevelMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "BuildingSoldierTrainingLevelMaster(building_m_id=" + building_m_id + ", building_level=" + building_level + ", simultaneously_training_count=" + simultaneously_training_count + ", cost_resource_rate=" + cost_resource_rate + ")";
        }
    }
}
