using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class FriendRequestListFromMeResponse : IDLiteBase
    {
        public FriendRequestListFromMeResponse(Dictionary<string, object> dict)
        {
        }
    }
}
