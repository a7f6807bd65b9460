namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of hero_level_cap_m.
    /// </summary>
    public class HeroLevelCapMaster
    {
        private const string SELECT_STMT = "SELECT rarity, level_cap_up_count, level_cap FROM hero_level_cap_m";

        public readonly int rarity;

        public readonly int level_cap_up_count;

        public readonly int level_cap;

        public HeroLevelCapMaster(
                int rarity,
                int level_cap_up_count,
                int level_cap)
        {
            this.rarity = rarity;
            this.level_cap_up_count = level_cap_up_count;
            this.level_cap = level_cap;
        }

        public static IEnumerable<HeroLevelCapMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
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
                        yield return new HeroLevelCapMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "HeroLevelCapMaster(rarity=" + rarity + ", level_cap_up_count=" + level_cap_up_count + ", level_cap=" + level_cap + ")";
        }
    }
}
