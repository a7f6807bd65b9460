using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class SendFriendRequestResponse : IDLiteBase
    {
        public SendFriendRequestResponse(Dictionary<string, object> dict)
        {
        }
    }
}
