/*
 * Reads battle_anti_unit_m rows into immutable records, each holding an attacking type, a
 * defending type and an integer attack_rate. LoadAll casts both type columns to BattleObjectType
 * and yields rows lazily. AttackSide and DefenseSide are read-only aliases for the two type
 * fields.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleAntiUnitMaster
    {
        const string SELECT_STMT = "SELECT attack_side_soldier_type, defence_side_soldier_type, attack_rate FROM battle_anti_unit_m";
        /// <summary>
        /// 攻撃側兵種
        /// </summary>
        public readonly BattleObjectType attack_side_soldier_type;

        /// <summary>
        /// 防御側兵種
        /// </summary>
        public readonly BattleObjectType defence_side_soldier_type;

        /// <summary>
        /// 『攻撃側兵種』⇒『防御側兵種』への攻撃倍率
        /// </summary>
        public readonly int attack_rate;

        public BattleAntiUnitMaster(BattleObjectType attack_side_soldier_type, BattleObjectType defence_side_soldier_type, int attack_rate)
        {
            this.attack_side_soldier_type = attack_side_soldier_type;
            this.defence_side_soldier_type = defence_side_soldier_type;
            this.attack_rate = attack_rate;
        }

        /// <summary>
        /// The statement has no ORDER BY, so row order is whatever the database returns. Appending
        /// ORDER BY through whereClause works only if it follows a condition, since the text lands
        /// right after WHERE.
        /// </summary>
        public static IEnumerable<BattleAntiUnitMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                    // Ordinal 0 becomes the attacking type and ordinal 1 the defending type.
                    // Swapping the indices would swap the two sides of every record.
                    while (reader.Read())
                        yield return new BattleAntiUnitMaster((BattleObjectType)reader.GetInt32(0), (BattleObjectType)reader.GetInt32(1), reader.GetInt32(2));
                }
            }
        }

        public override string ToString()
        {
            return "BattleAntiUnitMaster(attack_side_soldier_type=" + attack_side_soldier_type + ", defence_side_soldier_type=" + defence_side_soldier_type + ", attack_rate=" + attack_rate + ")";
        }

        public BattleObjectType AttackSide { get { return attack_side_soldier_type; } }

        public BattleObjectType DefenseSide { get { return defence_side_soldier_type; } }
    }
}
