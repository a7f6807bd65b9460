/*
 * Starts and finishes a campaign battle through G.CallAPI, and converts soldier decreases to JSON.
 * CallStart sends the scenario id, the difficulty as an integer and the event flag as "1" or "0".
 * CallFinish sends the battle id, the win flag, the sortie soldiers and the pre-achieved objective
 * ids. Only CallStart passes an error map; CallFinish passes null.
 */
using System;
using System.Collections.Generic;

namespace DataModelRemoteImplements
{
	using DataModelRemote;
	using DataModelImplements;
	using Sisters;

	public class CampaignServiceRemote : ICampaignServiceRemote
	{
		public CampaignServiceRemote() { }

		public void CallStart(
			int scenarioId,
			CampaignDifficulty difficulty,
			bool is_event,
			Action<CampaignStartResponse> onResponse,
			Dictionary<ErrorCode, Action> errorCallback
		)
		{
			G.CallAPI(
				"/battle/campaign_start",
				new Dictionary<string, string>
				{
					{ "campaign_scenario_id", scenarioId.ToString() },
					{ "difficulty", ((int)difficulty).ToString() },
					{ "is_event", is_event ? "1" : "0" },
				},
				data => {
					if (onResponse != null) onResponse(new CampaignStartResponse(data));
				},
				errorCallback
			);
		}

		public void CallFinish(
			long campaignBattleId,
			bool didWin,
			IList<SortieSoldier> sortieSoldiers,
			List<int> preAchievedIds,
			Action< CampaignFinishResponse> onResponse
		)
		{
			// As in the battle finish call, each soldier becomes its own JSON string, so the
			// request carries an array of encoded strings.
			List<string> soldiersJsonArray = new List<string>();
			foreach (var sortieSoldier in sortieSoldiers)
			{
				var data = sortieSoldier.Serialize();
				var json = MiniJSON.Json.Serialize(data);
				soldiersJsonArray.Add(json);
			}

			G.CallAPI(
				"/battle/campaign_finish",
				new Dictionary<string, string>
				{ 
					{ "campaign_battle_id", campaignBattleId.ToString() },
					{ "is_win", didWin ? "1" : "0" },
					{ "sortie_soldiers", MiniJSON.Json.Serialize(soldiersJsonArray) },
					{ "objective_ids", MiniJSON.Json.Serialize(preAchievedIds) },
				},
				data => {
					if (onResponse != null) onResponse(new CampaignFinishResponse(data));
				},
				null
			);
		}

		/// <summary>
		/// 減少する兵数をJSON化した文字列で返す
		/// </summary>
		public string DecreasedSoldierJson(Dictionary<int, int> dic)
		{
			// Builds a list of two-key dictionaries and lets MiniJSON serialize it, instead of
			// writing the text by hand as BattleServiceRemote does. For example, {3:5} becomes one
			// object with battle_soldier_m_id 3 and decreased_amount 5, and an empty map gives an
			// empty array.
			var sortieSoldiers = new List<Dictionary<string, int>>();
			foreach (var soldier in dic)
			{
				sortieSoldiers.Add(new Dictionary<string, int>{
					{ "battle_soldier_m_id", soldier.Key},
					{ "decreased_amount", soldier.Value},
				});
			}
			return MiniJSON.Json.Serialize(sortieSoldiers);
		}
	}
}
