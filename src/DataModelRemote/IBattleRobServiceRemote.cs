/*
 * Declares the rob battle calls: fetching info, starting, and finishing with the finish reason,
 * damage ratio and sortied soldiers. Results arrive through callbacks, and only the start and
 * finish calls take an ErrorCode handler map.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface IBattleRobServiceRemote
	{
		void CallBattleRobInfo(Action<BattleRobInfoResponse> onResponse);
		void CallBattleRobStart(Action<BattleRobStartResponse> onResponse, Dictionary<ErrorCode, Action> errorCallback);
		void CallBattleRobFinish(BattleFinishReason finishType, long damageRatio, IList<SortieSoldier> sortieSoldiers, List<int> preAchievedIds, Action<BattleRobFinishResponse> onResponse, Dictionary<ErrorCode, Action> errorCallback);
	}
}
