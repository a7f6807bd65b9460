using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class InformationGetNextPageResponse : IDLiteBase
    {
        public InformationGetNextPageResponse(Dictionary<string, object> dict)
        {
        }
    }
}
