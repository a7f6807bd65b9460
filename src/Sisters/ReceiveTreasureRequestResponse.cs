using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class ReceiveTreasureRequestResponse : IDLiteBase
    {
        public PersonVisitorsInfo person_visitors_info;

        public ReceiveTreasureRequestResponse(Dictionary<string, object> dict)
        {
            person_visitors_info = GetItem(dict, "person_visitors_info") == null ? null : new PersonVisitorsInfo((Dictionary<string, object>)GetItem(dict, "person_visitors_info"));
        }
    }
}
