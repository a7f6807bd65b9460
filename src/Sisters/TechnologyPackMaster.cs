/*
 * Maps each row of technology_pack_m, a pack id paired with a technology id, to a read-only
 * object. LoadAll streams the rows from the given connection, one object per row, as the caller
 * enumerates.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_pack_m.
    /// </summary>
    public class TechnologyPackMaster
    {
        private const string SELECT_STMT = "SELECT technology_pack_id, technology_m_id FROM technology_pack_m";

        public readonly int technology_pack_id;

        public readonly int technology_m_id;

        public TechnologyPackMaster(
                int technology_pack_id,
                int technology_m_id)
        {
            this.technology_pack_id = technology_pack_id;
            this.technology_m_id = technology_m_id;
        }

        public static IEnumerable<TechnologyPackMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // A non-empty whereClause becomes the condition after " WHERE ". The empty default
                // returns every pair.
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
                        // Ordinal 0 is technology_pack_id and ordinal 1 is technology_m_id,
                        // matching SELECT_STMT. Rows are yielded as read, and repeated pairs are
                        // not removed.
                        yield return new TechnologyPackMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyPackMaster(technology_pack_id=" + technology_pack_id + ", technology_m_id=" + technology_m_id + ")";
        }
    }
}
