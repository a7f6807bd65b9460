using System;

namespace DataModel.MergeValidation
{
	/// <summary>
	/// 合成検証の通過状態
	/// ベース兵士に与える兵士が正常であるかどうか
	/// </summary>
	[Flags]
	public enum Booster
	{
		/// <summary>
		/// Flags with OKay as 0; bit 1 is unused, so HeroDiscrepancy is 4.
		/// </summary>
		OKay = 0,
		DeckMember = 1 << 0,			// デッキメンバーである
		HeroDiscrepancy = 1 << 2,		// 合成に使えない兵士
		InsufficientLevel = 1 << 3,		// レベルが足りない
		InsufficientEnchantCount = 1 << 4,// エンチャント回数が足りない
		RarityMismatch = 1 << 5,		// レアリティの不一致
	}
}
