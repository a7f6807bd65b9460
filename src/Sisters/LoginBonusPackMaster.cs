/*
 * Reads login_bonus_pack_m into immutable objects, each describing one reward entry: a pack id, a
 * box index, a GameElementType reward kind, a reward id and an amount. Rows are yielded lazily as
 * the reader advances, with no grouping by pack_id.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    
    public class LoginBonusPackMaster
    {
        private const string SELECT_STMT = "SELECT pack_id, box_index, reward_type, reward_id, reward_amount FROM login_bonus_pack_m";
        
        public readonly int pack_id;
        
        public readonly int box_index;
        
        public readonly GameElementType reward_type;
        
        public readonly int reward_id;
        
        public readonly int reward_amount;
        
        public LoginBonusPackMaster(
                int pack_id, 
                int box_index, 
                GameElementType reward_type, 
                int reward_id, 
                int reward_amount)
        {
            this.pack_id = pack_id;
            this.box_index = box_index;
            this.reward_type = reward_type;
            this.reward_id = reward_id;
            this.reward_amount = reward_amount;
        }
        
        /// <summary>
        /// To filter a single pack, a whereClause of "pack_id = 4" produces text ending in FROM
        /// login_bonus_pack_m WHERE pack_id = 4 and yields only that pack's rows.
        /// </summary>
        public static IEnumerable<LoginBonusPackMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // if clause is empty, execute as no parameter query.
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
                        // The cast to GameElementType is unchecked, so a stored number with no
                        // named member still yields an object. The other four values are plain
                        // GetInt32 reads by ordinal.
                        yield return new LoginBonusPackMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            (GameElementType)reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4));
                    }
                }
            }
        }
        
        /// <summary>
        /// Enum fields print by member name, or as the number when no member matches.
        /// </summary>
        public override string ToString()
        {
            return "LoginBonusPackMaster" 
                + "(pack_id="
                + pack_id
                + ", box_index="
                + box_index
                + ", reward_type="
                + reward_type
                + ", reward_id="
                + reward_id
                + ", reward_amount="
                + reward_amount
                + ")";
        }
    }
}
