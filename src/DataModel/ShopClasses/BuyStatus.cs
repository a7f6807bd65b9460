/*
 * Result of a purchase check: 0 allows buying, and the other values name a shortfall or an ended
 * period.
 */
namespace DataModel.ShopClasses
{
	//購入可能理由
	public enum BuyStatus
	{
		OK = 0,
		MONEY_NOT_ENOUGH = 1,
		ALLIANCE_POINT_NOT_ENOUGH = 2,
		SOCIAL_POINT_NOT_ENOUGH = 3,
		END_OF_PERIOD = 4,	//交換期間が終了
	}
}
