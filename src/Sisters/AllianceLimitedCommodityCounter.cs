/*
 * Holds three ints for one alliance shop commodity, namely its id, an amount and the last reset
 * date, and copies them to and from a string-keyed dictionary under the same names.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AllianceLimitedCommodityCounter : IDLiteBase
    {
        public int shop_commodity_m_id;
        public int amount;
        /// <summary>
        /// The reset date is an int, not a long like the timestamps elsewhere, so it is parsed and
        /// written with the int helpers.
        /// </summary>
        public int last_reset_date;

        public AllianceLimitedCommodityCounter(int shop_commodity_m_id, int amount, int last_reset_date)
        {
            this.shop_commodity_m_id = shop_commodity_m_id;
            this.amount = amount;
            this.last_reset_date = last_reset_date;
        }

        public AllianceLimitedCommodityCounter(Dictionary<string, object> dict)
        {
            shop_commodity_m_id = ParseInt(GetItem(dict, "shop_commodity_m_id"));
            amount = ParseInt(GetItem(dict, "amount"));
            last_reset_date = ParseInt(GetItem(dict, "last_reset_date"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "shop_commodity_m_id", shop_commodity_m_id },
                { "amount", amount },
                { "last_reset_date", last_reset_date }
            };
        }
    }
}
