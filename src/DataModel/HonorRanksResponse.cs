/*
 * Both enums here hold a single OK value of zero.
 */
using Sisters;

namespace DataModel
{
	public enum HonorRanksResponseStatus
	{
		OK = 0
	}

	/// <summary>PrizeRanking取得リクエストの response 状態</summary>
	public enum HonorRanksStatus
	{
		OK = 0
	}
}
