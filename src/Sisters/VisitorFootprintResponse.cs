/*
 * Builds a response from a dictionary whose footprints entry is a list, casting each element to a
 * dictionary and making a VisitorFootprintWithPersonInfo from it.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class VisitorFootprintResponse : IDLiteBase
    {
        public List<VisitorFootprintWithPersonInfo> footprints;

        public VisitorFootprintResponse(Dictionary<string, object> dict)
        {
            footprints = GetList(dict, "footprints", o => new VisitorFootprintWithPersonInfo((Dictionary<string, object>)o));
        }
    }
}
