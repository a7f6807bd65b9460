/*
 * Unwraps the alliance_revenge entry of a response into an AllianceRevengeDetail, or leaves the
 * field null when that entry is null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AllianceRevengeInfoResponse : IDLiteBase
    {
        public AllianceRevengeDetail alliance_revenge;

        public AllianceRevengeInfoResponse(Dictionary<string, object> dict)
        {
            alliance_revenge = GetItem(dict, "alliance_revenge") == null ? null : new AllianceRevengeDetail((Dictionary<string, object>)GetItem(dict, "alliance_revenge"));
        }
    }
}
