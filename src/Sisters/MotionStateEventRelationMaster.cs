/*
 * Reads motion_state_event_relation_m into immutable objects. Each row has its own id and links a
 * motion state id to a motion state event id. LoadAll yields the rows lazily, with no grouping or
 * join.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    
    public class MotionStateEventRelationMaster
    {
        private const string SELECT_STMT = "SELECT id, motion_state_id, motion_state_event_id FROM motion_state_event_relation_m";
        
        public readonly int id;
        
        public readonly int motion_state_id;
        
        /// <summary>
        /// This holds an integer only, and nothing here resolves it to a MotionStateEventMaster.
        /// </summary>
        public readonly int motion_state_event_id;
        
        public MotionStateEventRelationMaster(
                int id, 
                int motion_state_id, 
                int motion_state_event_id)
        {
            this.id = id;
            this.motion_state_id = motion_state_id;
            this.motion_state_event_id = motion_state_event_id;
        }
        
        /// <summary>
        /// To fetch the links for one state, pass a condition such as "motion_state_id = 10", and
        /// the command text then ends in WHERE motion_state_id = 10.
        /// </summary>
        public static IEnumerable<MotionStateEventRelationMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // All three ordinals are read with GetInt32 and no NULL check.
                        yield return new MotionStateEventRelationMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "MotionStateEventRelationMaster" 
                + "(id="
                + id
                + ", motion_state_id="
                + motion_state_id
                + ", motion_state_event_id="
                + motion_state_event_id
                + ")";
        }
    }
}
