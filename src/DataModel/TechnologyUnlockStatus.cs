/*
 * Flag set of technology unlock states. Each value is its own bit, so several can be combined with
 * bitwise OR.
 */
using System;

namespace DataModel
{
	[Flags]
	public enum TechnologyUnlockStatus
	{
		/// <summary>
		/// AVAILABLE is the bit 1, not zero, so test it with a bitwise AND, as for the other flags.
		/// </summary>
		AVAILABLE = 1 << 0,
		ALREADY_UNLOCKED = 1 << 1,
		CIVILIZATION_DISCREPANCY = 1 << 2,
		INSUFFICIENT_AGE = 1 << 3,
		PREREQUISITE_NOT_MET = 1 << 4,
		CIVILIZATION_POINT_SHORTAGE = 1 << 5,
		UNLOCK_CAMPAIGN = 1 << 6,
		INSUFFICIENT_AGE_AUTO = 1 << 7,
	}
}
