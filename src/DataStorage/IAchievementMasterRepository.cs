/*
 * Returns achievement master records selected by achievement type, a custom value and an
 * incremental value.
 */
namespace DataStorage
{
	using System.Collections.Generic;
	using Sisters;

	public interface IAchievementMasterRepository
	{
		IEnumerable<AchievementMaster> GetUnlockAchievement(AchievementType type, int customValue, int incrementalValue);
	}
}
