/*
 * Reads campaign_reward_m into immutable CampaignRewardMaster rows. Two integer columns become the
 * CampaignDifficulty and GameElementType enums, and one column is read as a bool. LoadAll streams
 * rows lazily from the connection, and ToString prints every field, with the enums shown by member
 * name.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of campaign_reward_m.
    /// </summary>
    public class CampaignRewardMaster
    {
        private const string SELECT_STMT = "SELECT id, campaign_scenario_id, difficulty, is_first, game_element_type, element_m_id, amount, rate FROM campaign_reward_m";

        public readonly int id;

        public readonly int campaign_scenario_id;

        /// <summary>
        /// Filled by a plain cast from the stored integer. C# does not check that the number is a
        /// defined CampaignDifficulty member, so an unknown value passes through and ToString
        /// prints it as a number.
        /// </summary>
        public readonly CampaignDifficulty difficulty;

        /// <summary>
        /// Read with GetBoolean, so the provider must be able to return column 3 as a boolean
        /// value.
        /// </summary>
        public readonly bool is_first;

        public readonly GameElementType game_element_type;

        public readonly int element_m_id;

        public readonly int amount;

        public readonly int rate;

        public CampaignRewardMaster(
                int id,
                int campaign_scenario_id,
                CampaignDifficulty difficulty,
                bool is_first,
                GameElementType game_element_type,
                int element_m_id,
                int amount,
                int rate)
        {
            this.id = id;
            this.campaign_scenario_id = campaign_scenario_id;
            this.difficulty = difficulty;
            this.is_first = is_first;
            this.game_element_type = game_element_type;
            this.element_m_id = element_m_id;
            this.amount = amount;
            this.rate = rate;
        }

        /// <summary>
        /// Follows the same deferred pattern as the other loaders: the command is created and
        /// executed on the first MoveNext, not when this method is called.
        /// </summary>
        public static IEnumerable<CampaignRewardMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // The ordinals follow the SELECT list. Ordinals 2 and 4 are cast to enums
                        // and 3 is read as a bool. No column is checked for DBNull before it is
                        // read.
                        yield return new CampaignRewardMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            (CampaignDifficulty)reader.GetInt32(2),
                            reader.GetBoolean(3),
                            (GameElementType)reader.GetInt32(4),
                            reader.GetInt32(5),
                            reader.GetInt32(6),
                            reader.GetInt32(7));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "CampaignRewardMaster(id=" + id + ", campaign_scenario_id=" + campaign_scenario_id + ", difficulty=" + difficulty + ", is_first=" + is_first + ", game_element_type=" + game_element_type + ", element_m_id=" + element_m_id + ", amount=" + amount + ", rate=" + rate + ")";
        }
    }
}
