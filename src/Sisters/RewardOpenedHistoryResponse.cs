/*
 * Turns the "rewards" entry of a reply into PersonReward objects, one per element, each cast to
 * Dictionary<string, object>.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class RewardOpenedHistoryResponse : IDLiteBase
    {
        public List<PersonReward> rewards;

        public RewardOpenedHistoryResponse(Dictionary<string, object> dict)
        {
            rewards = GetList(dict, "rewards", o => new PersonReward((Dictionary<string, object>)o));
        }
    }
}
