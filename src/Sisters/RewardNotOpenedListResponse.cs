using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class RewardNotOpenedListResponse : IDLiteBase
    {
        public RewardNotOpenedListResponse(Dictionary<string, object> dict)
        {
        }
    }
}
