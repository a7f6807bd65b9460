/*
 * Holds an amount of virtual money together with the platform and product it came from. It
 * converts to and from the string-keyed dictionary form of IDLiteBase, and both directions use the
 * keys platform, product_id and money.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Virtual money of the player that came from one source.
    /// </summary>
    [Serializable]
    public class VirtualMoneyQueue : IDLiteBase
    {
        public PlatformType platform;
        public string product_id;
        public int money;

        public VirtualMoneyQueue(PlatformType platform, string product_id, int money)
        {
            this.platform = platform;
            this.product_id = product_id;
            this.money = money;
        }

        public VirtualMoneyQueue(Dictionary<string, object> dict)
        {
            // The platform is read as an integer and cast to the enum, which matches Serialize
            // writing (int)platform, so a round trip keeps the value.
            platform = (PlatformType)ParseInt(GetItem(dict, "platform"));
            product_id = ParseString(GetItem(dict, "product_id"));
            money = ParseInt(GetItem(dict, "money"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "platform", (int)platform },
                { "product_id", product_id },
                { "money", money }
            };
        }
    }
}
