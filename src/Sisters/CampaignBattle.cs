/*
 * Records one campaign battle: scenario id, difficulty, finished_at, an optional win flag and a
 * favorite deck id. The dictionary constructor turns the stored integer into the
 * CampaignDifficulty enum and Serialize turns it back into an int, so the dictionary form never
 * holds the enum itself.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class CampaignBattle : IDLiteBase
	{
		
		public int campaign_scenario_id;
		public CampaignDifficulty difficulty;
		public long finished_at;
		/// <summary>
		/// Nullable: a null is kept as is and written by Serialize as a null value.
		/// </summary>
		public bool? is_win;
		public long favorite_deck_id;

		public CampaignBattle(int campaign_scenario_id, CampaignDifficulty difficulty, long finished_at, bool? is_win, long favorite_deck_id)
		{
			this.campaign_scenario_id = campaign_scenario_id;
			this.difficulty = difficulty;
			this.finished_at = finished_at;
			this.is_win = is_win;
			this.favorite_deck_id = favorite_deck_id;
		}
		public CampaignBattle(Dictionary<string, object> dict)
		{
			this.campaign_scenario_id = ParseInt(GetItem(dict, "campaign_scenario_id"));
			// The cast from int does not check the value, so a number with no named
			// CampaignDifficulty member is stored unchanged.
			this.difficulty = (CampaignDifficulty) ParseInt(GetItem(dict, "difficulty"));
			this.finished_at = ParseLong(GetItem(dict, "finished_at"));
			this.is_win = ParseNullableBool(GetItem(dict, "is_win"));
			this.favorite_deck_id = ParseLong(GetItem(dict, "favorite_deck_id"));
		}

		public override string ToString() { return "CampaignBattle(campaign_scenario_id=" + campaign_scenario_id + ", difficulty=" + difficulty + ", finished_at=" + finished_at + ", is_win=" + is_win + ", favorite_deck_id=" + favorite_deck_id + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"campaign_scenario_id", campaign_scenario_id}, {"difficulty", (int) difficulty}, {"finished_at", finished_at}, {"is_win", is_win}, {"favorite_deck_id", favorite_deck_id}}; }
	}
}
