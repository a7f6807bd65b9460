using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class InformationGetAllResponse : IDLiteBase
    {
        public InformationGetAllResponse(Dictionary<string, object> dict)
        {
        }
    }
}
