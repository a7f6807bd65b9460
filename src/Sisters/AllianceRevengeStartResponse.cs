/*
 * Takes the response dictionary but reads nothing from it and holds no fields.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AllianceRevengeStartResponse : IDLiteBase
    {
        public AllianceRevengeStartResponse(Dictionary<string, object> dict)
        {
        }
    }
}
