/*
 * Holds the player's own alliance: the fields of OtherAlliance plus emblems, points, exp and two
 * nullable times. The constructor lets the base read its part of dict first and then reads the
 * rest; Serialize starts from the base's dictionary and adds five keys to it.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// The player's own alliance: the public view and what only members see.
    /// </summary>
    [Serializable]
    public class PrivateAlliance : OtherAlliance
    {
        public List<int> emblems;
        public int current_alliance_point;
        public int exp;
        public long? last_scout_closed_at;
        public long? name_changed_at;

        public PrivateAlliance(Dictionary<string, object> dict) : base(dict)
        {
            emblems = GetList(dict, "emblems", o => ParseInt(o));
            current_alliance_point = ParseInt(GetItem(dict, "current_alliance_point"));
            exp = ParseInt(GetItem(dict, "exp"));
            last_scout_closed_at = ParseNullableLong(GetItem(dict, "last_scout_closed_at"));
            name_changed_at = ParseNullableLong(GetItem(dict, "name_changed_at"));
        }

        public int CurrentAlliancePoint { get { return current_alliance_point; } }
        public int CurrentExp { get { return exp; } }
        /// <summary>
        /// Passes level + 1, where level comes from OtherAlliance; at level 3 it asks
        /// AccumAllianceExp for 4. The value is computed again on each read.
        /// </summary>
        public int NextExp { get { return DataModelImplements.G.levelUpService.AccumAllianceExp(level + 1); } }
        public long? NameChangedAt { get { return name_changed_at; } }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            // emblems is written as the List<int> itself, unconverted; the nullable times go in as
            // boxed long?, so a time with no value becomes null.
            dict["emblems"] = emblems;
            dict["current_alliance_point"] = current_alliance_point;
            dict["exp"] = exp;
            dict["last_scout_closed_at"] = last_scout_closed_at;
            dict["name_changed_at"] = name_changed_at;
            return dict;
        }
    }
}
