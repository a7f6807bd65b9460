/*
 * Declares the world map, treasure, rival and asynchronous battle calls, each answering through a
 * callback. CallAsyncStart names its opponent by person_id and map_id together with the isNpc
 * flag. CallAsyncFinish carries no opponent or battle id and sends only the finish reason, damage
 * ratio and sortied soldiers.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface IBattleServiceRemote
	{
		void CallWorldMap(bool change, Action<WorldMapResponse> onResponse, Dictionary<ErrorCode, Action> errorCallback);
		void CallWorldMapTreasureReceive(long world_map_treasure_id, Action<WorldMapTreasureReceiveResponse> onResponse, Dictionary<ErrorCode, Action> errorCallback);
		/// <summary>
		/// CallRivalInfo is the only call here without an ErrorCode handler map.
		/// </summary>
		void CallRivalInfo(long person_id, Action<RivalInfoResponse> onResponse);
		void CallAsyncStart(long person_id, int map_id, List<int> preAchievedIds, bool isNpc, Action<AsyncStartResponse> onResponse, Dictionary<ErrorCode, Action> errorCallback);
		void CallAsyncFinish(BattleFinishReason finishType, long damageRatio, IList<SortieSoldier> sortieSoldiers, List<int> preAchievedIds, Action<AsyncFinishResponse> onResponse, Dictionary<ErrorCode, Action> errorCallback);
	}
}
