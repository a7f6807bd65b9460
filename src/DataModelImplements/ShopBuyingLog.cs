/*
 * Reads one shop purchase record, whose fields sit in a key-value dictionary, converting each
 * field when it is asked for. It pairs the record with the commodity master named by the record's
 * shop_commodity_m_id entry, which supplies the graphic, name and category.
 */
using System;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// One purchase in the shop history: the record names the commodity, the amount, the cost
    /// and when it was bought.
    /// </summary>
    public class ShopBuyingLog : IShopBuyingLog
    {
        private readonly PersonShopLog log;
        private readonly ShopCommodity commodity;

        public ShopBuyingLog(PersonShopLog log)
        {
            this.log = log;
            // The commodity is looked up once, at construction.
            commodity = new ShopCommodity(G.shopMRepos.GetShopCommodityMaster(Int("shop_commodity_m_id")));
        }

        private int Int(string key)
        {
            object v;
            // A missing or null entry reads as 0; Convert.ToInt32 also accepts other numeric
            // types, such as a long.
            return log.data.TryGetValue(key, out v) && v != null ? Convert.ToInt32(v) : 0;
        }

        public string Graphic { get { return commodity.Graphic; } }

        public string Name { get { return commodity.Name; } }

        public int BoughtAmount { get { return Int("amount"); } }

        public ShopCostType CostType { get { return (ShopCostType)Int("cost_type"); } }

        public int Cost { get { return Int("cost"); } }

        public long BoughtTime
        {
            get
            {
                object v;
                // The same rule as Int, but converting to long so time values are not narrowed to
                // int.
                return log.data.TryGetValue("created_at", out v) && v != null ? Convert.ToInt64(v) : 0;
            }
        }

        public GameElementType CategoryId { get { return commodity.CategoryId; } }
    }
}
