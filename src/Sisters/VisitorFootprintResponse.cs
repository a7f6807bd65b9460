using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class VisitorFootprintResponse : IDLiteBase
    {
        public VisitorFootprintResponse(Dictionary<string, object> dict)
        {
        }
    }
}
