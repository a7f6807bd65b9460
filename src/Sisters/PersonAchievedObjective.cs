/*
 * Records one achieved objective, holding the objective's master id and the created_at time, which
 * are read from and written back to a dictionary under the same two keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class PersonAchievedObjective : IDLiteBase
    {
        public int objective_m_id;
        public long created_at;

        public PersonAchievedObjective(int objective_m_id, long created_at)
        {
            this.objective_m_id = objective_m_id;
            this.created_at = created_at;
        }

        public PersonAchievedObjective(Dictionary<string, object> dict)
        {
            objective_m_id = ParseInt(GetItem(dict, "objective_m_id"));
            created_at = ParseLong(GetItem(dict, "created_at"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "objective_m_id", objective_m_id },
                { "created_at", created_at }
            };
        }

        /// <summary>
        /// ObjectiveID and CreatedAt give read access to the two public fields; writes still go
        /// through the fields themselves.
        /// </summary>
        public int ObjectiveID { get { return objective_m_id; } }
        public long CreatedAt { get { return created_at; } }
    }
}
