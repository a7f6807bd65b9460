using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetAllianceRevengeListResponse : IDLiteBase
    {
        public List<AllianceRevengeListInfo> revenge_list;

        public GetAllianceRevengeListResponse(Dictionary<string, object> dict)
        {
            revenge_list = GetList(dict, "revenge_list", o => new AllianceRevengeListInfo((Dictionary<string, object>)o));
        }
    }
}
