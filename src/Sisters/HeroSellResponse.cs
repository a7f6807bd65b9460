using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class HeroSellResponse : IDLiteBase
    {
        public PersonPossession possession;

        public HeroSellResponse(Dictionary<string, object> dict)
        {
            possession = GetItem(dict, "possession") == null ? null : new PersonPossession((Dictionary<string, object>)GetItem(dict, "possession"));
        }
    }
}
