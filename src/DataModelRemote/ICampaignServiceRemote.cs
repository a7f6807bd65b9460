/*
 * Starts a campaign scenario at a chosen difficulty, then finishes it by a long campaignBattleId,
 * reporting the win flag and the soldiers that sortied.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface ICampaignServiceRemote
	{
		void CallStart(int scenarioId,CampaignDifficulty difficulty, bool is_event, Action<CampaignStartResponse> onResponse, Dictionary<ErrorCode, Action> errorCallback);
		/// <summary>
		/// Unlike CallStart, finishing takes no ErrorCode handler map.
		/// </summary>
		void CallFinish(long campaignBattleId, bool didWin, IList<SortieSoldier> sortieSoldiers, List<int> preAchievedIds,Action<CampaignFinishResponse> onResponse);
	}
}
