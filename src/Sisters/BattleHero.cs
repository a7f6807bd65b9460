/*
 * Holds one hero entry as a master id and a level, and converts it to and from a string-keyed
 * dictionary. The dictionary constructor reads the same two keys that Serialize writes, so feeding
 * a Serialize result back in rebuilds the same pair.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleHero : IDLiteBase
    {
        public int hero_m_id;
        public int level;

        public BattleHero(
            int hero_m_id,
            int level)
        {
            this.hero_m_id = hero_m_id;
            this.level = level;
        }

        /// <summary>
        /// Key names here must match those in Serialize below; renaming a key on one side only
        /// breaks the round trip.
        /// </summary>
        public BattleHero(Dictionary<string, object> dict)
        {
            hero_m_id = ParseInt(GetItem(dict, "hero_m_id"));
            level = ParseInt(GetItem(dict, "level"));
        }

        public override string ToString()
        {
            return "BattleHero(hero_m_id=" + hero_m_id +
                ", level=" + level +
                ")";
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "hero_m_id", hero_m_id
                }
                ,
                {
                    "level", level
                }
            };
        }
    }
}
