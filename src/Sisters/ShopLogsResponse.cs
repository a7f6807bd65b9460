/*
 * Reads the "logs" entry of a reply into PersonShopLog objects, one per element.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class ShopLogsResponse : IDLiteBase
    {
        public List<PersonShopLog> logs;

        public ShopLogsResponse(Dictionary<string, object> dict)
        {
            logs = GetList(dict, "logs", o => new PersonShopLog((Dictionary<string, object>)o));
        }
    }
}
