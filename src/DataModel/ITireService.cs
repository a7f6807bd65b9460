using System;

using Sisters;

namespace DataModel
{
    /// <summary>
    /// Ranking lists are paged by offset and limit; my-rank data is locally cached.
    /// </summary>
    public interface ITireService
    {
		/// <summary>
		/// 同盟内ランキング一覧を取得します。
		/// </summary>
		void GetHonorRanks(int offset, int limit, Action<HonorRanksResponse> callback);

		/// <summary>
		/// 同盟のメンバーのランキングを取得します
		/// この値はローカルにキャッシュされます。
		/// 必要に応じて、定期的に更新を行います
		/// </summary>
		void GetHonorMyRanks(Action<HonorMyRanksResponse> callback);

		/// <summary>
		/// 昇格可能な最低の勝利回数を返します。
		/// </summary>
		int GetTireGoldWinConsecutiveAmount();
    }
}
