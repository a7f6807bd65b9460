using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A friend request sent or received.
    /// </summary>
    [Serializable]
    public class FriendRequestWithPersonInfo : IDLiteBase
    {
        public long id;
        public OtherPerson person;
        public long sent_at;

        public FriendRequestWithPersonInfo(long id, OtherPerson person, long sent_at)
        {
            this.id = id;
            this.person = person;
            this.sent_at = sent_at;
        }

        public FriendRequestWithPersonInfo(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            sent_at = ParseLong(GetItem(dict, "sent_at"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "person", person == null ? null : person.Serialize() },
                { "sent_at", sent_at }
            };
        }

        public long RequestID { get { return id; } }
        public long SentTime { get { return sent_at; } }
    }
}
