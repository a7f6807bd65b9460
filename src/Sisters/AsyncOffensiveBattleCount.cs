/*
 * Holds a count of battles and a count of wins, copying both ints to and from a string-keyed
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AsyncOffensiveBattleCount : IDLiteBase
    {
        public int battle_count;
        public int battle_win_count;

        /// <summary>
        /// Nothing checks that battle_win_count stays at or below battle_count; both values are
        /// taken as given.
        /// </summary>
        public AsyncOffensiveBattleCount(int battle_count, int battle_win_count)
        {
            this.battle_count = battle_count;
            this.battle_win_count = battle_win_count;
        }

        public AsyncOffensiveBattleCount(Dictionary<string, object> dict)
        {
            battle_count = ParseInt(GetItem(dict, "battle_count"));
            battle_win_count = ParseInt(GetItem(dict, "battle_win_count"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "battle_count", battle_count },
                { "battle_win_count", battle_win_count }
            };
        }
    }
}
