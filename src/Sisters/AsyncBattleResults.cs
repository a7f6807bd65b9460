using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Honor and tier of the player after a battle against another player.
    /// </summary>
    [Serializable]
    public class AsyncBattleResults : IDLiteBase
    {
        public int honor_points;
        public int tier_promotion_counter;
        public int tire_class_m_id;

        public AsyncBattleResults(int honor_points, int tier_promotion_counter, int tire_class_m_id)
        {
            this.honor_points = honor_points;
            this.tier_promotion_counter = tier_promotion_counter;
            this.tire_class_m_id = tire_class_m_id;
        }

        public AsyncBattleResults(Dictionary<string, object> dict)
        {
            honor_points = ParseInt(GetItem(dict, "honor_points"));
            tier_promotion_counter = ParseInt(GetItem(dict, "tier_promotion_counter"));
            tire_class_m_id = ParseInt(GetItem(dict, "tire_class_m_id"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "honor_points", honor_points },
                { "tier_promotion_counter", tier_promotion_counter },
                { "tire_class_m_id", tire_class_m_id }
            };
        }
    }
}
