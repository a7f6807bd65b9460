/*
 * Builds a response from a dictionary. person_visitors_info is null when GetItem gives null for
 * "person_visitors_info"; otherwise it is a PersonVisitorsInfo built from that entry cast to a
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class TreasureRequestRequestResponse : IDLiteBase
    {
        public PersonVisitorsInfo person_visitors_info;

        public TreasureRequestRequestResponse(Dictionary<string, object> dict)
        {
            person_visitors_info = GetItem(dict, "person_visitors_info") == null ? null : new PersonVisitorsInfo((Dictionary<string, object>)GetItem(dict, "person_visitors_info"));
        }
    }
}
