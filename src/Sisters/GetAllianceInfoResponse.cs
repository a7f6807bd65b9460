using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetAllianceInfoResponse : IDLiteBase
    {
        public PrivateAlliance alliance;
        public List<AllianceMemberWithPersonInfo> member_list;
        public List<AllianceJoinAppWithPersonInfo> join_application_list;
        public AllianceJoinAppWithAllianceInfo my_join_application;
        public int alliance_new_revenge_count;
        public List<PersonObjectiveStatistic> objective_statistics;

        public GetAllianceInfoResponse(Dictionary<string, object> dict)
        {
            alliance = GetItem(dict, "alliance") == null ? null : new PrivateAlliance((Dictionary<string, object>)GetItem(dict, "alliance"));
            member_list = GetList(dict, "member_list", o => new AllianceMemberWithPersonInfo((Dictionary<string, object>)o));
            join_application_list = GetList(dict, "join_application_list", o => new AllianceJoinAppWithPersonInfo((Dictionary<string, object>)o));
            my_join_application = GetItem(dict, "my_join_application") == null ? null : new AllianceJoinAppWithAllianceInfo((Dictionary<string, object>)GetItem(dict, "my_join_application"));
            alliance_new_revenge_count = ParseInt(GetItem(dict, "alliance_new_revenge_count"));
            objective_statistics = GetList(dict, "objective_statistics", o => new PersonObjectiveStatistic((Dictionary<string, object>)o));
        }
    }
}
