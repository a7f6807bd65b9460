using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GooglePurchaseResponse : IDLiteBase
    {
        public PersonPossession possession;

        public GooglePurchaseResponse(Dictionary<string, object> dict)
        {
            possession = GetItem(dict, "possession") == null ? null : new PersonPossession((Dictionary<string, object>)GetItem(dict, "possession"));
        }
    }
}
