using System;

namespace DataModel.MergeValidation
{
	/// <summary>
	/// 合成検証の通過状態
	/// 支払いのコスト
	/// </summary>
	[Flags]
	public enum Cost
	{
		/// <summary>
		/// Flags: one value may report several shortages, for example food and gold gives 1 | 8 =
		/// 9.
		/// </summary>
		OKay	= 0,
		ShortOfFood = 1 << 0,		// 現在所持する食料が足りない
		ShortOfWood = 1 << 1,		// 現在所持する花弁が足りない
		ShortOfStone = 1 << 2,		// 現在所持する魔石が足りない
		ShortOfGold = 1 << 3,		// 現在所持するお金が足りない
	}
}
