/*
 * Wraps one BattleRobCandidate under the key "battle_rob_candidate", building it from a nested
 * dictionary on read and writing it back as one on Serialize.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleRobSetResponse : IDLiteBase
    {
        public BattleRobCandidate battle_rob_candidate;

        public BattleRobSetResponse(
            BattleRobCandidate battle_rob_candidate)
        {
            this.battle_rob_candidate = battle_rob_candidate;
        }

        public BattleRobSetResponse(Dictionary<string, object> dict)
        {
            // Unlike BattleRobFinishResponse and BattleRobInfoResponse, this field has no null
            // check, so the nested value goes straight to the cast and the constructor.
            battle_rob_candidate = new BattleRobCandidate((Dictionary<string, object>)GetItem(dict, "battle_rob_candidate"));
        }

        public override string ToString()
        {
            return "BattleRobSetResponse(battle_rob_candidate=" + battle_rob_candidate +
                ")";
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "battle_rob_candidate", battle_rob_candidate.Serialize()
                }
            };
        }
    }
}
