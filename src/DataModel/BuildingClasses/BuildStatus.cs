/*
 * Status codes for whether a building can be built. 0 means it can, and each other value names one
 * reason it cannot.
 */
namespace DataModel.BuildingClasses
{
	public enum BuildStatus
	{
		AVAILABLE = 0,
		NOT_VACANT = 1,				// 空きスペースがない
		RESOURCE_NOT_ENOUGH = 2,		// リソースが足りない
		MAX_SAME_TIME_BUILD_NUM = 3,	// 同時に作成できる数の上限に達している
		CIVILIZATION_DISCREPANCY = 4,	// 建築予定の建物と現在の文明が一致しない
		INSUFFICIENT_LEVEL = 5,			// 技術レベルが足りない
		INSUFFICIENT_AGE = 6,			// 世代が足りない
		MAX_NUMBER_BUILT = 7,			// 生産できる数の上限に達している
		/// <summary>
		/// OK shares the value 0 with AVAILABLE, so the two names compare equal.
		/// </summary>
		OK = AVAILABLE,
	};
}
