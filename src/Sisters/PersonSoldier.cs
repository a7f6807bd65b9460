/*
 * Counts the soldiers of one kind by their soldier master id and amount, which are read from and
 * written to a dictionary under the same two keys; Interior takes a list of these.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Soldiers of one kind in the pool.
    /// </summary>
    [Serializable]
    public class PersonSoldier : IDLiteBase
    {
        public int soldier_m_id;
        public int amount;

        /// <summary>
        /// The parameters are in field order: soldier_m_id first, then amount.
        /// </summary>
        public PersonSoldier(int soldier_m_id, int amount)
        {
            this.soldier_m_id = soldier_m_id;
            this.amount = amount;
        }

        public PersonSoldier(Dictionary<string, object> dict)
        {
            soldier_m_id = ParseInt(GetItem(dict, "soldier_m_id"));
            amount = ParseInt(GetItem(dict, "amount"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "soldier_m_id", soldier_m_id },
                { "amount", amount }
            };
        }
    }
}
