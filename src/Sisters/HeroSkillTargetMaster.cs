/*
 * Maps rows of hero_skill_target_m into immutable objects that pair an integer id with a
 * SkillTargetType. LoadAll builds the SELECT, optionally appends a condition from the caller, and
 * yields one object per row lazily, so the query runs only when enumeration starts.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    
    public class HeroSkillTargetMaster
    {
        private const string SELECT_STMT = "SELECT id, target_type FROM hero_skill_target_m";
        
        public readonly int id;
        
        public readonly SkillTargetType target_type;
        
        public HeroSkillTargetMaster(
                int id, 
                SkillTargetType target_type)
        {
            this.id = id;
            this.target_type = target_type;
        }
        
        /// <summary>
        /// Passing "id = 3" yields the text SELECT id, target_type FROM hero_skill_target_m WHERE
        /// id = 3, because the clause is inserted verbatim after WHERE.
        /// </summary>
        public static IEnumerable<HeroSkillTargetMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // Ordinals 0 and 1 follow the column order in SELECT_STMT. The enum cast
                        // does not check that the stored number is a defined SkillTargetType.
                        yield return new HeroSkillTargetMaster(
                            reader.GetInt32(0),
                            (SkillTargetType)reader.GetInt32(1));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "HeroSkillTargetMaster" 
                + "(id="
                + id
                + ", target_type="
                + target_type
                + ")";
        }
    }
}
