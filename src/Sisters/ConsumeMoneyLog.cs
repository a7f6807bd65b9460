using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Virtual money spent.
    /// </summary>
    [Serializable]
    public class ConsumeMoneyLog : IDLiteBase, DataModel.IConsumeMoneyLog
    {
        public PlatformType platform;
        public string title;
        public int payment_money;
        public int free_money;
        public int money;
        public long consumed_at;
        public bool is_deletion_by_gm;

        public ConsumeMoneyLog(PlatformType platform, string title, int payment_money, int free_money, int money, long consumed_at, bool is_deletion_by_gm)
        {
            this.platform = platform;
            this.title = title;
            this.payment_money = payment_money;
            this.free_money = free_money;
            this.money = money;
            this.consumed_at = consumed_at;
            this.is_deletion_by_gm = is_deletion_by_gm;
        }

        public ConsumeMoneyLog(Dictionary<string, object> dict)
        {
            platform = (PlatformType)ParseInt(GetItem(dict, "platform"));
            title = ParseString(GetItem(dict, "title"));
            payment_money = ParseInt(GetItem(dict, "payment_money"));
            free_money = ParseInt(GetItem(dict, "free_money"));
            money = ParseInt(GetItem(dict, "money"));
            consumed_at = ParseLong(GetItem(dict, "consumed_at"));
            is_deletion_by_gm = ParseBool(GetItem(dict, "is_deletion_by_gm"));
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
                { "consumed_at", consumed_at },
                { "is_deletion_by_gm", is_deletion_by_gm }
            };
        }

        public PlatformType Platform { get { return platform; } }
        public string Title { get { return title; } }
        public int PaymentMoney { get { return payment_money; } }
        public int FreeMoney { get { return free_money; } }
        public int Money { get { return money; } }
        public long ConsumedAt { get { return consumed_at; } }
        public bool IsDeletionByGM { get { return is_deletion_by_gm; } }
    }
}
