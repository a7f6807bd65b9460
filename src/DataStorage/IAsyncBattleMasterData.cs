/*
 * Reads battle master data: campaign and async battle maps, a map by id, anti-unit entries, and
 * rates between attacking and defending object types. Also reads battle log masters by UI key and
 * NPC masters by campaign category or by id.
 */
using System.Collections.Generic;
using Sisters;

namespace DataStorage
{
    public interface IAsyncBattleMasterData
    {
		IList<BattleMapMaster> GetCampaignMaps();

	    IList<BattleMapMaster> GetAsyncBattleMaps();

	    BattleMapMaster GetMap(int id);

        BattleAntiUnitMaster GetAntiUnit(BattleObjectType battleObjType);

	    /// <summary>
	    /// Both anti-unit checks take the attacker first and the defender second, so swapping the
	    /// arguments asks about the reverse matchup.
	    /// </summary>
	    double AntiUnitRate(BattleObjectType attackSide, BattleObjectType defenseSide);

	    bool IsAntiUnit(BattleObjectType attackSide, BattleObjectType defenseSide);

        BattleLogMaster GetBattleLogMaster(string ui_key);

	    IEnumerable<BattleNPCMaster> GetBattleNPCMastersByCampaignCategoryId(int campaignCategoryId);

        BattleNPCMaster GetBattleNPCMaster(int battleNPCMasterId);
    }
}
