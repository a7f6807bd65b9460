/*
 * Result of a ground unlock check: 0 allows the unlock, and 1 to 3 each name one reason it cannot
 * happen.
 */
namespace DataModel.BuildingClasses
{
	public enum UnlockGroundStatus
	{
		AVAILABLE = 0,
		UNAVAILABLE = 1,		// すでにアンロックされているのでアンロックできない
		NOT_LOCKED = 2,		// 周辺にアンロックされてない土地がないのでアンロックできない
		NO_ITEM = 3,		// アンロックに必要なアイテムの所持が不足している
	};
}
