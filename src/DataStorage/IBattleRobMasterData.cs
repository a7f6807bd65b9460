/*
 * Returns the rob battle reward masters for one tier class master id.
 */
namespace DataStorage
{
	using System.Collections.Generic;
	using Sisters;

	public interface IBattleRobMasterData
	{
		IEnumerable<BattleRobRewardMaster> GetBattleRobRewardMasterTierClassMId(int tierClassMId);
	}
}
