using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetPresetListResponse : IDLiteBase
    {
        public GetPresetListResponse(Dictionary<string, object> dict)
        {
        }
    }
}
