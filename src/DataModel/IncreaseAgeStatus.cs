/*
 * Result of an age-increase check. AVAILABLE, Possible and NONE all share the value 0, and the
 * other values each name one blocking reason.
 */
namespace DataModel
{
	public enum IncreaseAgeStatus
	{
		AVAILABLE = 0,
		Possible = AVAILABLE,
		AGE_INCREASING = 1,
		LEVEL_NOT_ENOUGH = 2,
		RESOURCE_SHORTAGE = 3,
		MAX_AGE = 4,
		NOT_CURRENT = 5,
		NONE = AVAILABLE,
	}
}
