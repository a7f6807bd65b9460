/*
 * Bundles a list of integer campaign reward master ids with one integer param_camp_reward_rate,
 * read from and written to a dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class CampaignRewardTemporaryPack : IDLiteBase
	{
		
		public List<int> campaign_reward_master_ids;
		public int param_camp_reward_rate;

		public CampaignRewardTemporaryPack(List<int> campaign_reward_master_ids, int param_camp_reward_rate)
		{
			this.campaign_reward_master_ids = campaign_reward_master_ids;
			this.param_camp_reward_rate = param_camp_reward_rate;
		}
		public CampaignRewardTemporaryPack(Dictionary<string, object> dict)
		{
			// Each element is run through ParseInt, so the list ends up as List<int>.
			this.campaign_reward_master_ids = GetList(dict, "campaign_reward_master_ids", (o) => { return ParseInt(o); });
			this.param_camp_reward_rate = ParseInt(GetItem(dict, "param_camp_reward_rate"));
		}

		public override string ToString() { return "CampaignRewardTemporaryPack(campaign_reward_master_ids=" + campaign_reward_master_ids + ", param_camp_reward_rate=" + param_camp_reward_rate + ")"; }
		/// <summary>
		/// The id list is put into the dictionary as the same instance, not copied, whereas object
		/// lists in the other results go through SerializeList.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"campaign_reward_master_ids", campaign_reward_master_ids}, {"param_camp_reward_rate", param_camp_reward_rate}}; }
	}
}
