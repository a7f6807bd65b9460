/*
 * Builds form parameters for the battle calls (world map, treasure receipt, rival info, and the
 * start and finish of an asynchronous battle) and hands each path, parameter map and success
 * handler to G.CallAPI. Each success handler checks onResponse for null and only then wraps the
 * returned data in the matching response type. Start and finish both send the pre-achieved
 * objective ids as a JSON array under objective_ids. DecreasedSoldierJson turns a
 * soldier-id-to-amount map into JSON text by hand.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DataModelRemoteImplements
{
	using DataModelRemote;
	using DataModelImplements;
	using Sisters;

	public class BattleServiceRemote : IBattleServiceRemote
	{
		public BattleServiceRemote() { }

		/// <summary>
		/// change is sent as "1" or "0" under change_flag.
		/// </summary>
		public void CallWorldMap(bool change, Action<WorldMapResponse> onResponse, Dictionary<ErrorCode, Action> errorCallback)
		{
			G.CallAPI(
				"/battle/world_map",
				new Dictionary<string, string> { 
					{ "change_flag", change ? "1" : "0" },
				},
				data => {
					if (onResponse != null) onResponse(new WorldMapResponse(data));
				},
				errorCallback
			);
		}

		public void CallWorldMapTreasureReceive(long world_map_treasure_id, Action<WorldMapTreasureReceiveResponse> onResponse, Dictionary<ErrorCode, Action> errorCallback)
		{
			G.CallAPI(
				"/battle/world_map_treasure_receive",
				new Dictionary<string, string> { 
					{ "world_map_treasure_id", world_map_treasure_id.ToString() },
				},
				data => {
					if (onResponse != null) onResponse(new WorldMapTreasureReceiveResponse(data));
				},
				errorCallback
			);
		}

		/// <summary>
		/// Unlike the other calls in this class, no error map is passed to G.CallAPI; null goes in
		/// its place.
		/// </summary>
		public void CallRivalInfo(long rival_person_id, Action<RivalInfoResponse> onResponse)
		{
			G.CallAPI(
				"/battle/rival_info",
				new Dictionary<string, string> { 
					{ "person_id", rival_person_id.ToString() },
				},
				data => {
					if (onResponse != null) onResponse(new RivalInfoResponse(data));
				},
				null
			);
		}

		public void CallAsyncStart(
			long rival_person_id,
			int map_id,
			List<int> preAchievedIds,
			bool isNpc,
			Action<AsyncStartResponse> onResponse,
			Dictionary<ErrorCode, Action> errorCallback
		)
		{
			// When isNpc is true, person_id is sent as "0" and rival_person_id goes out under
			// battle_npc_id instead. Otherwise rival_person_id is the person_id. map_id and
			// objective_ids are sent in both cases.
			G.CallAPI(
				"/battle/async_start",
				isNpc ? 
					new Dictionary<string, string>
					{
						{ "person_id", "0" },
						{ "map_id", map_id.ToString() },
						{ "objective_ids", MiniJSON.Json.Serialize(preAchievedIds) },
						{ "battle_npc_id", rival_person_id.ToString() },
					}
					:
					new Dictionary<string, string> { 
						{ "person_id", rival_person_id.ToString() },
						{ "map_id", map_id.ToString() },
						{ "objective_ids", MiniJSON.Json.Serialize(preAchievedIds) },
					},
				data => {
					if (onResponse != null) onResponse(new AsyncStartResponse(data));
				},
				errorCallback
			);
		}

		public void CallAsyncFinish(
			BattleFinishReason finishType,
			long damageRatio,
			IList<SortieSoldier> sortieSoldiers,
			List<int> preAchievedIds,
			Action<AsyncFinishResponse> onResponse,
			Dictionary<ErrorCode, Action> errorCallback
		)
		{
			// Each soldier is first serialized to its own JSON string, so sortie_soldiers becomes
			// a JSON array of strings that each hold an encoded object, not an array of objects.
			List<string> soldiersJsonArray = new List<string>();
			foreach (var sortieSoldier in sortieSoldiers)
			{
				var data = sortieSoldier.Serialize();
				var json = MiniJSON.Json.Serialize(data);
				soldiersJsonArray.Add(json);
			}

			G.CallAPI(
				"/battle/async_finish",
				new Dictionary<string, string>
				{ 
					{ "finished_reason", ((int)finishType).ToString() },
					{ "damage_ratio", damageRatio.ToString() },
					{ "sortie_soldiers", MiniJSON.Json.Serialize(soldiersJsonArray) },
					{ "objective_ids", MiniJSON.Json.Serialize(preAchievedIds) },
				},
				data => {
					if (onResponse != null) {
						var response = new AsyncFinishResponse(data);
						onResponse(response);
					}
				},
				errorCallback
			);
		}
		public string DecreasedSoldierJson(Dictionary<int, int> dic)
		{
			// Writes "[" and then one object per entry, with a comma before every entry but the
			// first. For example, {3:5, 7:2} gives
			// [{"battle_soldier_m_id":3,"decreased_amount":5},{"battle_soldier_m_id":7,"decreased_amount":2}],
			// and an empty map gives []. The order follows the dictionary's enumeration.
			StringBuilder builder = new StringBuilder("[");
			bool isFirst = true;
			foreach (KeyValuePair<int, int> pair in dic)
			{
				if (isFirst)
				{
					isFirst = false;
				}
				else
				{
					builder.Append(",");
				}
				// The doubled braces are literal braces in the format string; {0} is the key and
				// {1} is the value.
				builder.AppendFormat("{{\"battle_soldier_m_id\":{0},\"decreased_amount\":{1}}}", pair.Key, pair.Value);
			}
			builder.Append("]");
			return builder.ToString();
		}
	}
}
