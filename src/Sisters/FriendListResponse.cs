using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class FriendListResponse : IDLiteBase
    {
        public FriendListResponse(Dictionary<string, object> dict)
        {
        }
    }
}
