using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// Platform achievements, read once in the constructor.
    /// </summary>
    public class AchievementMasterRepositorySqlite : IAchievementMasterRepository
    {
        private AchievementMaster[] achievements;

        public AchievementMasterRepositorySqlite(IDbConnection conn)
        {
            achievements = AchievementMaster.LoadAll(conn, string.Empty).ToArray();
        }

        /// <summary>
        /// The achievements of that type and custom value whose incremental value the progress has
        /// reached.
        /// </summary>
        public IEnumerable<AchievementMaster> GetUnlockAchievement(AchievementType type, int customValue, int incrementalValue)
        {
            return achievements.Where(t => t.achievement_type == type && t.custom_value == customValue && t.incremental_value <= incrementalValue);
        }
    }
}
