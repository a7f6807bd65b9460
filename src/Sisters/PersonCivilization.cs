/*
 * Holds the player's state for one civilization: its master id, age, the increase_age_time stamp,
 * level and level_exp. Both constructors fill the same five fields, and Serialize writes them
 * under the keys the dictionary constructor reads, so a civilization can be written and read back;
 * PersonCivilizationState and OtherCivilizationData hold lists of it.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// The state of one civilization of the player.
    /// </summary>
    [Serializable]
    public class PersonCivilization : IDLiteBase
    {
        public int civilization_m_id;
        public int age;
        /// <summary>
        /// Only increase_age_time is a long, read with ParseLong; the other fields are ints.
        /// </summary>
        public long increase_age_time;
        public int level;
        public int level_exp;

        public PersonCivilization(int civilization_m_id, int age, long increase_age_time, int level, int level_exp)
        {
            this.civilization_m_id = civilization_m_id;
            this.age = age;
            this.increase_age_time = increase_age_time;
            this.level = level;
            this.level_exp = level_exp;
        }

        public PersonCivilization(Dictionary<string, object> dict)
        {
            civilization_m_id = ParseInt(GetItem(dict, "civilization_m_id"));
            age = ParseInt(GetItem(dict, "age"));
            increase_age_time = ParseLong(GetItem(dict, "increase_age_time"));
            level = ParseInt(GetItem(dict, "level"));
            level_exp = ParseInt(GetItem(dict, "level_exp"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "civilization_m_id", civilization_m_id },
                { "age", age },
                { "increase_age_time", increase_age_time },
                { "level", level },
                { "level_exp", level_exp }
            };
        }
    }
}
