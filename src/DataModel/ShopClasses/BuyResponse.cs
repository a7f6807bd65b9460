using Sisters;

namespace DataModel.ShopClasses
{
    /// <summary>
    /// A purchase in the shop: the commodity and how many were bought.
    /// </summary>
    public class BuyResponse
    {
        public BuyResponse(ShopCommodityMaster commodity, int amount)
        {
            Commodity = commodity;
            Amount = amount;
        }

        public ShopCommodityMaster Commodity { get; private set; }
        public int Amount { get; private set; }
    }
}
