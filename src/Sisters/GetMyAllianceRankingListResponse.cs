using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetMyAllianceRankingListResponse : IDLiteBase
    {
        public PrivateAlliance alliance;
        public List<OtherAlliance> alliance_list;
        public List<AllianceMemberWithPersonInfo> member_list;
        public AllianceJoinAppWithAllianceInfo my_join_application;
        public int total_count;

        public GetMyAllianceRankingListResponse(Dictionary<string, object> dict)
        {
            alliance = GetItem(dict, "alliance") == null ? null : new PrivateAlliance((Dictionary<string, object>)GetItem(dict, "alliance"));
            alliance_list = GetList(dict, "alliance_list", o => new OtherAlliance((Dictionary<string, object>)o));
            member_list = GetList(dict, "member_list", o => new AllianceMemberWithPersonInfo((Dictionary<string, object>)o));
            my_join_application = GetItem(dict, "my_join_application") == null ? null : new AllianceJoinAppWithAllianceInfo((Dictionary<string, object>)GetItem(dict, "my_join_application"));
            total_count = ParseInt(GetItem(dict, "total_count"));
        }
    }
}
