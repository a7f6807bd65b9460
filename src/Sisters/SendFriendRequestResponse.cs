/*
 * Wraps the friend request returned by the reply; friend_request stays null when the reply's item
 * is null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class SendFriendRequestResponse : IDLiteBase
    {
        public FriendRequestWithPersonInfo friend_request;

        public SendFriendRequestResponse(Dictionary<string, object> dict)
        {
            friend_request = GetItem(dict, "friend_request") == null ? null : new FriendRequestWithPersonInfo((Dictionary<string, object>)GetItem(dict, "friend_request"));
        }
    }
}
