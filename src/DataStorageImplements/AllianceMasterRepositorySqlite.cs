using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// Alliance emblems, levels and activity messages, read once in the constructor.
    /// </summary>
    public class AllianceMasterRepositorySqlite : IAllianceMasterRepository
    {
        private AllianceEmblemMaster[] emblems;
        private AllianceLevelMaster[] levels;
        private AllianceActivityMaster[] activities;

        public AllianceMasterRepositorySqlite(IDbConnection conn)
        {
            emblems = AllianceEmblemMaster.LoadAll(conn, string.Empty).ToArray();
            levels = AllianceLevelMaster.LoadAll(conn, string.Empty).ToArray();
            activities = AllianceActivityMaster.LoadAll(conn, string.Empty).ToArray();
        }

        /// <summary>
        /// An emblem that asks for no alliance level is one that the shop sells.
        /// </summary>
        public IEnumerable<AllianceEmblemMaster> GetShopAllianceEmblemMasterList()
        {
            return emblems.Where(t => t.alliance_level <= 0);
        }

        /// <summary>
        /// Emblems that an alliance level brings, lowest level first.
        /// </summary>
        public IEnumerable<AllianceEmblemMaster> GetLevelAllianceEmblemMasterList()
        {
            return emblems.Where(t => t.alliance_level > 0).OrderBy(t => t.alliance_level);
        }

        public AllianceEmblemMaster GetAllianceEmblemMaster(int emblem_m_id)
        {
            return emblems.FirstOrDefault(t => t.id == emblem_m_id);
        }

        public AllianceLevelMaster GetAllianceLevelMaster(int l)
        {
            return levels.FirstOrDefault(t => t.level == l);
        }

        public AllianceActivityMaster GetAllianceActivityMaster(int activityId)
        {
            return activities.FirstOrDefault(t => (int)t.activity_id == activityId);
        }
    }
}
