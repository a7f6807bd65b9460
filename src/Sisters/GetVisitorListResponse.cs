using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetVisitorListResponse : IDLiteBase
    {
        public List<AllianceMemberWithPersonInfo> alliance_member_list;
        public PersonVisitorsInfo person_visitors_info;

        public GetVisitorListResponse(Dictionary<string, object> dict)
        {
            alliance_member_list = GetList(dict, "alliance_member_list", o => new AllianceMemberWithPersonInfo((Dictionary<string, object>)o));
            person_visitors_info = GetItem(dict, "person_visitors_info") == null ? null : new PersonVisitorsInfo((Dictionary<string, object>)GetItem(dict, "person_visitors_info"));
        }
    }
}
