/*
 * Wraps the join application returned by the reply, together with its alliance info; application
 * stays null when the item is null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class SendJoinApplicationResponse : IDLiteBase
    {
        public AllianceJoinAppWithAllianceInfo application;

        public SendJoinApplicationResponse(Dictionary<string, object> dict)
        {
            application = GetItem(dict, "application") == null ? null : new AllianceJoinAppWithAllianceInfo((Dictionary<string, object>)GetItem(dict, "application"));
        }
    }
}
