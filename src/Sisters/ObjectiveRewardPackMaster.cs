/*
 * Reads objective_reward_pack_m into ObjectiveRewardPackMaster objects, each holding a
 * reward_pack_id, a sort_id, a GameElementType with an element id, an amount and a show_delay. A
 * caller can narrow the load to one pack with a whereClause such as "reward_pack_id = 7". The
 * query has no ORDER BY, so ordering by sort_id is left to the caller.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class ObjectiveRewardPackMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT reward_pack_id, sort_id, game_element_type, element_m_id, amount, show_delay FROM objective_reward_pack_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int reward_pack_id;
        public readonly int sort_id;
        /// <summary>
        /// Cast from an integer column, and C# accepts values that have no named GameElementType
        /// member.
        /// </summary>
        public readonly GameElementType game_element_type;
        public readonly int element_m_id;
        public readonly int amount;
        public readonly int show_delay;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public ObjectiveRewardPackMaster(int reward_pack_id, int sort_id, GameElementType game_element_type, int element_m_id, int amount, int show_delay)
        {
            this.reward_pack_id = reward_pack_id;
            this.sort_id = sort_id;
            this.game_element_type = game_element_type;
            this.element_m_id = element_m_id;
            this.amount = amount;
            this.show_delay = show_delay;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<ObjectiveRewardPackMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    // The WHERE text is appended unchanged, so the condition can refer to any
                    // column of objective_reward_pack_m, not just the six selected.
                    command.CommandText = "SELECT reward_pack_id, sort_id, game_element_type, element_m_id, amount, show_delay FROM objective_reward_pack_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // All six columns are read with GetInt32 and none is checked for NULL, so
                        // a NULL in any of them is not turned into a null value.
                        yield return new ObjectiveRewardPackMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            (GameElementType)reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            // The enum field prints its member name, or its number when the value is undefined.
            return "ObjectiveRewardPackMaster" +
            "(reward_pack_id=" + this.reward_pack_id +
            ", sort_id=" + this.sort_id +
            ", game_element_type=" + this.game_element_type +
            ", element_m_id=" + this.element_m_id +
            ", amount=" + this.amount +
            ", show_delay=" + this.show_delay +
            ")";
        }
    }
}
