/*
 * Reads a reply's "sns_person_list" into SnsPerson objects, one for each dictionary element;
 * nothing is written back.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class OtherPersonsBySnsListResponse : IDLiteBase
    {
        public List<SnsPerson> sns_person_list;

        public OtherPersonsBySnsListResponse(Dictionary<string, object> dict)
        {
            sns_person_list = GetList(dict, "sns_person_list", o => new SnsPerson((Dictionary<string, object>)o));
        }
    }
}
