/*
 * Holds the battle rob reward rows in memory and hands back those of one tier class.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// Battle rob rewards, read once in the constructor.
    /// </summary>
    public class BattleRobMasterDataRepoSqlite : IBattleRobMasterData
    {
        private BattleRobRewardMaster[] rewards;

        public BattleRobMasterDataRepoSqlite(IDbConnection conn)
        {
            rewards = BattleRobRewardMaster.LoadAll(conn, string.Empty).ToArray();
        }

        public IEnumerable<BattleRobRewardMaster> GetBattleRobRewardMasterTierClassMId(int tierClassMId)
        {
            // An unknown tier class gives an empty sequence, not null, and each enumeration runs
            // the filter again.
            return rewards.Where(t => t.tier_class_m_id == tierClassMId);
        }
    }
}
