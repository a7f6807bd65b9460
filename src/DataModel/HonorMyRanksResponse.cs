/*
 * Both enums here hold a single OK value of zero.
 */
using Sisters;

namespace DataModel
{
	public enum HonorMyRanksResponseStatus
	{
		OK = 0
	}

	/// <summary>自身のPrizeRanking取得リクエストの response 状態</summary>
	public enum HonorMyRanksStatus
	{
		OK = 0
	}
}
