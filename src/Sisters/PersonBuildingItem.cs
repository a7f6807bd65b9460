using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// An item placed in a building of the town, kept as the reply gave it.
    /// </summary>
    [Serializable]
    public class PersonBuildingItem : IDLiteBase
    {
        public Dictionary<string, object> data;

        public PersonBuildingItem(Dictionary<string, object> dict)
        {
            data = dict;
        }

        public override Dictionary<string, object> Serialize()
        {
            return data;
        }
    }
}
