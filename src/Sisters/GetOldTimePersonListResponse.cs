using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetOldTimePersonListResponse : IDLiteBase
    {
        public GetOldTimePersonListResponse(Dictionary<string, object> dict)
        {
        }
    }
}
