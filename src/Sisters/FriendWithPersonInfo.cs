using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A friend of the player.
    /// </summary>
    [Serializable]
    public class FriendWithPersonInfo : IDLiteBase
    {
        public long id;
        public OtherPerson person;
        public bool is_sns_friend;

        public FriendWithPersonInfo(long id, OtherPerson person, bool is_sns_friend)
        {
            this.id = id;
            this.person = person;
            this.is_sns_friend = is_sns_friend;
        }

        public FriendWithPersonInfo(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            is_sns_friend = ParseBool(GetItem(dict, "is_sns_friend"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "person", person == null ? null : person.Serialize() },
                { "is_sns_friend", is_sns_friend }
            };
        }

        public bool IsSnsFriend { get { return is_sns_friend; } }
    }
}
