using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A treasure of the player on the world map.
    /// </summary>
    [Serializable]
    public class PersonWorldMapTreasure : IDLiteBase
    {
        public PersonWorldMapTreasure(Dictionary<string, object> dict)
        {
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {

            };
        }
    }
}
