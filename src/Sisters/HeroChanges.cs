using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A before and after pair for one hero of the deck.
    /// </summary>
    [Serializable]
    public class HeroChanges : Changes
    {
        public long person_hero_id;

        public HeroChanges(Dictionary<string, object> dict) : base(dict)
        {
            person_hero_id = ParseLong(GetItem(dict, "person_hero_id"));
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            dict["person_hero_id"] = person_hero_id;
            return dict;
        }
    }
}
