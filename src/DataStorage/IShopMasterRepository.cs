using System.Collections.Generic;

namespace DataStorage
{
    /// <summary>
    /// The parameterless GetShopCommodityMasters is unfiltered, and the ShopType overload narrows
    /// the list. GetShopPackCommodityMaster is keyed by element_m_id rather than the commodity id.
    /// GetShopDiscountMaster takes the current time, so a sale found for one time may be absent for
    /// another.
    /// </summary>
    public interface IShopMasterRepository
    {
        /// <summary>
        /// ショップ商品リストの取得
        /// </summary>
        /// <returns>ショップ商品リスト</returns>
        IList<Sisters.ShopCommodityMaster> GetShopCommodityMasters();

        /// <summary>
        /// ショップ商品リストの取得
        /// </summary>
        /// <param name="shopType">ショップ:カテゴリId</param>
        /// <returns>ショップ商品リスト</returns>
        IList<Sisters.ShopCommodityMaster> GetShopCommodityMasters(Sisters.ShopType shopType);

        /// <summary>
        /// ショップ商品マスターの取得
        /// </summary>
        /// <param name="shopCommodityId">ショップ:商品Id</param>
        /// <returns>ショップ商品マスター</returns>
        Sisters.ShopCommodityMaster GetShopCommodityMaster(int shopCommodityId);

        /// <summary>
        /// ショップ商品マスターの取得
        /// </summary>
        /// <param name="element_m_id">汎用Id</param>
        /// <returns>ショップ商品マスター</returns>
        Sisters.ShopCommodityMaster GetShopPackCommodityMaster(int element_m_id);

        /// <summary>
        /// ショップパック中身リストの取得
        /// </summary>
        /// <param name="shopPackSetId">ショップ:パックセットId</param>
        /// <returns>ショップパック中身リスト</returns>
        IList<Sisters.ShopPackSetMaster> GetShopPackSetMasters(int shopPackSetId);
        
        /// <summary>
        /// ショップ限定当日特売マスターの取得
        /// </summary>
        /// <param name="shopCommodityId">ショップ:商品Id</param>
        /// <returns>ショップ限定当日特売マスター</returns>
        Sisters.ShopDiscountMaster GetShopDiscountMaster(int shopCommodityId, long now);
    }
}
