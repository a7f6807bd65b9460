/*
 * Result of a profile update check: 0 allows it, and the other values reject the name or a title
 * the player does not own.
 */
namespace DataModel
{
	public enum UpdateProfileStatus
	{
		AVAILABLE = 0,
		NAME_IS_EMPTY = 1,
		NG_NAME = 2,
		NAME_TOO_LONG = 3,
		NAME_TOO_SHORT = 4,
		NOT_OWN_TITLE = 5,
	}
}
