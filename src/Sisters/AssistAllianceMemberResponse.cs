/*
 * Reads the reply to assisting an alliance member: board messages, assist records and objective
 * statistics. Each list comes from GetList, whose lambda casts one item to a dictionary and builds
 * the typed record from it.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AssistAllianceMemberResponse : IDLiteBase
    {
        public List<AllianceBbsWithPersonInfo> message_list;
        public List<AllianceBbsAssistInfo> assist_list;
        public List<PersonObjectiveStatistic> objective_statistics;

        public AssistAllianceMemberResponse(Dictionary<string, object> dict)
        {
            message_list = GetList(dict, "message_list", o => new AllianceBbsWithPersonInfo((Dictionary<string, object>)o));
            assist_list = GetList(dict, "assist_list", o => new AllianceBbsAssistInfo((Dictionary<string, object>)o));
            objective_statistics = GetList(dict, "objective_statistics", o => new PersonObjectiveStatistic((Dictionary<string, object>)o));
        }
    }
}
