/*
 * Reads the reply that fetches all information entries into two lists, one of OperationNews and
 * one of OperationNewsRead, each element built from its own dictionary; it has no Serialize of its
 * own.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class InformationGetAllResponse : IDLiteBase
    {
        public List<OperationNews> operation_news;

        public List<OperationNewsRead> operation_news_read;

        public InformationGetAllResponse(Dictionary<string, object> dict)
        {
            operation_news = GetList(dict, "operation_news", o => new OperationNews((Dictionary<string, object>)o));
            operation_news_read = GetList(dict, "operation_news_read", o => new OperationNewsRead((Dictionary<string, object>)o));
        }
    }
}
