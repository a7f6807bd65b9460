namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of civilization_level_m.
    /// </summary>
    public class CivilizationLevelMaster
    {
        private const string SELECT_STMT = "SELECT civilization_m_id, level, level_exp, civilization_point FROM civilization_level_m";

        public readonly int civilization_m_id;

        public readonly int level;

        public readonly int level_exp;

        public readonly int civilization_point;

        public CivilizationLevelMaster(
                int civilization_m_id,
                int level,
                int level_exp,
                int civilization_point)
        {
            this.civilization_m_id = civilization_m_id;
            this.level = level;
            this.level_exp = level_exp;
            this.civilization_point = civilization_point;
        }

        public static IEnumerable<CivilizationLevelMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new CivilizationLevelMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "CivilizationLevelMaster(civilization_m_id=" + civilization_m_id + ", level=" + level + ", level_exp=" + level_exp + ", civilization_point=" + civilization_point + ")";
        }
    }
}
