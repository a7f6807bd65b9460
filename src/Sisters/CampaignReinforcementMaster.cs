/*
 * Loads campaign_reinforcement_m rows as immutable CampaignReinforcementMaster objects, one per
 * row. LoadAll composes the query text, runs it on the given connection and yields objects lazily.
 * The constructor only copies values and does no checking.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of campaign_reinforcement_m.
    /// </summary>
    public class CampaignReinforcementMaster
    {
        /// <summary>
        /// The column order here fixes the reader ordinals in LoadAll, from 0 for id up to 4 for
        /// deck_pack_m_id. Reordering this list means changing the GetInt32 indexes to match.
        /// </summary>
        private const string SELECT_STMT = "SELECT id, reinforcement_id, order_id, time_sec, deck_pack_m_id FROM campaign_reinforcement_m";

        public readonly int id;

        public readonly int reinforcement_id;

        public readonly int order_id;

        public readonly int time_sec;

        public readonly int deck_pack_m_id;

        public CampaignReinforcementMaster(
                int id,
                int reinforcement_id,
                int order_id,
                int time_sec,
                int deck_pack_m_id)
        {
            this.id = id;
            this.reinforcement_id = reinforcement_id;
            this.order_id = order_id;
            this.time_sec = time_sec;
            this.deck_pack_m_id = deck_pack_m_id;
        }

        public static IEnumerable<CampaignReinforcementMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // With whereClause "reinforcement_id = 3", the text becomes the SELECT followed by
                // " WHERE reinforcement_id = 3". The clause is pasted in verbatim, so it must use
                // this table's column names.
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
                        // No ORDER BY is added, so rows arrive in whatever order the database
                        // returns them. A caller that depends on order, for example by order_id,
                        // has to sort the sequence itself.
                        yield return new CampaignReinforcementMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "CampaignReinforcementMaster(id=" + id + ", reinforcement_id=" + reinforcement_id + ", order_id=" + order_id + ", time_sec=" + time_sec + ", deck_pack_m_id=" + deck_pack_m_id + ")";
        }
    }
}
