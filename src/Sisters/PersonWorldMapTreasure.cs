/*
 * One treasure on the world map: its id, a GameElementType, an amount and a campaign category id.
 * It can only be built from a dictionary, and Serialize writes back the same four keys, with
 * game_element_type as an int.
 */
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
        public long id;

        public GameElementType game_element_type;

        public int amount;

        public int campaign_category_id;

        public PersonWorldMapTreasure(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            // The value is cast from int, so a number that names no GameElementType member still
            // lands in the field unchanged.
            game_element_type = (GameElementType)ParseInt(GetItem(dict, "game_element_type"));
            amount = ParseInt(GetItem(dict, "amount"));
            campaign_category_id = ParseInt(GetItem(dict, "campaign_category_id"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "game_element_type", (int)game_element_type },
                { "amount", amount },
                { "campaign_category_id", campaign_category_id },
            };
        }
    }
}
