namespace DataModel.TroopsClasses
{
	/// <summary>
	/// 合成可能かどうか調べる
	/// 合成に関する検査
	/// </summary>
	public enum MergeTranscendenceStatus
	{
		/// <summary>
		/// Transcendence needs both heroes at max level and enchant, the same rarity, and a base
		/// below max rarity.
		/// </summary>
		OK = 0,
		RESOURCE_NOT_ENOUGH = 1,		// 合成対象の支払い貨幣の所持が足りない
		NO_BASE_HERO = 2,				// ベースの兵士がいない
		NO_BOOSTER_HERO = 3,			// 合成に差し出す兵士がいない
		BOOSTER_HERO_IN_DECK = 4,		// 合成に差し出す兵士がデッキ内の兵士である
		BASE_HERO_IS_NOT_MAX_LEVEL = 5,	// ベースの兵士のレベルが上限に達していない
		BOOSTER_HERO_IS_NOT_MAX_LEVEL = 6,// 合成に差し出す兵士のレベルが上限に達していない
		BASE_HERO_IS_NOT_MAX_ENCHANT = 7,// ベースの兵士のエンチャントが上限に達していない
		BOOSTER_HERO_IS_NOT_MAX_ENCHANT = 8,// 合成に差し出す兵士のエンチャントが上限に達していない
		BASE_HERO_IS_ALREADY_MAX_RARITY = 9,// ベースの兵士のレアリティが上限に達している
		NOT_SAME_RARITY = 10,				// 合成対象がレアリティが違うやつ
	}
}
