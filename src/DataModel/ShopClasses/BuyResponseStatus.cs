/*
 * Status of a shop purchase response. OK (0) is its only value.
 */
namespace DataModel.ShopClasses
{
    public enum BuyResponseStatus
	{
		OK = 0,
	}
}
