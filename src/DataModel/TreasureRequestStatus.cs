/*
 * Treasure request states: available, requested, not received, or already at maximum.
 */
namespace DataModel
{
	public enum TreasureRequestStatus
	{
		AVAILABLE = 0,
		REQUESTED = 1,
		NOT_RECEIVED = 2,
		ALREADY_MAX = 3,
	}
}
