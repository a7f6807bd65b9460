using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class FriendRequestListToMeResponse : IDLiteBase
    {
        public FriendRequestListToMeResponse(Dictionary<string, object> dict)
        {
        }
    }
}
