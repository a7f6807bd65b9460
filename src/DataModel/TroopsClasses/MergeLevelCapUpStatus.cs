namespace DataModel.TroopsClasses
{
	/// <summary>
	/// 合成可能かどうか調べる
	/// 合成に関する検査
	/// </summary>
	public enum MergeLevelCapUpStatus
	{
		/// <summary>
		/// NOT_SAME_HEROES requires base and booster to be the same hero.
		/// </summary>
		OK = 0,
		RESOURCE_NOT_ENOUGH = 1,		// 合成対象の支払い貨幣の所持が足りない
		NO_BASE_HERO = 2,				// ベースの兵士がいない
		NO_BOOSTER_HERO = 3,			// 合成に差し出す兵士がいない
		BOOSTER_HERO_IN_DECK = 4,		// 合成に差し出す兵士がデッキ内の兵士である
		NOT_SAME_HEROES = 5,					// ベースの兵士と合成に差し出す兵士が同一ではない。
		BASE_HERO_IS_ALREADY_MAX = 6,	// レベルのキャップ上限突破の影響を受けない兵士
	}
}
