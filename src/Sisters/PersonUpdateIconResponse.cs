using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class PersonUpdateIconResponse : IDLiteBase
    {
        public PrivatePerson person;

        public PersonUpdateIconResponse(Dictionary<string, object> dict)
        {
            person = GetItem(dict, "person") == null ? null : new PrivatePerson((Dictionary<string, object>)GetItem(dict, "person"));
        }
    }
}
