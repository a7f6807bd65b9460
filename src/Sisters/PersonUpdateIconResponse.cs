/*
 * Reads the profile from the reply to an icon change into person, and leaves person null when
 * GetItem gives null for "person".
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class PersonUpdateIconResponse : IDLiteBase
    {
        public OtherPerson person;

        public PersonUpdateIconResponse(Dictionary<string, object> dict)
        {
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
        }
    }
}
