/*
 * Maps motion_m rows to immutable objects that pair an integer id with a uniq_name string. LoadAll
 * loads them lazily and accepts an optional WHERE condition.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    
    public class MotionMaster
    {
        private const string SELECT_STMT = "SELECT id, uniq_name FROM motion_m";
        
        public readonly int id;
        
        public readonly string uniq_name;
        
        public MotionMaster(
                int id, 
                string uniq_name)
        {
            this.id = id;
            this.uniq_name = uniq_name;
        }
        
        /// <summary>
        /// For example, a whereClause of "uniq_name = 'idle'" ends the command in WHERE uniq_name =
        /// 'idle'. String literals inside the clause must carry their own SQL quotes, because the
        /// text is inserted unchanged.
        /// </summary>
        public static IEnumerable<MotionMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // id is read at ordinal 0 and uniq_name at ordinal 1, matching
                        // SELECT_STMT, and uniq_name has no IsDBNull check.
                        yield return new MotionMaster(
                            reader.GetInt32(0),
                            reader.GetString(1));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "MotionMaster" 
                + "(id="
                + id
                + ", uniq_name="
                + uniq_name
                + ")";
        }
    }
}
