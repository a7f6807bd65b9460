using System.Collections.Generic;
using Sisters;
using DataModel.ShopClasses;
using System;

namespace DataModel
{
    /// <summary>
    /// ショップ購入ログのインターフェイス
    /// </summary>
	public interface IShopBuyingLog
	{
		/// <summary>
		/// A purchased shop entry as shown in the purchase log; BoughtTime is a long timestamp.
		/// </summary>
		string Graphic { get; }

		string Name { get; }

		int BoughtAmount { get; }

		Sisters.ShopCostType CostType { get; }

		int Cost { get; }

		long BoughtTime { get; }

		Sisters.GameElementType CategoryId { get; }
	}


    /// <summary>
    /// ショップ商品のインターフェイス
    /// </summary>
	public interface IShopCommodity
	{
		/// <summary>
		/// ReleaseStart and ReleaseEnd bound when the commodity is offered; nullable fields such as
		/// Limited mean no limit when null.
		/// </summary>
		int ID { get; }

		string Description { get; }

		int ReleaseStart { get; }

		int ReleaseEnd { get; }

		Sisters.GameElementType CategoryId { get; }

		int? CommodityId { get; }

		Sisters.ShopCostType CostType { get; }

		/// <summary>
		/// Null means the commodity has no purchase limit; LimitedResetDay then has no effect.
		/// </summary>
		int? Limited { get; }

		int? LimitedResetDay { get; }

		int CommodityAmount { get; }

		/// <summary>
		/// Used when IsRatioCommondity holds, in place of CommodityAmount.
		/// </summary>
		int CommodityRatioAmount { get; }

		int DefaultCost { get; }

		/// <summary>
		/// Null means the commodity is not a newcomer-only offer.
		/// </summary>
		int? NewcomerHours { get; }

		string Graphic { get; }

		Sisters.AtlasType Atlas { get; }

		string Name { get; }

		int Cost { get; }

		System.Collections.Generic.IList<IPackItem> Packs { get; }

		int HasAmount { get; }

		bool IsNew { get; }

		/// <summary>
		/// Clears IsNew for this commodity.
		/// </summary>
		void ToRead();

		bool IsNewcomer { get; }

		int NewcomerRemainingTime { get; }

		bool IsSale { get; }

		int SaleRemainingTime { get; }

		bool IsLimitedSale { get; }

		int LimitedRemainingTimeInToday { get; }

		int LimitedRemainingAmount { get; }

		bool IsOutOfStock { get; }

		/// <summary>
		/// Next date on which LimitedRemainingAmount resets.
		/// </summary>
		int NextResetDate { get; }

		bool IsDiscountSale { get; }

		int DiscountRemainingTime { get; }

		bool IsRatioCommondity { get; }

		bool IsOverCapacity { get; }
	}




    /// <summary>
    /// ショップサービスのインターフェイス
    /// </summary>
    public interface IShopService
    {
		/// <summary>
		/// 利用可能なショップの一覧を取得
		/// </summary>
		/// <returns>Return.</returns>
		IList<IShopType> GetShopTypes();

		/// <summary>
		/// 特売商品があるかどうか
		/// </summary>
		/// <returns><c>true</c>, もしあれば <c>false</c>.</returns>
		bool ExistsSaleShopCommodity();

		/// <summary>
		/// 種類を指定し商品一覧を取得
		/// </summary>
		/// <returns>商品一覧</returns>
		/// <param name="shopType">Shop Type</param>
		IList<IShopCommodity> GetCommodities(ShopType shopType);

		/// <summary>
		/// 種類を指定し商品一覧を取得
		/// </summary>
		/// <returns>商品一覧</returns>
		/// <param name="shopType">Shop Type</param>
		IList<IShopCommodity> GetSortedCommodities(ShopType shopType);

		/// <summary>
		/// 特売商品かどうかを取得
		/// </summary>
		/// <returns><c>true</c>, 指定の商品が特売品の場合 <c>false</c>.</returns>
		/// <param name="itemId">商品の ID</param>
		bool IsSaleItem(int itemId);

		/// <summary>
		/// 商品が購入可能かどうかを取得
		/// </summary>
		/// <returns>商品が購入可能かどうかのデータ</returns>
		/// <param name="shopId">商品の ID</param>
		/// <param name="price">商品の価格</param>
		/// <param name="amount">商品の数</param>
		BuyStatus GetStatusBuy(int shopId, int price, int amount);

		/// <summary>
		/// 商品の購入を実施
		/// </summary>
		/// <param name="shopId">Shop identifier</param>
		/// <param name="price">Price</param>
		/// <param name="amount">Amount</param>
		/// <param name="callback">Callback</param>
		/// <param name="onOutOfPeriod">Out of period</param>
		/// <param name="onNotInAlliance">Not in alliance</param>
		/// <param name="onNotMasterOfAlliance">Not master of alliance</param>
		/// <param name="onAlliancePointNotEnough">Alliance point not enough</param>
		/// <param name="onInPurchaseLimit">In purchase limit</param>
		void Buy(int shopId, int price, int amount, Action<BuyResponse> callback, Action onOutOfPeriod, Action onNotInAlliance, Action onNotMasterOfAlliance, Action onDuplicatedEmblems, Action onEmblemNotExchangable, Action onAlliancePointNotEnough, Action onInPurchaseLimit);	//商品の購入を実施

		/// <summary>
		/// 商品の購入ログを取得
		/// </summary>
		/// <param name="callback">一覧取得後に実施するコールバック</param>
		void GetLogs(Action<IList<IShopBuyingLog>> callback);	//商品の購入ログを取得
    }
}
