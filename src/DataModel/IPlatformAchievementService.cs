/*
 * Unlocks platform achievements for a list of achievement masters, passing a list of ints to
 * OnSuccess. AchievementMasterList aliases IList<AchievementMaster>.
 */
using Sisters;
using System;
using System.Collections.Generic;
using AchievementMasterList = System.Collections.Generic.IList<Sisters.AchievementMaster>;

namespace DataModel
{
    public interface IPlatformAchievementService
    {
        void UnlockAchievement(AchievementMasterList masters, Action<List<int>> OnSuccess);
    }
}
