using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// Battle maps, unit matchups, battle log entries and NPC opponents. The tables are read once
    /// in the constructor and held for the lifetime of this object.
    /// </summary>
    public class AsyncBattleMasterRepoSqlite : IAsyncBattleMasterData
    {
        private BattleMapMaster[] maps;
        private BattleAntiUnitMaster[] antiUnits;
        private BattleLogMaster[] logs;
        private BattleNPCMaster[] npcs;

        public AsyncBattleMasterRepoSqlite(IDbConnection conn)
        {
            maps = BattleMapMaster.LoadAll(conn, string.Empty).ToArray();
            antiUnits = BattleAntiUnitMaster.LoadAll(conn, string.Empty).ToArray();
            logs = BattleLogMaster.LoadAll(conn, string.Empty).ToArray();
            npcs = BattleNPCMaster.LoadAll(conn, string.Empty).ToArray();
        }

        /// <summary>
        /// Maps kept for one kind of battle are left out of the other's list.
        /// </summary>
        public IList<BattleMapMaster> GetCampaignMaps()
        {
            return maps.Where(t => t.use_target != MapUseTargetType.async_battle_only).ToList();
        }

        public IList<BattleMapMaster> GetAsyncBattleMaps()
        {
            return maps.Where(t => t.use_target != MapUseTargetType.campaign_only).ToList();
        }

        public BattleMapMaster GetMap(int id)
        {
            return maps.FirstOrDefault(t => t.id == id);
        }

        public BattleAntiUnitMaster GetAntiUnit(BattleObjectType battleObjType)
        {
            return antiUnits.FirstOrDefault(t => t.attack_side_soldier_type == battleObjType);
        }

        /// <summary>
        /// attack_rate is in millionths; a pair with no row gives 1.
        /// </summary>
        public double AntiUnitRate(BattleObjectType attackSide, BattleObjectType defenseSide)
        {
            var anti = antiUnits.FirstOrDefault(t => t.attack_side_soldier_type == attackSide && t.defence_side_soldier_type == defenseSide);
            return anti == null ? 1.0 : anti.attack_rate / 1000000.0;
        }

        public bool IsAntiUnit(BattleObjectType attackSide, BattleObjectType defenseSide)
        {
            return AntiUnitRate(attackSide, defenseSide) > 1.0;
        }

        public BattleLogMaster GetBattleLogMaster(string ui_key)
        {
            return logs.FirstOrDefault(t => t.ui_key == ui_key);
        }

        public IEnumerable<BattleNPCMaster> GetBattleNPCMastersByCampaignCategoryId(int campaignCategoryId)
        {
            return npcs.Where(t => t.campaign_category_id == campaignCategoryId);
        }

        public BattleNPCMaster GetBattleNPCMaster(int battleNPCMasterId)
        {
            return npcs.FirstOrDefault(t => t.battle_npc_id == battleNPCMasterId);
        }
    }
}
