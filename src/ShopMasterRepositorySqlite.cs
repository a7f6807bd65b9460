/*
 * Loads shop commodities, pack sets and discounts once, in the constructor. Every lookup then
 * filters these in-memory arrays, so later database changes are not seen. Single-item lookups
 * return null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Sisters;

public class ShopMasterRepositorySqlite : DataStorage.IShopMasterRepository
{
    public ShopMasterRepositorySqlite(IDbConnection conn)
    {
        commods = ShopCommodityMaster.LoadAll(conn, string.Empty).ToArray();
        packSets = ShopPackSetMaster.LoadAll(conn, string.Empty).ToArray();
        discounts = ShopDiscountMaster.LoadAll(conn, string.Empty).ToArray();
    }

    /// <summary>
    /// Returns the loaded array itself, whereas the filtered overload builds a new array on each
    /// call.
    /// </summary>
    public IList<ShopCommodityMaster> GetShopCommodityMasters() { return commods; }

    public IList<ShopCommodityMaster> GetShopCommodityMasters(ShopType shopType)
    {
        return commods.Where(t => t.shop_type == shopType).ToArray();
    }

    public ShopCommodityMaster GetShopCommodityMaster(int shopId)
    {
        return commods.FirstOrDefault(t => t.id == shopId);
    }

    public ShopCommodityMaster GetShopPackCommodityMaster(int element_m_id)
    {
        // Only commodities whose element type is shop_pack are considered, so another commodity
        // with the same element_m_id is ignored.
        return commods.FirstOrDefault(t => (t.game_element_type == GameElementType.shop_pack) && (t.element_m_id == element_m_id));
    }

    public IList<ShopPackSetMaster> GetShopPackSetMasters(int shopPackSetId)
    {
        return packSets.Where(t => t.pack_id == shopPackSetId).ToArray();
    }

    public ShopDiscountMaster GetShopDiscountMaster(int shopCommodityId, long now)
    {
        // Start is inclusive and end exclusive: with start 100 and end 200, now 199 matches but
        // 200 does not. Among overlapping discounts, the first in load order wins.
        return discounts.Where(t => (t.shop_commodity_m_id == shopCommodityId) && (t.start <= now && now < t.end)).FirstOrDefault();
    }

    private ShopCommodityMaster[] commods;
    private ShopPackSetMaster[] packSets;
    private ShopDiscountMaster[] discounts;
}
