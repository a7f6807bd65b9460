/*
 * Reads battle_building_preparation_m, a two-integer table that pairs an age value with a
 * preparation rate, into immutable records. It uses the same lazy LoadAll pattern as the other
 * master loaders.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleBuildingPreparationMaster
    {
        const string SELECT_STMT = "SELECT battle_building_age, preparation_rate FROM battle_building_preparation_m";
        /// <summary>
        /// 時代
        /// </summary>
        public readonly int battle_building_age;

        /// <summary>
        /// 配置増加率
        /// </summary>
        public readonly int preparation_rate;

        public BattleBuildingPreparationMaster(int battle_building_age, int preparation_rate)
        {
            this.battle_building_age = battle_building_age;
            this.preparation_rate = preparation_rate;
        }

        /// <summary>
        /// The query runs on first enumeration against the caller's connection. An empty
        /// whereClause returns every age row.
        /// </summary>
        public static IEnumerable<BattleBuildingPreparationMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (var command = conn.CreateCommand())
            {
                if(whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using(var reader = command.ExecuteReader())
                {
                    // Column 0 becomes battle_building_age and column 1 becomes preparation_rate.
                    // Both are read as 32-bit integers with no scaling, so a stored rate of 150
                    // stays 150.
                    while (reader.Read())
                        yield return new BattleBuildingPreparationMaster(reader.GetInt32(0), reader.GetInt32(1));
                }
            }
        }

        public override string ToString()
        {
            return "BattleBuildingPreparationMaster(battle_building_age=" + battle_building_age + ", preparation_rate=" + preparation_rate + ")";
        }
    }
}
