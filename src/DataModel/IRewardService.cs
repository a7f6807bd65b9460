using System;
using System.Collections.Generic;


namespace DataModel
{
    /// <summary>
    /// Unreceived rewards are cached; GetCountNotOpenedList reads that cache and gives 0 before any
    /// fetch, so call GetNotOpenedList or clear the cache after Retrieve to keep counts current.
    /// </summary>
    public interface IRewardService
    {
		/// <summary> 未受取報酬リストのキャッシュをクリアします。</summary>
		void ClearRewardListCache();

		/// <summary>
		/// 未受取報酬リストを非同期モードで取得する
		/// </summary>
		void GetNotOpenedList(Action<List<IRewardElement>> callback, int limit = int.MaxValue, int offset = 0);

		/// <summary>
		/// 未受取報酬数を返す（未受取報酬出リストのキャッシュの数を返す。キャッシュが取得されていないとき、0が返る）。
		/// </summary>
		int GetCountNotOpenedList();

		/// <summary>
		/// 未受取報酬戻るの最終取得時間（UTC時間のUnix秒)
		/// </summary>
		long LastFetchTime { get; }

		/// <summary>
		/// 受取済み報酬履歴を非同期モードで取得する
		/// </summary>
		void GetOpenedHistory(Action<List<IRewardElement>> callback, int limit = int.MaxValue, int offset = 0);

		/// <summary>
		/// 受取済みの報酬数を返します。
		/// </summary>
		int? GetCountOpenedHistory();

		/// <summary>
		/// 未受取報酬を受け取ります。
		/// </summary>
		/// <param name="rewardIDs">未受取報酬リストのID</param>
		void Retrieve(IList<long> rewardIDs, Action<IRewardRetrieveResult> callback);

		/// <summary>
		/// 報酬の建物element_mIdが属する文明IDを返します。
		/// </summary>
		int? GetCivilizationIdOfRewardBuilding(int element_m_id);
    }
}
