using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetAllianceJoinApplicationListResponse : IDLiteBase
    {
        public List<AllianceJoinAppWithPersonInfo> join_application_list;

        public GetAllianceJoinApplicationListResponse(Dictionary<string, object> dict)
        {
            join_application_list = GetList(dict, "join_application_list", o => new AllianceJoinAppWithPersonInfo((Dictionary<string, object>)o));
        }
    }
}
