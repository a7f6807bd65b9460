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
        public long? last_assist_requested_at;
        public int member_assist_count;
        public int member_assisted_count;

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
            last_assist_requested_at = ParseNullableLong(GetItem(dict, "last_assist_requested_at"));
            member_assist_count = ParseInt(GetItem(dict, "member_assist_count"));
            member_assisted_count = ParseInt(GetItem(dict, "member_assisted_count"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "person", person == null ? null : person.Serialize() },
                { "joined_at", joined_at },
                { "last_assist_requested_at", last_assist_requested_at },
                { "member_assist_count", member_assist_count },
                { "member_assisted_count", member_assisted_count }
            };
        }

        public OtherPerson Member { get { return person; } }
        public long Joined_at { get { return joined_at; } }
    }
}
