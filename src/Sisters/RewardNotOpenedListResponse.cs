/*
 * Reads the "rewards" entry of a reply into a list of PersonReward, casting each element to
 * Dictionary<string, object> first.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class RewardNotOpenedListResponse : IDLiteBase
    {
        public List<PersonReward> rewards;

        public RewardNotOpenedListResponse(Dictionary<string, object> dict)
        {
            rewards = GetList(dict, "rewards", o => new PersonReward((Dictionary<string, object>)o));
        }
    }
}
