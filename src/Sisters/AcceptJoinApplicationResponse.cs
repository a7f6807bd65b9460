/*
 * Reads the reply to accepting a join application: the alliance's new member, built from its
 * nested dictionary, or null when the reply holds no such entry.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AcceptJoinApplicationResponse : IDLiteBase
    {
        public AllianceMemberWithPersonInfo new_member;

        public AcceptJoinApplicationResponse(Dictionary<string, object> dict)
        {
            new_member = GetItem(dict, "new_member") == null ? null : new AllianceMemberWithPersonInfo((Dictionary<string, object>)GetItem(dict, "new_member"));
        }
    }
}
