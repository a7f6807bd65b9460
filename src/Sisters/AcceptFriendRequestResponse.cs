using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AcceptFriendRequestResponse : IDLiteBase
    {
        public AcceptFriendRequestResponse(Dictionary<string, object> dict)
        {
        }
    }
}
