/*
 * Builds a response from a dictionary. new_master is null when GetItem gives null for
 * "new_master"; otherwise it is an OtherPerson built from that entry.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class TransferLeadershipResponse : IDLiteBase
    {
        public OtherPerson new_master;

        public TransferLeadershipResponse(Dictionary<string, object> dict)
        {
            new_master = GetItem(dict, "new_master") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "new_master"));
        }
    }
}
