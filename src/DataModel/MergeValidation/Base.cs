using System;

namespace DataModel.MergeValidation
{
	/// <summary>
	/// 合成検証の通過状態
	/// ベースの兵士が正常であるかどうか
	/// </summary>
	[Flags]
	public enum Base
	{
		/// <summary>
		/// Flags with OKay as 0: a base hero passes only when the value equals OKay, and several
		/// failures may combine.
		/// </summary>
		OKay = 0,
		EnchantCountMax = 1 << 0,		// 兵士のエンチャント回数が上限
		NoMoreCapUp = 1 << 1,			// 兵士のレベル上限が上限
		MaxRarity = 1 << 2,				// 兵士のレアリティが上限
		InsufficientLevel = 1 << 3,		// 兵士のレベルが足りない
		InsufficientEnchantCount = 1 << 4,// 兵士のエンチャントが足りない
	}
}
