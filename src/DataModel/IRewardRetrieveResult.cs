/*
 * Result of retrieving rewards: the entries that were received, a FailedExistence flag and the
 * heroes whose limit was broken.
 */
using System.Collections.Generic;

namespace DataModel
{
	/// <summary>
	/// 取得してきた報酬（受け取ったNEW報酬）オブジェクトのインターフェイスです。
	/// </summary>
	public interface IRewardRetrieveResult
    {
		IList<IRewardElement> Retrieved { get; }

        bool FailedExistence { get; }

		/// <summary>限界突破したヒーローの一覧</summary>
		IList<IHeroLimitBreak> HeroLimitBreakList { get; }
    }
}
