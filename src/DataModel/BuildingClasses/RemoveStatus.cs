/*
 * Result of a removal check: 0 allows the removal, and 1 to 7 each name one condition the check
 * found.
 */
namespace DataModel.BuildingClasses
{
	public enum RemoveStatus
	{
		AVAILABLE = 0,
		RESOURCE_OVERFLOW = 1,		// 現在ゲーム内通貨の所持量が限界を超えている
		SOLDIER_OVERFLOW = 2,		// 兵士の所持量が限界を超えている
		SOLDIER_TRAINING = 3,		// 兵士の訓練中である
		NOT_AVAILABLE = 4,			// 建物が工事中である
		IMPOSSIBLE = 5,				// 建物撤去できない地形
		LAST_ONE = 6,				// 一度は必ず建てなければならない建物
		RESOURCE_DESTROY_CHECK = 7,	// リソースが破壊される
		/// <summary>
		/// OK is another name for AVAILABLE, so a switch cannot list both as separate cases.
		/// </summary>
		OK = AVAILABLE,
	};
}
