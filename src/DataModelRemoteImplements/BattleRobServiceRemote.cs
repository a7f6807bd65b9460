/*
 * Sends battle_rob requests through G.CallAPI in the same style as the alliance calls, wrapping
 * returned data in Sisters response types.
 */
using System;
using System.Collections.Generic;
using DataModelImplements;
using DataModelRemote;
using MiniJSON;

namespace DataModelRemoteImplements
{
	public class BattleRobServiceRemote : IBattleRobServiceRemote
	{
		public BattleRobServiceRemote()
		{
		}

		/// <summary>
		/// 撃退情報キャッシュ
		/// </summary>
		public void CallBattleRobInfo(Action<Sisters.BattleRobInfoResponse> onResponse) {
			// A null onResponse is allowed; the response is then not built, and no error map is
			// passed.
			G.CallAPI("/battle_rob/battle_rob_info", new Dictionary<string, string>(), data => {
				if (onResponse != null) {
					onResponse (new Sisters.BattleRobInfoResponse (data));
				}
			}, null);
		}

		/// <summary>
		/// 戦闘を開始する
		/// </summary>
		public void CallBattleRobStart(Action<Sisters.BattleRobStartResponse> onResponse, Dictionary<Sisters.ErrorCode, Action> errorCallback) {
			G.CallAPI("/battle_rob/start_intercept", new Dictionary<string, string>(), data => {
				if (onResponse != null) {
					onResponse (new Sisters.BattleRobStartResponse (data));
				}
			}, errorCallback);
		}

		/// <summary>
		/// 戦闘を終了する
		/// </summary>
		public void CallBattleRobFinish(Sisters.BattleFinishReason finishType, long damageRatio, IList<Sisters.SortieSoldier> sortieSoldiers, List<int> preAchievedIds, Action<Sisters.BattleRobFinishResponse> onResponse, Dictionary<Sisters.ErrorCode, Action> errorCallback) {
			// Each sortie soldier is serialized to a JSON string before the list itself is
			// serialized, giving a JSON array of JSON strings.
			var sorties = new List<string> ();
			foreach (var sortieSoldier in sortieSoldiers) {
				sorties.Add (Json.Serialize (sortieSoldier.Serialize ()));
			}
			G.CallAPI("/battle_rob/finish", new Dictionary<string, string>() { 
				{"finished_reason", ((int)finishType).ToString()}, 
				{"damage_ratio", damageRatio.ToString()},
				{"sortie_soldiers", Json.Serialize(sorties)},
				{"objective_ids", Json.Serialize(preAchievedIds)}
			}, data => {
				// The finish response is constructed only when onResponse is non-null.
				if (onResponse != null) {
					var response = new Sisters.BattleRobFinishResponse(data);
					onResponse (response);
				}
			}, errorCallback);
		}
	}
}
