using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class FriendRequestListToMeResponse : IDLiteBase
    {
        public List<FriendRequestWithPersonInfo> friend_requests;

        public FriendRequestListToMeResponse(Dictionary<string, object> dict)
        {
            friend_requests = GetList(dict, "friend_requests", o => new FriendRequestWithPersonInfo((Dictionary<string, object>)o));
        }
    }
}
