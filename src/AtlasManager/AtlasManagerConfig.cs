/*
 * Holds a global, initially empty list of replaceable texture configurations.
 */
using System.Collections.Generic;

using MiniJSON;

namespace AtlasManager
{
    public class AtlasManagerConfig
    {
        public static readonly List<IReplacableTextureData> AtlasConfigData = new List<IReplacableTextureData>();
    }
}
