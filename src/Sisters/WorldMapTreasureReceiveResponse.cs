/*
 * Reads the player's possessions from a treasure receive response. possession stays null if the
 * entry is missing or null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class WorldMapTreasureReceiveResponse : IDLiteBase
    {
        public PersonPossession possession;

        public WorldMapTreasureReceiveResponse(Dictionary<string, object> dict)
        {
            possession = GetItem(dict, "possession") == null ? null : new PersonPossession((Dictionary<string, object>)GetItem(dict, "possession"));
        }
    }
}
