using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class HonorRanksResponse : IDLiteBase
    {
        public List<PersonHonorRank> honor_ranks;

        public HonorRanksResponse(Dictionary<string, object> dict)
        {
            honor_ranks = GetList(dict, "honor_ranks", o => new PersonHonorRank((Dictionary<string, object>)o));
        }
    }
}
