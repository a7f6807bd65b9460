/*
 * Describes a battle tied to a BattleRobCandidate id by its finish reason, a finish time value and
 * a favorite deck id. The ids and the time are longs, and the finish reason is an enum stored as
 * its int value. Reading and Serialize share the same four keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleRobBattle : IDLiteBase
    {
        public long battle_rob_candidate_id;
        public BattleFinishReason finished_reason;
        /// <summary>
        /// Stored as the long number received; nothing here converts it to a DateTime.
        /// </summary>
        public long finished_at;
        public long favorite_deck_id;

        public BattleRobBattle(
            long battle_rob_candidate_id,
            BattleFinishReason finished_reason,
            long finished_at,
            long favorite_deck_id)
        {
            this.battle_rob_candidate_id = battle_rob_candidate_id;
            this.finished_reason = finished_reason;
            this.finished_at = finished_at;
            this.favorite_deck_id = favorite_deck_id;
        }

        public BattleRobBattle(Dictionary<string, object> dict)
        {
            battle_rob_candidate_id = ParseLong(GetItem(dict, "battle_rob_candidate_id"));
            // The parsed int is cast to BattleFinishReason without a range check. C# enum casts do
            // not throw, so an unknown number is kept and later written back unchanged by the
            // (int) cast in Serialize.
            finished_reason = (BattleFinishReason)ParseInt(GetItem(dict, "finished_reason"));
            finished_at = ParseLong(GetItem(dict, "finished_at"));
            favorite_deck_id = ParseLong(GetItem(dict, "favorite_deck_id"));
        }

        public override string ToString()
        {
            return "BattleRobBattle(battle_rob_candidate_id=" + battle_rob_candidate_id +
                ", finished_reason=" + finished_reason +
                ", finished_at=" + finished_at +
                ", favorite_deck_id=" + favorite_deck_id +
                ")";
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "battle_rob_candidate_id", battle_rob_candidate_id
                }
                ,
                {
                    "finished_reason", (int)finished_reason
                }
                ,
                {
                    "finished_at", finished_at
                }
                ,
                {
                    "favorite_deck_id", favorite_deck_id
                }
            };
        }
    }
}
