/*
 * Carries one candidate record: its own long id, the defending and offending person ids, and the
 * offense side's level, icon hero, title, civilization, civilization level and age, and tier
 * class, plus a long battle_rob_at value. The dictionary constructor reads each key through
 * ParseLong or ParseInt to match the field's width, and Serialize writes the same eleven keys
 * back. BattleRobSetResponse wraps one of these.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleRobCandidate : IDLiteBase
    {
        /// <summary>
        /// This is the only id held as a long; the person ids beside it are ints, so the two kinds
        /// of id are parsed and stored at different widths.
        /// </summary>
        public long id;
        public int defense_person_id;
        /// <summary>
        /// Fields prefixed offense_ describe the offense person only; the defense side is
        /// represented by its id alone.
        /// </summary>
        public int offense_person_id;
        public int offense_level;
        /// <summary>
        /// The _m_id fields hold master ids as plain ints; nothing in this class resolves them to
        /// other data.
        /// </summary>
        public int offense_icon_hero_m_id;
        public int offense_title_m_id;
        public int offense_civilization_m_id;
        public int offense_civilization_level;
        public int offense_civilization_age;
        public int offense_tier_class_m_id;
        /// <summary>
        /// Kept as a raw long, like finished_at in BattleRobBattle, and written back unchanged.
        /// </summary>
        public long battle_rob_at;

        /// <summary>
        /// Takes every field by position; many adjacent parameters share type int, so swapping two
        /// at a call site still compiles.
        /// </summary>
        public BattleRobCandidate(
            long id,
            int defense_person_id,
            int offense_person_id,
            int offense_level,
            int offense_icon_hero_m_id,
            int offense_title_m_id,
            int offense_civilization_m_id,
            int offense_civilization_level,
            int offense_civilization_age,
            int offense_tier_class_m_id,
            long battle_rob_at)
        {
            this.id = id;
            this.defense_person_id = defense_person_id;
            this.offense_person_id = offense_person_id;
            this.offense_level = offense_level;
            this.offense_icon_hero_m_id = offense_icon_hero_m_id;
            this.offense_title_m_id = offense_title_m_id;
            this.offense_civilization_m_id = offense_civilization_m_id;
            this.offense_civilization_level = offense_civilization_level;
            this.offense_civilization_age = offense_civilization_age;
            this.offense_tier_class_m_id = offense_tier_class_m_id;
            this.battle_rob_at = battle_rob_at;
        }

        /// <summary>
        /// id and battle_rob_at use ParseLong and the rest use ParseInt; changing a field's type
        /// means changing both its parser here and the boxed value written in Serialize.
        /// </summary>
        public BattleRobCandidate(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            defense_person_id = ParseInt(GetItem(dict, "defense_person_id"));
            offense_person_id = ParseInt(GetItem(dict, "offense_person_id"));
            offense_level = ParseInt(GetItem(dict, "offense_level"));
            offense_icon_hero_m_id = ParseInt(GetItem(dict, "offense_icon_hero_m_id"));
            offense_title_m_id = ParseInt(GetItem(dict, "offense_title_m_id"));
            offense_civilization_m_id = ParseInt(GetItem(dict, "offense_civilization_m_id"));
            offense_civilization_level = ParseInt(GetItem(dict, "offense_civilization_level"));
            offense_civilization_age = ParseInt(GetItem(dict, "offense_civilization_age"));
            offense_tier_class_m_id = ParseInt(GetItem(dict, "offense_tier_class_m_id"));
            battle_rob_at = ParseLong(GetItem(dict, "battle_rob_at"));
        }

        public override string ToString()
        {
            return "BattleRobCandidate(id=" + id +
                ", defense_person_id=" + defense_person_id +
                ", offense_person_id=" + offense_person_id +
                ", offense_level=" + offense_level +
                ", offense_icon_hero_m_id=" + offense_icon_hero_m_id +
                ", offense_title_m_id=" + offense_title_m_id +
                ", offense_civilization_m_id=" + offense_civilization_m_id +
                ", offense_civilization_level=" + offense_civilization_level +
                ", offense_civilization_age=" + offense_civilization_age +
                ", offense_tier_class_m_id=" + offense_tier_class_m_id +
                ", battle_rob_at=" + battle_rob_at +
                ")";
        }

        /// <summary>
        /// Values are boxed as their field types, long for id and battle_rob_at and int for the
        /// rest, so a reader of this dictionary sees the same split.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "id", id
                }
                ,
                {
                    "defense_person_id", defense_person_id
                }
                ,
                {
                    "offense_person_id", offense_person_id
                }
                ,
                {
                    "offense_level", offense_level
                }
                ,
                {
                    "offense_icon_hero_m_id", offense_icon_hero_m_id
                }
                ,
                {
                    "offense_title_m_id", offense_title_m_id
                }
                ,
                {
                    "offense_civilization_m_id", offense_civilization_m_id
                }
                ,
                {
                    "offense_civilization_level", offense_civilization_level
                }
                ,
                {
                    "offense_civilization_age", offense_civilization_age
                }
                ,
                {
                    "offense_tier_class_m_id", offense_tier_class_m_id
                }
                ,
                {
                    "battle_rob_at", battle_rob_at
                }
            };
        }
    }
}
