/*
 * Defines request types for the shop. ShopBuyRequest holds the fields that ShopServiceRemote.Buy
 * sends to /shop/buy. The two log requests carry no data.
 */
using System.Collections.Generic;
using Sisters;
using DataModelRemote;
using DataModelImplements;
using MiniJSON;

namespace DataModelRemote
{
    public class ShopBuyRequest
    {
        public readonly int ShopCommodityMId;
        public readonly int Amount;
        public readonly List<int> PreAchievedIds;
        public readonly int Cost;
        public readonly int ResourceAmount;

        /// <summary>
        /// An omitted cost or resourceAmount becomes 0, and Buy still sends it as "0".
        /// </summary>
        public ShopBuyRequest(int shopCommodityMId, int amount, List<int> preAchievedIds, int cost=0, int resourceAmount=0)
        {
            ShopCommodityMId = shopCommodityMId;
            Amount = amount;
            PreAchievedIds = preAchievedIds;
            Cost = cost;
            ResourceAmount = resourceAmount;
        }
    }

    public class ShopLogsRequest
    {
        public ShopLogsRequest()
        {
        }
    }

    public class ShopMoneyLogsRequest
    {
        public ShopMoneyLogsRequest()
        {
        }
    }

}
