using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// An amount of one game element.
    /// </summary>
    [Serializable]
    public class GameElement : IDLiteBase
    {
        public GameElementType game_element_type;
        public int element_m_id;
        public int amount;

        public GameElement(GameElementType game_element_type, int element_m_id, int amount)
        {
            this.game_element_type = game_element_type;
            this.element_m_id = element_m_id;
            this.amount = amount;
        }

        public GameElement(Dictionary<string, object> dict)
        {
            game_element_type = (GameElementType)ParseInt(GetItem(dict, "game_element_type"));
            element_m_id = ParseInt(GetItem(dict, "element_m_id"));
            amount = ParseInt(GetItem(dict, "amount"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "game_element_type", (int)game_element_type },
                { "element_m_id", element_m_id },
                { "amount", amount }
            };
        }
    }
}
