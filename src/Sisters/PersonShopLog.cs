using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// One purchase of the player in the shop, kept as the reply gave it.
    /// </summary>
    [Serializable]
    public class PersonShopLog : IDLiteBase
    {
        public Dictionary<string, object> data;

        public PersonShopLog(Dictionary<string, object> dict)
        {
            data = dict;
        }

        public override Dictionary<string, object> Serialize()
        {
            return data;
        }
    }
}
