using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetNextBbsMessageListResponse : IDLiteBase
    {
        public List<AllianceBbsWithPersonInfo> message_list;
        public List<AllianceBbsAssistInfo> assist_list;

        public GetNextBbsMessageListResponse(Dictionary<string, object> dict)
        {
            message_list = GetList(dict, "message_list", o => new AllianceBbsWithPersonInfo((Dictionary<string, object>)o));
            assist_list = GetList(dict, "assist_list", o => new AllianceBbsAssistInfo((Dictionary<string, object>)o));
        }
    }
}
