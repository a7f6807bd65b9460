/*
 * Pairs an item master id with an amount for one battle reward. The dictionary constructor and
 * Serialize use the same two keys, and BattleResultRewards builds a list of these from its
 * item_rewards entry.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleRewardItem : IDLiteBase
    {
        public int item_m_id;
        public int amount;

        public BattleRewardItem(
            int item_m_id,
            int amount)
        {
            this.item_m_id = item_m_id;
            this.amount = amount;
        }

        /// <summary>
        /// Neither constructor checks the values, so a zero or negative amount is stored as read.
        /// </summary>
        public BattleRewardItem(Dictionary<string, object> dict)
        {
            item_m_id = ParseInt(GetItem(dict, "item_m_id"));
            amount = ParseInt(GetItem(dict, "amount"));
        }

        public override string ToString()
        {
            return "BattleRewardItem(item_m_id=" + item_m_id +
                ", amount=" + amount +
                ")";
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "item_m_id", item_m_id
                }
                ,
                {
                    "amount", amount
                }
            };
        }
    }
}
