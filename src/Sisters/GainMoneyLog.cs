using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Virtual money gained.
    /// </summary>
    [Serializable]
    public class GainMoneyLog : IDLiteBase, DataModel.IGainMoneyLog
    {
        public PlatformType platform;
        public string title;
        public int payment_money;
        public int free_money;
        public int money;
        public long gained_at;

        public GainMoneyLog(PlatformType platform, string title, int payment_money, int free_money, int money, long gained_at)
        {
            this.platform = platform;
            this.title = title;
            this.payment_money = payment_money;
            this.free_money = free_money;
            this.money = money;
            this.gained_at = gained_at;
        }

        public GainMoneyLog(Dictionary<string, object> dict)
        {
            platform = (PlatformType)ParseInt(GetItem(dict, "platform"));
            title = ParseString(GetItem(dict, "title"));
            payment_money = ParseInt(GetItem(dict, "payment_money"));
            free_money = ParseInt(GetItem(dict, "free_money"));
            money = ParseInt(GetItem(dict, "money"));
            gained_at = ParseLong(GetItem(dict, "gained_at"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "platform", (int)platform },
                { "title", title },
                { "payment_money", payment_money },
                { "free_money", free_money },
                { "money", money },
                { "gained_at", gained_at }
            };
        }

        public PlatformType Platform { get { return platform; } }
        public string Title { get { return title; } }
        public int PaymentMoney { get { return payment_money; } }
        public int FreeMoney { get { return free_money; } }
        public int Money { get { return money; } }
        public long GainedAt { get { return gained_at; } }
    }
}
