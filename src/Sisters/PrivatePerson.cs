/*
 * Holds the player's own profile: the fields OtherPerson has except the three civilization ones,
 * plus exp, owned titles, known heroes, language, tutorial progress, push settings and
 * deck_enable_page. Both constructors fill the same 21 fields, and Serialize writes each one under
 * the key the dictionary constructor reads, so a profile that is written out can be read back.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// The player's own profile.
    /// </summary>
    [Serializable]
    public class PrivatePerson : IDLiteBase
    {
        public int id;
        public string name;
        public int level;
        public int exp;
        public int title_m_id;
        /// <summary>
        /// A list of title master ids, read element by element with ParseInt; title_m_id above is a
        /// single id.
        /// </summary>
        public List<int> owning_title_m_id;
        public long last_login_at;
        /// <summary>
        /// last_renamed_at and created_at are longs read with ParseLong, like last_login_at; none
        /// of the three is nullable here.
        /// </summary>
        public long last_renamed_at;
        public long created_at;
        public SnsType sns_type;
        public LanguageCode language;
        public List<int> known_hero_m_ids;
        public int icon_hero_m_id;
        public int honor_points;
        public int tier_class_m_id;
        /// <summary>
        /// Travels as an int, like sns_type and language; it is cast to TutorialProgress on reading
        /// and back to int in Serialize.
        /// </summary>
        public TutorialProgress tutorial_progress;
        public int matching_changed_counter;
        public bool remote_push_on;
        /// <summary>
        /// device_token and object_id are read with ParseNullableString instead of ParseString,
        /// unlike name.
        /// </summary>
        public string device_token;
        public string object_id;
        public int deck_enable_page;

        /// <summary>
        /// The 21 parameters are in field order, and the list arguments are kept as given, not
        /// copied.
        /// </summary>
        public PrivatePerson(int id, string name, int level, int exp, int title_m_id, List<int> owning_title_m_id, long last_login_at, long last_renamed_at, long created_at, SnsType sns_type, LanguageCode language, List<int> known_hero_m_ids, int icon_hero_m_id, int honor_points, int tier_class_m_id, TutorialProgress tutorial_progress, int matching_changed_counter, bool remote_push_on, string device_token, string object_id, int deck_enable_page)
        {
            this.id = id;
            this.name = name;
            this.level = level;
            this.exp = exp;
            this.title_m_id = title_m_id;
            this.owning_title_m_id = owning_title_m_id;
            this.last_login_at = last_login_at;
            this.last_renamed_at = last_renamed_at;
            this.created_at = created_at;
            this.sns_type = sns_type;
            this.language = language;
            this.known_hero_m_ids = known_hero_m_ids;
            this.icon_hero_m_id = icon_hero_m_id;
            this.honor_points = honor_points;
            this.tier_class_m_id = tier_class_m_id;
            this.tutorial_progress = tutorial_progress;
            this.matching_changed_counter = matching_changed_counter;
            this.remote_push_on = remote_push_on;
            this.device_token = device_token;
            this.object_id = object_id;
            this.deck_enable_page = deck_enable_page;
        }

        public PrivatePerson(Dictionary<string, object> dict)
        {
            id = ParseInt(GetItem(dict, "id"));
            name = ParseString(GetItem(dict, "name"));
            level = ParseInt(GetItem(dict, "level"));
            exp = ParseInt(GetItem(dict, "exp"));
            title_m_id = ParseInt(GetItem(dict, "title_m_id"));
            // Both id lists go through GetList with a ParseInt lambda, while the lists of other
            // types use a constructor lambda.
            owning_title_m_id = GetList(dict, "owning_title_m_id", o => ParseInt(o));
            last_login_at = ParseLong(GetItem(dict, "last_login_at"));
            last_renamed_at = ParseLong(GetItem(dict, "last_renamed_at"));
            created_at = ParseLong(GetItem(dict, "created_at"));
            sns_type = (SnsType)ParseInt(GetItem(dict, "sns_type"));
            language = (LanguageCode)ParseInt(GetItem(dict, "language"));
            known_hero_m_ids = GetList(dict, "known_hero_m_ids", o => ParseInt(o));
            icon_hero_m_id = ParseInt(GetItem(dict, "icon_hero_m_id"));
            honor_points = ParseInt(GetItem(dict, "honor_points"));
            tier_class_m_id = ParseInt(GetItem(dict, "tier_class_m_id"));
            // Enum casts from int don't check the value, so a tutorial step or language code that
            // these enums don't name is kept as its number.
            tutorial_progress = (TutorialProgress)ParseInt(GetItem(dict, "tutorial_progress"));
            matching_changed_counter = ParseInt(GetItem(dict, "matching_changed_counter"));
            remote_push_on = ParseBool(GetItem(dict, "remote_push_on"));
            device_token = ParseNullableString(GetItem(dict, "device_token"));
            object_id = ParseNullableString(GetItem(dict, "object_id"));
            deck_enable_page = ParseInt(GetItem(dict, "deck_enable_page"));
        }

        public override Dictionary<string, object> Serialize()
        {
            // Lists go out as the same List<int> objects rather than through SerializeList, and
            // enums go out as ints; device_token and object_id go out as null when they are null.
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "name", name },
                { "level", level },
                { "exp", exp },
                { "title_m_id", title_m_id },
                { "owning_title_m_id", owning_title_m_id },
                { "last_login_at", last_login_at },
                { "last_renamed_at", last_renamed_at },
                { "created_at", created_at },
                { "sns_type", (int)sns_type },
                { "language", (int)language },
                { "known_hero_m_ids", known_hero_m_ids },
                { "icon_hero_m_id", icon_hero_m_id },
                { "honor_points", honor_points },
                { "tier_class_m_id", tier_class_m_id },
                { "tutorial_progress", (int)tutorial_progress },
                { "matching_changed_counter", matching_changed_counter },
                { "remote_push_on", remote_push_on },
                { "device_token", device_token },
                { "object_id", object_id },
                { "deck_enable_page", deck_enable_page }
            };
        }
    }
}
