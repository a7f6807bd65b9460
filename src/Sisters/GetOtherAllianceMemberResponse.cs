using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetOtherAllianceMemberResponse : IDLiteBase
    {
        public List<AllianceMemberWithPersonInfo> member_list;

        public GetOtherAllianceMemberResponse(Dictionary<string, object> dict)
        {
            member_list = GetList(dict, "member_list", o => new AllianceMemberWithPersonInfo((Dictionary<string, object>)o));
        }
    }
}
