/*
 * Reads initial_heroes_m into immutable objects, where each row links a civilization id, a sort
 * position and a hero id. LoadAll yields them lazily in whatever order the database returns them,
 * and nothing here sorts by sort_id.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    
    public class InitialHeroesMaster
    {
        private const string SELECT_STMT = "SELECT civilization_m_id, sort_id, hero_m_id FROM initial_heroes_m";
        
        public readonly int civilization_m_id;
        
        public readonly int sort_id;
        
        public readonly int hero_m_id;
        
        public InitialHeroesMaster(
                int civilization_m_id, 
                int sort_id, 
                int hero_m_id)
        {
            this.civilization_m_id = civilization_m_id;
            this.sort_id = sort_id;
            this.hero_m_id = hero_m_id;
        }
        
        /// <summary>
        /// Without a whereClause, every row of the table is returned. A clause such as
        /// "civilization_m_id = 2" restricts the result to one civilization and is appended after
        /// WHERE exactly as given.
        /// </summary>
        public static IEnumerable<InitialHeroesMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // All three columns are read with GetInt32 and no IsDBNull check, so each
                        // is expected to hold a value.
                        yield return new InitialHeroesMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "InitialHeroesMaster" 
                + "(civilization_m_id="
                + civilization_m_id
                + ", sort_id="
                + sort_id
                + ", hero_m_id="
                + hero_m_id
                + ")";
        }
    }
}
