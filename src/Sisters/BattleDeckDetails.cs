/*
 * Wraps a deck as a list of slots, stored under deck_details as a list of dictionaries.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// The deck of a defender in a raid.
    /// </summary>
    [Serializable]
    public class BattleDeckDetails : IDLiteBase
    {
        public List<BattleDeckDetail> deck_details;

        public BattleDeckDetails(List<BattleDeckDetail> deck_details)
        {
            this.deck_details = deck_details;
        }

        public BattleDeckDetails(Dictionary<string, object> dict)
        {
            // The lambda casts each item to a dictionary and builds a BattleDeckDetail from it;
            // Serialize turns the list back through SerializeList.
            deck_details = GetList(dict, "deck_details", o => new BattleDeckDetail((Dictionary<string, object>)o));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "deck_details", SerializeList(deck_details) }
            };
        }
    }
}
