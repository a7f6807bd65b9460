/*
 * Describes one non-resource battle reward as a type tag plus whichever payload that type uses: an
 * amount, a hero, a technology or an item master. Static factories build entries per type, and the
 * list factories resolve ids through the model's deck service, technology tree and item service.
 * RewardResultWindow collects these entries into one list and builds a thumbnail for each.
 */
using System.Collections.Generic;
using DataModel;
using Sisters;

namespace BattleResult
{
	public class OtherReward
	{
		public enum RewardType
		{
			Gem,
			Hero,
			Technology,
			SocialPoint,
			CivilizationPoint,
			Item,
		}

		/// <summary>
		/// Defaults to SocialPoint, so an instance built with new and not set otherwise reads as
		/// social points.
		/// </summary>
		public RewardType Type = RewardType.SocialPoint;
		public int Amount;
		public IHero Hero;
		public ITechnology Technology;
		public ItemMaster Item;

		public static OtherReward OfGem(int amount)
		{
			OtherReward reward = new OtherReward();
			reward.Type = RewardType.Gem;
			reward.Amount = amount;
			return reward;
		}

		public static OtherReward OfSocialPoint(int amount)
		{
			return new OtherReward {
				Type = RewardType.SocialPoint,
				Amount = amount,
			};
		}

		public static OtherReward OfCivilizationPoint(int amount)
		{
			return new OtherReward {
				Type = RewardType.CivilizationPoint,
				Amount = amount,
			};
		}

		public static List<OtherReward> OfHeroes(List<int> heroIds)
		{
			// Counts repeats so each distinct hero gets one entry carrying its number of copies:
			// ids [3, 5, 3] give hero 3 with Amount 2 and hero 5 with Amount 1.
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			foreach (int heroId in heroIds) {
				if (dictionary.ContainsKey(heroId)) {
					++dictionary[heroId];
				} else {
					dictionary[heroId] = 1;
				}
			}
			List<OtherReward> rewards = new List<OtherReward>();
			foreach (KeyValuePair<int, int> pair in dictionary) {
				OtherReward reward = new OtherReward();
				reward.Type = RewardType.Hero;
				reward.Hero = Model.Instance.D.DeckService.GetHeroByID(pair.Key);
				reward.Amount = pair.Value;
				rewards.Add(reward);
			}
			return rewards;
		}

		public static List<OtherReward> OfTechnologies(List<int> technologyIds)
		{
			List<OtherReward> rewards = new List<OtherReward>();
			// Unlike heroes, technologies are not grouped: each id, repeated or not, becomes its
			// own entry, and Amount stays 0.
			foreach (int id in technologyIds) {
				OtherReward reward = new OtherReward();
				reward.Type = RewardType.Technology;
				reward.Technology = Model.Instance.D.City.TechnologyTree.GetTechnology(id);
				rewards.Add(reward);
			}
			return rewards;
		}

		public static List<OtherReward> OfItems(List<OtherRewardResults.RewardItem> rewardItems)
		{
			List<OtherReward> rewards = new List<OtherReward>();
			foreach (OtherRewardResults.RewardItem rewardItem in rewardItems) {
				OtherReward reward = new OtherReward();
				reward.Type = RewardType.Item;
				reward.Item = Model.Instance.D.ItemService.GetItemMasterById(rewardItem.Id);
				reward.Amount = rewardItem.Amount;
				rewards.Add(reward);
			}
			return rewards;
		}
	}
}
