/*
 * Describes one alliance member: the person, the join time, assist counts and resource
 * contributions. The dictionary constructor reads all ten keys, but the field constructor sets
 * only the person, the join time and the assist data. Serialize writes all ten keys back, so an
 * object built by the field constructor serializes its contribution totals as zero.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A member of the player's alliance.
    /// </summary>
    [Serializable]
    public class AllianceMemberWithPersonInfo : IDLiteBase
    {
        public OtherPerson person;
        public long joined_at;
        /// <summary>
        /// Nullable, so an absent value can stay null; Serialize writes it unchanged, boxed as a
        /// long or as null.
        /// </summary>
        public long? last_assist_requested_at;
        public int member_assist_count;
        public int member_assisted_count;
        public int contributed_food;
        public int contributed_wood;
        public int contributed_stone;
        public int contributed_gold;
        public int contributed_alliance_point;

        /// <summary>
        /// Leaves the five contributed_ fields at their default of zero; set them afterwards if
        /// they are needed.
        /// </summary>
        public AllianceMemberWithPersonInfo(OtherPerson person, long joined_at, long? last_assist_requested_at, int member_assist_count, int member_assisted_count)
        {
            this.person = person;
            this.joined_at = joined_at;
            this.last_assist_requested_at = last_assist_requested_at;
            this.member_assist_count = member_assist_count;
            this.member_assisted_count = member_assisted_count;
        }

        public AllianceMemberWithPersonInfo(Dictionary<string, object> dict)
        {
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            joined_at = ParseLong(GetItem(dict, "joined_at"));
            // Unlike the other counts, this value goes through ParseNullableLong, because the
            // field may hold no value.
            last_assist_requested_at = ParseNullableLong(GetItem(dict, "last_assist_requested_at"));
            member_assist_count = ParseInt(GetItem(dict, "member_assist_count"));
            member_assisted_count = ParseInt(GetItem(dict, "member_assisted_count"));
            contributed_food = ParseInt(GetItem(dict, "contributed_food"));
            contributed_wood = ParseInt(GetItem(dict, "contributed_wood"));
            contributed_stone = ParseInt(GetItem(dict, "contributed_stone"));
            contributed_gold = ParseInt(GetItem(dict, "contributed_gold"));
            contributed_alliance_point = ParseInt(GetItem(dict, "contributed_alliance_point"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "person", person == null ? null : person.Serialize() },
                { "joined_at", joined_at },
                { "last_assist_requested_at", last_assist_requested_at },
                { "member_assist_count", member_assist_count },
                { "member_assisted_count", member_assisted_count },
                { "contributed_food", contributed_food },
                { "contributed_wood", contributed_wood },
                { "contributed_stone", contributed_stone },
                { "contributed_gold", contributed_gold },
                { "contributed_alliance_point", contributed_alliance_point }
            };
        }

        /// <summary>
        /// Member and Joined_at are read-only aliases of person and joined_at.
        /// </summary>
        public OtherPerson Member { get { return person; } }
        public long Joined_at { get { return joined_at; } }
    }
}
