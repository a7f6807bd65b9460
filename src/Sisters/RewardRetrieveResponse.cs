using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class RewardRetrieveResponse : IDLiteBase
    {
        public RewardRetrieveResponse(Dictionary<string, object> dict)
        {
        }
    }
}
