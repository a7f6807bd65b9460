/*
 * A response type whose constructor ignores the given dictionary, so its instances carry no data.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class TestGetVirtualTimerResponse : IDLiteBase
    {
        public TestGetVirtualTimerResponse(Dictionary<string, object> dict)
        {
        }
    }
}
