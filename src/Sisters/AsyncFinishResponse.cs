/*
 * Reads the response when a battle finishes: the rewards and the before-and-after battle results,
 * each left null when its entry is null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AsyncFinishResponse : IDLiteBase
    {
        public BattleResultRewards battle_result_rewards;
        public AsyncBattleResults async_battle_results;

        public AsyncFinishResponse(Dictionary<string, object> dict)
        {
            battle_result_rewards = GetItem(dict, "battle_result_rewards") == null ? null : new BattleResultRewards((Dictionary<string, object>)GetItem(dict, "battle_result_rewards"));
            // AsyncBattleResults parses its own three Changes parts from this nested dictionary.
            async_battle_results = GetItem(dict, "async_battle_results") == null ? null : new AsyncBattleResults((Dictionary<string, object>)GetItem(dict, "async_battle_results"));
        }
    }
}
