/*
 * Identifies one campaign by scenario id and difficulty, with the difficulty kept as an enum in
 * memory and as an int in the dictionary form.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class CampaignStatus : IDLiteBase
	{
		
		public int campaign_scenario_id;
		public CampaignDifficulty difficulty;

		public CampaignStatus(int campaign_scenario_id, CampaignDifficulty difficulty)
		{
			this.campaign_scenario_id = campaign_scenario_id;
			this.difficulty = difficulty;
		}
		public CampaignStatus(Dictionary<string, object> dict)
		{
			this.campaign_scenario_id = ParseInt(GetItem(dict, "campaign_scenario_id"));
			// An int outside the defined CampaignDifficulty members is not rejected by this cast.
			this.difficulty = (CampaignDifficulty) ParseInt(GetItem(dict, "difficulty"));
		}

		public override string ToString() { return "CampaignStatus(campaign_scenario_id=" + campaign_scenario_id + ", difficulty=" + difficulty + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"campaign_scenario_id", campaign_scenario_id}, {"difficulty", (int) difficulty}}; }
	}
}
