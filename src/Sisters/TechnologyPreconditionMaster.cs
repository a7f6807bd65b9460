/*
 * Loads technology_precondition_m rows, each pairing a technology id with one required technology
 * id, so a technology with several prerequisites appears in several rows. LoadAll runs SELECT_STMT
 * with an optional condition and yields one read-only object per row while the caller enumerates.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_precondition_m.
    /// </summary>
    public class TechnologyPreconditionMaster
    {
        private const string SELECT_STMT = "SELECT technology_m_id, required_technology_m_id FROM technology_precondition_m";

        public readonly int technology_m_id;

        public readonly int required_technology_m_id;

        public TechnologyPreconditionMaster(
                int technology_m_id,
                int required_technology_m_id)
        {
            this.technology_m_id = technology_m_id;
            this.required_technology_m_id = required_technology_m_id;
        }

        public static IEnumerable<TechnologyPreconditionMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // The condition text is appended after " WHERE " only when it is non-empty.
                // Otherwise every pair is loaded.
                if (whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }

                // The reader and command stay open across yields and are disposed when enumeration
                // finishes or the enumerator is disposed, so the connection must stay open until
                // then.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return new TechnologyPreconditionMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyPreconditionMaster(technology_m_id=" + technology_m_id + ", required_technology_m_id=" + required_technology_m_id + ")";
        }
    }
}
