/*
 * Holds one rival on the world map: a person id and that person's data, read from and written to a
 * dictionary under the keys person_id and person.
 */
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
        public int person_id;

        public OtherPerson person;

        public WorldMapRival(Dictionary<string, object> dict)
        {
            person_id = ParseInt(GetItem(dict, "person_id"));
            // A null or missing person entry leaves person null, and Serialize writes null for it.
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "person_id", person_id },
                { "person", person == null ? null : person.Serialize() },
            };
        }
    }
}
