/*
 * Wraps a list of per-kind soldier losses so it can nest in other records, such as the rival's
 * losses in AllianceRevengeDetail.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleDecreaseSoldiers : IDLiteBase
    {
        public List<BattleDecreaseSoldier> battle_decrease_soldiers;

        public BattleDecreaseSoldiers(List<BattleDecreaseSoldier> battle_decrease_soldiers)
        {
            this.battle_decrease_soldiers = battle_decrease_soldiers;
        }

        public BattleDecreaseSoldiers(Dictionary<string, object> dict)
        {
            // Each list item is cast to a dictionary and turned into a BattleDecreaseSoldier;
            // SerializeList reverses this under the same key.
            battle_decrease_soldiers = GetList(dict, "battle_decrease_soldiers", o => new BattleDecreaseSoldier((Dictionary<string, object>)o));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "battle_decrease_soldiers", SerializeList(battle_decrease_soldiers) }
            };
        }
    }
}
