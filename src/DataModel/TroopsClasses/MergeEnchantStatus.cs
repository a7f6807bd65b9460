namespace DataModel.TroopsClasses
{
	/// <summary>
	/// 合成可能かどうか調べる
	/// 合成に関する検査
	/// </summary>
	public enum MergeEnchantStatus
	{
		/// <summary>
		/// OK is 0; checked before an enchant merge, one reason per value.
		/// </summary>
		OK = 0,
		RESOURCE_NOT_ENOUGH = 1,		// 合成対象の支払い貨幣の所持が足りない
		NO_BASE_HERO = 2,				// ベースの兵士がいない
		NO_BOOSTER_HERO = 3,			// 合成に差し出す兵士がいない
		BOOSTER_HERO_IN_DECK = 4,		// 合成に差し出す兵士がデッキ内の兵士である
		NO_ITEM = 5,					// エンチャントにアイテムがない
		ITEM_IS_NOT_MERGE_RATE_UP = 6,	// アイテムの効果がエンチャント率アップでない
	}
}
