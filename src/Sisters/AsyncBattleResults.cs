/*
 * Records three before-and-after values from a battle against another player, each as a Changes
 * object, and round-trips them through a nested string-keyed dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Honor points, tier and promotion counter of the player before and after a battle against another player.
    /// </summary>
    [Serializable]
    public class AsyncBattleResults : IDLiteBase
    {
        public Changes honor_points;
        /// <summary>
        /// The key string is tire_class_m_id; renaming the field or the key on one side only breaks
        /// the round trip with the dictionary.
        /// </summary>
        public Changes tire_class_m_id;
        public Changes tier_promotion_counter;

        public AsyncBattleResults(Changes honor_points, Changes tire_class_m_id, Changes tier_promotion_counter)
        {
            this.honor_points = honor_points;
            this.tire_class_m_id = tire_class_m_id;
            this.tier_promotion_counter = tier_promotion_counter;
        }

        public AsyncBattleResults(Dictionary<string, object> dict)
        {
            // Each Changes part is built only from a non-null entry; a null entry gives a null
            // field, which Serialize writes back as null.
            honor_points = GetItem(dict, "honor_points") == null ? null : new Changes((Dictionary<string, object>)GetItem(dict, "honor_points"));
            tire_class_m_id = GetItem(dict, "tire_class_m_id") == null ? null : new Changes((Dictionary<string, object>)GetItem(dict, "tire_class_m_id"));
            tier_promotion_counter = GetItem(dict, "tier_promotion_counter") == null ? null : new Changes((Dictionary<string, object>)GetItem(dict, "tier_promotion_counter"));
        }

        /// <summary>
        /// The keys written here match those the dictionary constructor reads, so passing the
        /// result back in rebuilds the same three parts.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "honor_points", honor_points == null ? null : honor_points.Serialize() },
                { "tire_class_m_id", tire_class_m_id == null ? null : tire_class_m_id.Serialize() },
                { "tier_promotion_counter", tier_promotion_counter == null ? null : tier_promotion_counter.Serialize() }
            };
        }
    }
}
