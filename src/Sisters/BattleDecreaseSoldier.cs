/*
 * Pairs a soldier type id with a count and copies the two ints to and from a string-keyed
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Soldiers of one kind lost in a battle.
    /// </summary>
    [Serializable]
    public class BattleDecreaseSoldier : IDLiteBase
    {
        public int battle_soldier_m_id;
        public int amount;

        public BattleDecreaseSoldier(int battle_soldier_m_id, int amount)
        {
            this.battle_soldier_m_id = battle_soldier_m_id;
            this.amount = amount;
        }

        public BattleDecreaseSoldier(Dictionary<string, object> dict)
        {
            // The keys read here, battle_soldier_m_id and amount, must match the keys Serialize
            // writes, or the round trip loses data.
            battle_soldier_m_id = ParseInt(GetItem(dict, "battle_soldier_m_id"));
            amount = ParseInt(GetItem(dict, "amount"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "battle_soldier_m_id", battle_soldier_m_id },
                { "amount", amount }
            };
        }
    }
}
