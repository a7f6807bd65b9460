using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetOtherAllianceInfoResponse : IDLiteBase
    {
        public OtherAlliance alliance;

        public GetOtherAllianceInfoResponse(Dictionary<string, object> dict)
        {
            alliance = GetItem(dict, "alliance") == null ? null : new OtherAlliance((Dictionary<string, object>)GetItem(dict, "alliance"));
        }
    }
}
