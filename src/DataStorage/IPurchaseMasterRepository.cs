using System.Collections.Generic;

namespace DataStorage
{
    /// <summary>
    /// Apple and Google products live in separate masters with parallel methods. Pass a store's
    /// product id only to that store's methods, since the two sets of ids are looked up
    /// independently.
    /// </summary>
    public interface IPurchaseMasterRepository
    {
        /// <summary>
        /// Apple課金商品マスターの全件を取得
        /// </summary>
        /// <returns>Apple課金商品リスト</returns>
        IList<Sisters.AppleProductMaster> GetAppleProductMasters();

        /// <summary>
        /// Google課金商品マスターの全件を取得
        /// </summary>
        /// <returns>Google課金商品リスト</returns>
        IList<Sisters.GoogleProductMaster> GetGoogleProductMasters();

        /// <summary>
        /// Apple課金商品マスターを取得
        /// </summary>
        /// <param name="productId">Appleの課金アイテムID</param>
        /// <returns>Apple課金商品マスター</returns>
        Sisters.AppleProductMaster GetAppleProductMaster(string productId);

        /// <summary>
        /// Google課金商品マスターを取得
        /// </summary>
        /// <param name="productId">Googleの課金アイテムID</param>
        /// <returns>Google課金商品マスター</returns>
        Sisters.GoogleProductMaster GetGoogleProductMaster(string productId);
    }
}
