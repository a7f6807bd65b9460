using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A building of the town, kept as the reply gave it.
    /// </summary>
    [Serializable]
    public class PersonBuilding : IDLiteBase
    {
        public Dictionary<string, object> data;

        public PersonBuilding(Dictionary<string, object> dict)
        {
            data = dict;
        }

        public override Dictionary<string, object> Serialize()
        {
            return data;
        }
    }
}
