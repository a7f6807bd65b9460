using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class ContributeToAllianceResponse : IDLiteBase
    {
        public PrivateAlliance alliance;
        public List<AllianceMemberWithPersonInfo> member_list;
        public List<PersonObjectiveStatistic> objective_statistics;

        public ContributeToAllianceResponse(Dictionary<string, object> dict)
        {
            alliance = GetItem(dict, "alliance") == null ? null : new PrivateAlliance((Dictionary<string, object>)GetItem(dict, "alliance"));
            member_list = GetList(dict, "member_list", o => new AllianceMemberWithPersonInfo((Dictionary<string, object>)o));
            objective_statistics = GetList(dict, "objective_statistics", o => new PersonObjectiveStatistic((Dictionary<string, object>)o));
        }
    }
}
