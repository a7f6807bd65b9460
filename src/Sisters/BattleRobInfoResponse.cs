/*
 * Wraps an optional BattleRobInformation. A null value under "battle_rob_info" leaves the field
 * null, and Serialize then writes a null entry under the same key instead of calling Serialize on
 * it.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleRobInfoResponse : IDLiteBase
    {
        public BattleRobInformation battle_rob_info;

        public BattleRobInfoResponse(
            BattleRobInformation battle_rob_info)
        {
            this.battle_rob_info = battle_rob_info;
        }

        public BattleRobInfoResponse(Dictionary<string, object> dict)
        {
            // Unlike the fields inside BattleRobInformation, this one is checked for null before
            // it is built, so a missing value never reaches the nested constructor.
            battle_rob_info = GetItem(dict, "battle_rob_info") == null ? null:new BattleRobInformation((Dictionary<string, object>)GetItem(dict, "battle_rob_info"));
        }

        public override string ToString()
        {
            return "BattleRobInfoResponse(battle_rob_info=" + battle_rob_info +
                ")";
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "battle_rob_info", battle_rob_info == null ? null:battle_rob_info.Serialize()
                }
            };
        }
    }
}
