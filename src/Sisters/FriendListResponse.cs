using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class FriendListResponse : IDLiteBase
    {
        public List<FriendWithPersonInfo> friends;

        public FriendListResponse(Dictionary<string, object> dict)
        {
            friends = GetList(dict, "friends", o => new FriendWithPersonInfo((Dictionary<string, object>)o));
        }
    }
}
