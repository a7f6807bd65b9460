/*
 * Maps each row of campaign_lose_condition_pack_m to an immutable object that pairs a
 * lose_condition_pack_id with a campaign_condition_id. LoadAll builds the SELECT, appends the
 * caller's filter if one is given, and yields one object per row as the caller enumerates.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of campaign_lose_condition_pack_m.
    /// </summary>
    public class CampaignLoseConditionPackMaster
    {
        private const string SELECT_STMT = "SELECT lose_condition_pack_id, campaign_condition_id FROM campaign_lose_condition_pack_m";

        public readonly int lose_condition_pack_id;

        public readonly int campaign_condition_id;

        public CampaignLoseConditionPackMaster(
                int lose_condition_pack_id,
                int campaign_condition_id)
        {
            this.lose_condition_pack_id = lose_condition_pack_id;
            this.campaign_condition_id = campaign_condition_id;
        }

        /// <summary>
        /// This is an iterator, so nothing runs until enumeration starts, and each new enumeration
        /// runs the query again. The connection must be usable at that point. Finishing or
        /// disposing the enumerator disposes the reader and the command, but conn is never closed
        /// here.
        /// </summary>
        public static IEnumerable<CampaignLoseConditionPackMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // Only the exact empty string skips the filter. A null whereClause still takes
                // this branch, and the text then ends in " WHERE ".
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
                        yield return new CampaignLoseConditionPackMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "CampaignLoseConditionPackMaster(lose_condition_pack_id=" + lose_condition_pack_id + ", campaign_condition_id=" + campaign_condition_id + ")";
        }
    }
}
