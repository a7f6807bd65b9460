/*
 * Result of a deck purchase check: 0 allows it, and 1 or 2 mean too little money or too many
 * decks.
 */
namespace DataModel.TroopsClasses
{
	public enum BuyDeckStatus
	{
		OK = 0,
		NOT_ENOUGH_MONEY = 1,			// 代金が足りない
		MAX_DECK_OWNING = 2,			// ゲームの最大デッキ所持数を超える予定
	}
}
