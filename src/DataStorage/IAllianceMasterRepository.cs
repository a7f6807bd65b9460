/*
 * Reads alliance master data: emblems listed for the shop or by level, or one by id, the master
 * for an alliance level, and an activity master by id.
 */
namespace DataStorage
{
	using System.Collections.Generic;
	using Sisters;

	public interface IAllianceMasterRepository
	{
		IEnumerable<AllianceEmblemMaster> GetShopAllianceEmblemMasterList();
		IEnumerable<AllianceEmblemMaster> GetLevelAllianceEmblemMasterList();
		AllianceEmblemMaster GetAllianceEmblemMaster(int emblem_m_id);

		AllianceLevelMaster GetAllianceLevelMaster(int l);

		AllianceActivityMaster GetAllianceActivityMaster(int activityId);
	}
}
