using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GooglePrePurchaseResponse : IDLiteBase
    {
        public string payload;

        public GooglePrePurchaseResponse(Dictionary<string, object> dict)
        {
            payload = ParseString(GetItem(dict, "payload"));
        }
    }
}
