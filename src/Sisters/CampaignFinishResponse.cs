/*
 * Holds the result of finishing a campaign: a BattleResultRewards object and a list of
 * CampaignStatus entries. Both are built from nested dictionaries on the way in and converted back
 * to nested dictionaries by Serialize.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class CampaignFinishResponse : IDLiteBase
	{
		
		public BattleResultRewards battle_result_rewards;
		public List<CampaignStatus> unlocked_campaigns;

		public CampaignFinishResponse(BattleResultRewards battle_result_rewards, List<CampaignStatus> unlocked_campaigns)
		{
			this.battle_result_rewards = battle_result_rewards;
			this.unlocked_campaigns = unlocked_campaigns;
		}
		public CampaignFinishResponse(Dictionary<string, object> dict)
		{
			this.battle_result_rewards = new BattleResultRewards((Dictionary<string, object>) GetItem(dict, "battle_result_rewards"));
			// Each list element is cast to Dictionary<string, object> and passed to the
			// CampaignStatus dictionary constructor.
			this.unlocked_campaigns = GetList(dict, "unlocked_campaigns", (o) => { return new CampaignStatus((Dictionary<string, object>) o); });
		}

		public override string ToString() { return "CampaignFinishResponse(battle_result_rewards=" + battle_result_rewards + ", unlocked_campaigns=" + unlocked_campaigns + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"battle_result_rewards", battle_result_rewards.Serialize()}, {"unlocked_campaigns", SerializeList(this.unlocked_campaigns)}}; }
	}
}
