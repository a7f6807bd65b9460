/*
 * Result of a deck name check: usable, empty, or too long.
 */
namespace DataModel.TroopsClasses
{
	public enum DeckNameStatus
	{
		Available = 0,
		Empty = 1,			// 名前が空
		TooLong = 2,		// 名前が長い
	}
}
