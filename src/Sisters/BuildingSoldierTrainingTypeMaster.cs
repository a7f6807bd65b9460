namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of building_soldier_training_type_m.
    /// </summary>
    public class BuildingSoldierTrainingTypeMaster
    {
        private const string SELECT_STMT = "SELECT building_m_id, battle_soldier_m_id, cost_food, cost_wood, cost_stone, cost_gold, period_produce_sec FROM building_soldier_training_type_m";

        public readonly int building_m_id;

        public readonly int battle_soldier_m_id;

        public readonly int cost_food;

        public readonly int cost_wood;

        public readonly int cost_stone;

        public readonly int cost_gold;

        public readonly int period_produce_sec;

        public BuildingSoldierTrainingTypeMaster(
                int building_m_id,
                int battle_soldier_m_id,
                int cost_food,
                int cost_wood,
                int cost_stone,
                int cost_gold,
                int period_produce_sec)
        {
            this.building_m_id = building_m_id;
            this.battle_soldier_m_id = battle_soldier_m_id;
            this.cost_food = cost_food;
            this.cost_wood = cost_wood;
            this.cost_stone = cost_stone;
            this.cost_gold = cost_gold;
            this.period_produce_sec = period_produce_sec;
        }

        public static IEnumerable<BuildingSoldierTrainingTypeMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new BuildingSoldierTrainingTypeMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5),
                            reader.GetInt32(6));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "BuildingSoldierTrainingTypeMaster(building_m_id=" + building_m_id + ", battle_soldier_m_id=" + battle_soldier_m_id + ", cost_food=" + cost_food + ", cost_wood=" + cost_wood + ", cost_stone=" + cost_stone + ", cost_gold=" + cost_gold + ", period_produce_sec=" + period_produce_sec + ")";
        }
    }
}
