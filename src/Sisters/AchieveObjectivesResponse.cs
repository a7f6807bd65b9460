/*
 * Reads the reply to achieving objectives: the achieved objectives and the rewards. Each list
 * comes from GetList, given a converter that casts each entry to a dictionary and builds the typed
 * object.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AchieveObjectivesResponse : IDLiteBase
    {
        public List<PersonAchievedObjective> achieved_objectives;
        public List<PersonReward> rewards;

        public AchieveObjectivesResponse(Dictionary<string, object> dict)
        {
            achieved_objectives = GetList(dict, "achieved_objectives", o => new PersonAchievedObjective((Dictionary<string, object>)o));
            rewards = GetList(dict, "rewards", o => new PersonReward((Dictionary<string, object>)o));
        }
    }
}
