/*
 * Reads the reply to accepting a friend request: the friend entry, built from its nested
 * dictionary, or null when the reply holds none.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AcceptFriendRequestResponse : IDLiteBase
    {
        public FriendWithPersonInfo friend;

        public AcceptFriendRequestResponse(Dictionary<string, object> dict)
        {
            friend = GetItem(dict, "friend") == null ? null : new FriendWithPersonInfo((Dictionary<string, object>)GetItem(dict, "friend"));
        }
    }
}
