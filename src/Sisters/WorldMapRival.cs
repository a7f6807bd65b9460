using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A rival shown on the world map.
    /// </summary>
    [Serializable]
    public class WorldMapRival : IDLiteBase
    {
        public WorldMapRival(Dictionary<string, object> dict)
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
