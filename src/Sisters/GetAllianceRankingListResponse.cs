using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetAllianceRankingListResponse : IDLiteBase
    {
        public List<OtherAlliance> alliance_list;
        public int total_count;

        public GetAllianceRankingListResponse(Dictionary<string, object> dict)
        {
            alliance_list = GetList(dict, "alliance_list", o => new OtherAlliance((Dictionary<string, object>)o));
            total_count = ParseInt(GetItem(dict, "total_count"));
        }
    }
}
