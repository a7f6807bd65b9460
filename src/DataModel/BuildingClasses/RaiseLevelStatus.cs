/*
 * Result of a level-up check: 0 allows the level-up, and each other value names one reason it is
 * refused.
 */
namespace DataModel.BuildingClasses
{
	public enum RaiseLevelStatus
	{
		AVAILABLE = 0,
		RESOURCE_OVERFLOW = 1,		// 現在ゲーム内通貨の所持量が限界を超えている
		NOT_AVAILABLE = 2,			// 建物が工事中である
		MAX_LEVEL = 3,				// 建物が最大レベルである
		RESOURCE_NOT_ENOUGH = 4,	// リソース不足
		LOCKED = 5,					// この特殊建物はアンロックされていない
		/// <summary>
		/// OK is another name for AVAILABLE, so both are 0.
		/// </summary>
		OK = AVAILABLE,
	};
}
