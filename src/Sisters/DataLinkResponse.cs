using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class DataLinkResponse : IDLiteBase
    {
        public LinkedPerson linked_person;

        public DataLinkResponse(Dictionary<string, object> dict)
        {
            linked_person = GetItem(dict, "linked_person") == null ? null : new LinkedPerson((Dictionary<string, object>)GetItem(dict, "linked_person"));
        }
    }
}
