/*
 * Holds another player's public profile as plain fields, built either from values in hand or from
 * a reply dictionary, with read-only properties for some fields and the master lookups in the
 * other part of this partial class. Serialize writes each field under the key the dictionary
 * constructor reads, with sns_type as its int value, so its output can be read back by that
 * constructor.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Another player's public profile, as a reply carries it.
    /// </summary>
    [Serializable]
    public partial class OtherPerson : IDLiteBase
    {
        public int id;
        public string name;
        public int level;
        public int title_m_id;
        public int main_civilization_id;
        public int main_age;
        public int main_civilization_level;
        public long last_login_at;
        public SnsType sns_type;
        public int icon_hero_m_id;
        public int honor_points;
        public int tier_class_m_id;

        /// <summary>
        /// The twelve parameters come in the same order as the fields.
        /// </summary>
        public OtherPerson(int id, string name, int level, int title_m_id, int main_civilization_id, int main_age, int main_civilization_level, long last_login_at, SnsType sns_type, int icon_hero_m_id, int honor_points, int tier_class_m_id)
        {
            this.id = id;
            this.name = name;
            this.level = level;
            this.title_m_id = title_m_id;
            this.main_civilization_id = main_civilization_id;
            this.main_age = main_age;
            this.main_civilization_level = main_civilization_level;
            this.last_login_at = last_login_at;
            this.sns_type = sns_type;
            this.icon_hero_m_id = icon_hero_m_id;
            this.honor_points = honor_points;
            this.tier_class_m_id = tier_class_m_id;
        }

        /// <summary>
        /// Reads every field through GetItem and the Parse helper for its type; sns_type comes as
        /// an int and is cast to SnsType, so a number that names no SnsType member still lands in
        /// the field unchanged.
        /// </summary>
        public OtherPerson(Dictionary<string, object> dict)
        {
            id = ParseInt(GetItem(dict, "id"));
            name = ParseString(GetItem(dict, "name"));
            level = ParseInt(GetItem(dict, "level"));
            title_m_id = ParseInt(GetItem(dict, "title_m_id"));
            main_civilization_id = ParseInt(GetItem(dict, "main_civilization_id"));
            main_age = ParseInt(GetItem(dict, "main_age"));
            main_civilization_level = ParseInt(GetItem(dict, "main_civilization_level"));
            last_login_at = ParseLong(GetItem(dict, "last_login_at"));
            sns_type = (SnsType)ParseInt(GetItem(dict, "sns_type"));
            icon_hero_m_id = ParseInt(GetItem(dict, "icon_hero_m_id"));
            honor_points = ParseInt(GetItem(dict, "honor_points"));
            tier_class_m_id = ParseInt(GetItem(dict, "tier_class_m_id"));
        }

        /// <summary>
        /// Age returns main_age and MainCivilizationID returns main_civilization_id; the other
        /// properties return the field of the same name.
        /// </summary>
        public int ID { get { return id; } }
        public string Name { get { return name; } }
        public int Level { get { return level; } }
        public int Age { get { return main_age; } }
        public int MainCivilizationID { get { return main_civilization_id; } }
        public long LastLoginAt { get { return last_login_at; } }

        /// <summary>
        /// Only sns_type is converted, to int, which matches the cast in the dictionary
        /// constructor.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id }, { "name", name }, { "level", level }, { "title_m_id", title_m_id },
                { "main_civilization_id", main_civilization_id }, { "main_age", main_age },
                { "main_civilization_level", main_civilization_level }, { "last_login_at", last_login_at },
                { "sns_type", (int)sns_type }, { "icon_hero_m_id", icon_hero_m_id },
                { "honor_points", honor_points }, { "tier_class_m_id", tier_class_m_id }
            };
        }
    }
}
