/*
 * Loads merge_cost_enchant_m into immutable objects, each pairing a hero level with an integer
 * rate, and exposes both through read-only properties. LoadAll yields rows lazily and performs no
 * lookup by level, so callers search the sequence themselves.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    
    public class MergeCostEnchantMaster
    {
        private const string SELECT_STMT = "SELECT hero_level, rate FROM merge_cost_enchant_m";
        
        public readonly int hero_level;
        
        public readonly int rate;
        
        public MergeCostEnchantMaster(
                int hero_level, 
                int rate)
        {
            this.hero_level = hero_level;
            this.rate = rate;
        }
        
        /// <summary>
        /// Each enumeration runs the iterator body again, so enumerating the same returned sequence
        /// twice issues the SELECT twice.
        /// </summary>
        public static IEnumerable<MergeCostEnchantMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // Both columns are read by ordinal with GetInt32 and no NULL check.
                        yield return new MergeCostEnchantMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "MergeCostEnchantMaster" 
                + "(hero_level="
                + hero_level
                + ", rate="
                + rate
                + ")";
        }

        /// <summary>
        /// These properties return the readonly fields with no conversion.
        /// </summary>
        public int HeroLevel { get { return hero_level; } }
        public int Rate { get { return rate; } }
    }
}
