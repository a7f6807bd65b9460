using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class DeckSetResponse : IDLiteBase
    {
        public List<PersonObjectiveStatistic> objective_statistics;

        public DeckSetResponse(Dictionary<string, object> dict)
        {
            objective_statistics = GetList(dict, "objective_statistics", o => new PersonObjectiveStatistic((Dictionary<string, object>)o));
        }
    }
}
