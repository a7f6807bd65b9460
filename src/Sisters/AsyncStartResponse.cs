/*
 * Reads the objective statistics returned when a battle starts, turning each item's dictionary
 * into a PersonObjectiveStatistic.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AsyncStartResponse : IDLiteBase
    {
        public List<PersonObjectiveStatistic> objective_statistics;

        public AsyncStartResponse(Dictionary<string, object> dict)
        {
            objective_statistics = GetList(dict, "objective_statistics", o => new PersonObjectiveStatistic((Dictionary<string, object>)o));
        }
    }
}
