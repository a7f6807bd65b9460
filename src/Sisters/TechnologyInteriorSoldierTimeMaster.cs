/*
 * Holds one row of technology_interior_soldier_time_m, which pairs a technology id and a soldier
 * category with an integer effect_rate. LoadAll loads these rows by running SELECT_STMT through
 * the given connection. It builds the command, yields one read-only object per reader row, and
 * disposes the reader and command when enumeration ends.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_interior_soldier_time_m.
    /// </summary>
    public class TechnologyInteriorSoldierTimeMaster
    {
        private const string SELECT_STMT = "SELECT technology_m_id, soldier_category, effect_rate FROM technology_interior_soldier_time_m";

        public readonly int technology_m_id;

        public readonly SoldierCategory soldier_category;

        public readonly int effect_rate;

        public TechnologyInteriorSoldierTimeMaster(
                int technology_m_id,
                SoldierCategory soldier_category,
                int effect_rate)
        {
            this.technology_m_id = technology_m_id;
            this.soldier_category = soldier_category;
            this.effect_rate = effect_rate;
        }

        public static IEnumerable<TechnologyInteriorSoldierTimeMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // Any non-empty whereClause is appended verbatim after " WHERE ", so callers pass
                // only the condition. The default empty string loads every row.
                if (whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }

                // Nothing runs until the result is enumerated, and each new enumeration runs the
                // query again, so the connection must be open at that point.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return new TechnologyInteriorSoldierTimeMaster(
                            reader.GetInt32(0),
                            (SoldierCategory)reader.GetInt32(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyInteriorSoldierTimeMaster(technology_m_id=" + technology_m_id + ", soldier_category=" + soldier_category + ", effect_rate=" + effect_rate + ")";
        }
    }
}
