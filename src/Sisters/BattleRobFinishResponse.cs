/*
 * Bundles the looted result and the battle result rewards. Both parts are optional: a null value
 * under either key leaves that field null, and Serialize then writes null under that key rather
 * than leaving the key out.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleRobFinishResponse : IDLiteBase
    {
        public BattleRobLootedResult looted;
        public BattleResultRewards battle_result_rewards;

        public BattleRobFinishResponse(
            BattleRobLootedResult looted,
            BattleResultRewards battle_result_rewards)
        {
            this.looted = looted;
            this.battle_result_rewards = battle_result_rewards;
        }

        public BattleRobFinishResponse(Dictionary<string, object> dict)
        {
            // GetItem is called twice per key, once for the null test and once for the cast; a
            // non-null value that is not a dictionary throws InvalidCastException.
            looted = GetItem(dict, "looted") == null ? null:new BattleRobLootedResult((Dictionary<string, object>)GetItem(dict, "looted"));
            battle_result_rewards = GetItem(dict, "battle_result_rewards") == null ? null:new BattleResultRewards((Dictionary<string, object>)GetItem(dict, "battle_result_rewards"));
        }

        public override string ToString()
        {
            return "BattleRobFinishResponse(looted=" + looted +
                ", battle_result_rewards=" + battle_result_rewards +
                ")";
        }

        /// <summary>
        /// Both keys are written every time, with null values where the fields are null.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "looted", looted == null ? null:looted.Serialize()
                }
                ,
                {
                    "battle_result_rewards", battle_result_rewards == null ? null:battle_result_rewards.Serialize()
                }
            };
        }
    }
}
