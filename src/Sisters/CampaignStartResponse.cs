/*
 * Answers a campaign start with a long campaign_battle_id and a list of BattleDecreaseSoldier
 * entries, each entry parsed from its own dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class CampaignStartResponse : IDLiteBase
	{
		
		public long campaign_battle_id;
		public List<BattleDecreaseSoldier> decrease_soldiers;

		public CampaignStartResponse(long campaign_battle_id, List<BattleDecreaseSoldier> decrease_soldiers)
		{
			this.campaign_battle_id = campaign_battle_id;
			this.decrease_soldiers = decrease_soldiers;
		}
		public CampaignStartResponse(Dictionary<string, object> dict)
		{
			this.campaign_battle_id = ParseLong(GetItem(dict, "campaign_battle_id"));
			// Uses the same element parsing as BattleRobStartResponse, so both responses share the
			// BattleDecreaseSoldier format.
			this.decrease_soldiers = GetList(dict, "decrease_soldiers", (o) => { return new BattleDecreaseSoldier((Dictionary<string, object>) o); });
		}

		public override string ToString() { return "CampaignStartResponse(campaign_battle_id=" + campaign_battle_id + ", decrease_soldiers=" + decrease_soldiers + ")"; }
		/// <summary>
		/// Soldier entries are turned back into dictionaries through SerializeList.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"campaign_battle_id", campaign_battle_id}, {"decrease_soldiers", SerializeList(this.decrease_soldiers)}}; }
	}
}
