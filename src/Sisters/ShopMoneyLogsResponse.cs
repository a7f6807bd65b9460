/*
 * Splits a money log reply into three lists, spent entries as ConsumeMoneyLog, received entries as
 * GainMoneyLog and the summary as VirtualMoneyQueue, each read from its own key.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class ShopMoneyLogsResponse : IDLiteBase
    {
        public List<ConsumeMoneyLog> spent;
        public List<GainMoneyLog> received;
        public List<VirtualMoneyQueue> summary;

        public ShopMoneyLogsResponse(Dictionary<string, object> dict)
        {
            spent = GetList(dict, "spent", o => new ConsumeMoneyLog((Dictionary<string, object>)o));
            received = GetList(dict, "received", o => new GainMoneyLog((Dictionary<string, object>)o));
            summary = GetList(dict, "summary", o => new VirtualMoneyQueue((Dictionary<string, object>)o));
        }
    }
}
