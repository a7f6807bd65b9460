/*
 * One slot of a deck: a hero id, an order_id and a soldier id, read from and written to a
 * dictionary under the same three keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// One hero and soldier slot of a deck.
    /// </summary>
    [Serializable]
    public class PersonBattleDeckDetail : IDLiteBase
    {
        public long hero_id;
        public int order_id;
        public int soldier_id;

        /// <summary>
        /// The parameters run hero_id, soldier_id, order_id, which differs from the field order, so
        /// a call with the last two swapped still compiles and mixes them up.
        /// </summary>
        public PersonBattleDeckDetail(long hero_id, int soldier_id, int order_id)
        {
            this.hero_id = hero_id;
            this.order_id = order_id;
            this.soldier_id = soldier_id;
        }

        public PersonBattleDeckDetail(Dictionary<string, object> dict)
        {
            hero_id = ParseLong(GetItem(dict, "hero_id"));
            order_id = ParseInt(GetItem(dict, "order_id"));
            soldier_id = ParseInt(GetItem(dict, "soldier_id"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "hero_id", hero_id },
                { "order_id", order_id },
                { "soldier_id", soldier_id }
            };
        }
    }
}
