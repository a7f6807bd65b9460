/*
 * Maps campaign_win_condition_pack_m rows to immutable pairs of win_condition_pack_id and
 * campaign_condition_id. LoadAll queries lazily and yields one object per row.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of campaign_win_condition_pack_m.
    /// </summary>
    public class CampaignWinConditionPackMaster
    {
        private const string SELECT_STMT = "SELECT win_condition_pack_id, campaign_condition_id FROM campaign_win_condition_pack_m";

        public readonly int win_condition_pack_id;

        public readonly int campaign_condition_id;

        public CampaignWinConditionPackMaster(
                int win_condition_pack_id,
                int campaign_condition_id)
        {
            this.win_condition_pack_id = win_condition_pack_id;
            this.campaign_condition_id = campaign_condition_id;
        }

        /// <summary>
        /// The query runs on the first enumeration and runs again for each later enumeration. The
        /// reader and command live only as long as that enumeration, and conn stays open.
        /// </summary>
        public static IEnumerable<CampaignWinConditionPackMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // An empty string means the whole table. Any other value, null included, is joined
                // after " WHERE ".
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
                        yield return new CampaignWinConditionPackMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "CampaignWinConditionPackMaster(win_condition_pack_id=" + win_condition_pack_id + ", campaign_condition_id=" + campaign_condition_id + ")";
        }
    }
}
