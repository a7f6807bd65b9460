/*
 * Result of a hero sale check: 0 allows the sale, and 1 means the hero is in a deck.
 */
namespace DataModel.TroopsClasses
{
	public enum SellHeroStatus
	{
		OK = 0,
		HERO_IS_IN_DECK = 1,			// 売ろうとする兵士がデッキ内の兵士
	}
}
