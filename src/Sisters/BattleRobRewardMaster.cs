/*
 * Reads battle_rob_reward_m rows into immutable reward entries, each giving an element type, an
 * element id, an amount and a rate under a tier class id. LoadAll casts the type column to
 * GameElementType and yields entries lazily from the caller's connection.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleRobRewardMaster
    {
        const string SELECT_STMT = "SELECT id, tier_class_m_id, game_element_type, element_m_id, amount, rate FROM battle_rob_reward_m";
        /// <summary>
        /// ID
        /// </summary>
        public readonly int id;

        /// <summary>
        /// 文化圏TierクラスマスタID
        /// </summary>
        public readonly int tier_class_m_id;

        /// <summary>
        /// アイテム種別
        /// </summary>
        public readonly GameElementType game_element_type;

        /// <summary>
        /// Read from ordinal 3, right after the game_element_type column, and kept as a bare
        /// integer.
        /// </summary>
        public readonly int element_m_id;

        /// <summary>
        /// アイテム量
        /// </summary>
        public readonly int amount;

        /// <summary>
        /// 報酬の比率
        /// </summary>
        public readonly int rate;

        public BattleRobRewardMaster(int id, int tier_class_m_id, GameElementType game_element_type, int element_m_id, int amount, int rate)
        {
            this.id = id;
            this.tier_class_m_id = tier_class_m_id;
            this.game_element_type = game_element_type;
            this.element_m_id = element_m_id;
            this.amount = amount;
            this.rate = rate;
        }

        /// <summary>
        /// Loads lazily, with any whereClause appended after WHERE, for example "tier_class_m_id =
        /// 4" for one tier's entries. rate is returned as stored, and nothing here sums or
        /// normalises rates across rows.
        /// </summary>
        public static IEnumerable<BattleRobRewardMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                    // GameElementType comes from column 2 by an unchecked cast. The other five
                    // columns are read as 32-bit integers in constructor order.
                    while (reader.Read())
                        yield return new BattleRobRewardMaster(reader.GetInt32(0), reader.GetInt32(1), (GameElementType)reader.GetInt32(2), reader.GetInt32(3), reader.GetInt32(4), reader.GetInt32(5));
                }
            }
        }

        public override string ToString()
        {
            return "BattleRobRewardMaster(id=" + id + ", tier_class_m_id=" + tier_class_m_id + ", game_element_type=" + game_element_type + ", element_m_id=" + element_m_id + ", amount=" + amount + ", rate=" + rate + ")";
        }
    }
}
