/*
 * Records a hero id, a battle soldier id and an amount, built from values or from a dictionary and
 * serialized under the same three keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Soldiers that went into a battle with one hero.
    /// </summary>
    [Serializable]
    public class SortieSoldier : IDLiteBase
    {
        public int hero_m_id;
        public int battle_soldier_m_id;
        public int amount;

        public SortieSoldier(int hero_m_id, int battle_soldier_m_id, int amount)
        {
            this.hero_m_id = hero_m_id;
            this.battle_soldier_m_id = battle_soldier_m_id;
            this.amount = amount;
        }

        /// <summary>
        /// Each field goes through ParseInt under a key equal to its name, matching the keys
        /// Serialize writes, so the two stay paired.
        /// </summary>
        public SortieSoldier(Dictionary<string, object> dict)
        {
            hero_m_id = ParseInt(GetItem(dict, "hero_m_id"));
            battle_soldier_m_id = ParseInt(GetItem(dict, "battle_soldier_m_id"));
            amount = ParseInt(GetItem(dict, "amount"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "hero_m_id", hero_m_id },
                { "battle_soldier_m_id", battle_soldier_m_id },
                { "amount", amount }
            };
        }
    }
}
