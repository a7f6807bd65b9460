/*
 * Holds another player's buildings as a list of PersonBuilding, built either from a list in hand
 * or from a reply dictionary, and written back under the same "buildings_data" key.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Another player's town.
    /// </summary>
    [Serializable]
    public class OtherCityData : IDLiteBase
    {
        public List<PersonBuilding> buildings_data;

        public OtherCityData(List<PersonBuilding> buildings_data)
        {
            this.buildings_data = buildings_data;
        }

        public OtherCityData(Dictionary<string, object> dict)
        {
            // Each list element must be a dictionary, or the cast in the lambda throws
            // InvalidCastException.
            buildings_data = GetList(dict, "buildings_data", o => new PersonBuilding((Dictionary<string, object>)o));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "buildings_data", SerializeList(buildings_data) }
            };
        }
    }
}
