using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetLatestRewardAndInformationResponse : IDLiteBase
    {
        public GetLatestRewardAndInformationResponse(Dictionary<string, object> dict)
        {
        }
    }
}
