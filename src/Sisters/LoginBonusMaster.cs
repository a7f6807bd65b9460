/*
 * Turns rows of login_bonus_m into immutable objects holding five integers: a consecutive-day
 * count, a chance count, a bonus pack id, and a start and an end value. LoadAll runs the query
 * lazily on enumeration and yields one object per row. No range or ordering between bonus_start
 * and bonus_end is checked here.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    
    public class LoginBonusMaster
    {
        private const string SELECT_STMT = "SELECT consecutive_day, chance_count, bonus_pack_id, bonus_start, bonus_end FROM login_bonus_m";
        
        public readonly int consecutive_day;
        
        public readonly int chance_count;
        
        /// <summary>
        /// This holds an integer only. LoginBonusPackMaster rows have a pack_id column, but no
        /// lookup between the two happens in this class.
        /// </summary>
        public readonly int bonus_pack_id;
        
        public readonly int bonus_start;
        
        public readonly int bonus_end;
        
        public LoginBonusMaster(
                int consecutive_day, 
                int chance_count, 
                int bonus_pack_id, 
                int bonus_start, 
                int bonus_end)
        {
            this.consecutive_day = consecutive_day;
            this.chance_count = chance_count;
            this.bonus_pack_id = bonus_pack_id;
            this.bonus_start = bonus_start;
            this.bonus_end = bonus_end;
        }
        
        /// <summary>
        /// The enumerator owns the command and the reader. Stopping a foreach early disposes both
        /// through the using blocks, and conn must stay open for the whole enumeration.
        /// </summary>
        public static IEnumerable<LoginBonusMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // The argument order here must match SELECT_STMT, since values are read by
                        // ordinals 0 to 4.
                        yield return new LoginBonusMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "LoginBonusMaster" 
                + "(consecutive_day="
                + consecutive_day
                + ", chance_count="
                + chance_count
                + ", bonus_pack_id="
                + bonus_pack_id
                + ", bonus_start="
                + bonus_start
                + ", bonus_end="
                + bonus_end
                + ")";
        }
    }
}
