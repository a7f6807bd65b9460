/*
 * Maps rows of technology_civilization_m, each pairing a technology id with a civilization id, to
 * objects whose readonly fields are set only by the constructor. LoadAll queries the caller's
 * connection and yields one object per row; ToString prints both ids.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_civilization_m.
    /// </summary>
    public class TechnologyCivilizationMaster
    {
        /// <summary>
        /// LoadAll reads index 0 as technology_m_id and index 1 as civilization_m_id, so the column
        /// order here must stay as it is.
        /// </summary>
        private const string SELECT_STMT = "SELECT technology_m_id, civilization_m_id FROM technology_civilization_m";

        public readonly int technology_m_id;

        public readonly int civilization_m_id;

        public TechnologyCivilizationMaster(
                int technology_m_id,
                int civilization_m_id)
        {
            this.technology_m_id = technology_m_id;
            this.civilization_m_id = civilization_m_id;
        }

        /// <summary>
        /// The query is deferred until enumeration, so conn must be open then and stay open through
        /// the loop; each enumeration runs it again, and an early stop still disposes the reader
        /// and command.
        /// </summary>
        public static IEnumerable<TechnologyCivilizationMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // An empty whereClause loads every pair; other text is appended after " WHERE ",
                // e.g. "civilization_m_id = 1" keeps that civilization's rows.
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
                        yield return new TechnologyCivilizationMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyCivilizationMaster(technology_m_id=" + technology_m_id + ", civilization_m_id=" + civilization_m_id + ")";
        }
    }
}
