using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class RewardOpenedHistoryResponse : IDLiteBase
    {
        public RewardOpenedHistoryResponse(Dictionary<string, object> dict)
        {
        }
    }
}
