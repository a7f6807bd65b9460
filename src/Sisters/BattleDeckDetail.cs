/*
 * Holds one deck slot's order id, hero id and soldier id and copies them to and from a
 * string-keyed dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// One slot of a deck shown to an opponent.
    /// </summary>
    [Serializable]
    public class BattleDeckDetail : IDLiteBase
    {
        public int order_id;
        /// <summary>
        /// The hero id is a long while the other two ids are ints, so each goes through the
        /// matching parse helper.
        /// </summary>
        public long hero_id;
        public int soldier_id;

        /// <summary>
        /// The arguments follow order_id, hero_id, soldier_id; the two int ids can be swapped
        /// without a compiler error.
        /// </summary>
        public BattleDeckDetail(int order_id, long hero_id, int soldier_id)
        {
            this.order_id = order_id;
            this.hero_id = hero_id;
            this.soldier_id = soldier_id;
        }

        public BattleDeckDetail(Dictionary<string, object> dict)
        {
            order_id = ParseInt(GetItem(dict, "order_id"));
            hero_id = ParseLong(GetItem(dict, "hero_id"));
            soldier_id = ParseInt(GetItem(dict, "soldier_id"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "order_id", order_id },
                { "hero_id", hero_id },
                { "soldier_id", soldier_id }
            };
        }
    }
}
