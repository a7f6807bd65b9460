/*
 * Shows the resources and other rewards won in a battle, counting the resource figures up from old
 * to new values. Initialize fills the labels with the starting amounts and gains and builds up to
 * five reward icons. Show fades and slides the panel in; when the slide completes, isUpdate turns
 * on and LateUpdate steps the counters each frame until all four reach their targets. The fade-out
 * completion deactivates the panel and unspawns the icons.
 */
using System.Collections.Generic;
using Common.Log;
using Common.Utils;
using DataModel;
using UnityEngine;

namespace BattleResult
{
	public class RewardResultWindow : ResultWindow
	{
		[SerializeField] private UILabelAOE wood;
		[SerializeField] private UILabelAOE food;
		[SerializeField] private UILabelAOE stone;
		[SerializeField] private UILabelAOE gold;
		[SerializeField] private UILabelAOE addWood;
		[SerializeField] private UILabelAOE addFood;
		[SerializeField] private UILabelAOE addStone;
		[SerializeField] private UILabelAOE addGold;
		[SerializeField] private GameObject eventText;
		[SerializeField] private UILabel boostParameter;
		[SerializeField] private GameObject cautionText;
		[SerializeField] private GameObject otherRewardsRoot;
		[SerializeField] private UISmartGrid rewardsParent;
		[SerializeField] private UILabelAOE.FontColorType eventColor;
		[SerializeField] private UILabelAOE.FontColorType overColor;

		private ResourceSet myResource = new ResourceSet(0, 0, 0, 0);
		private ResourceSet afterResource = new ResourceSet(0, 0, 0, 0);
		/// <summary>
		/// Gates the count-up: false until the slide-in completes and again once every counter
		/// reaches its target.
		/// </summary>
		private bool isUpdate = false;
		private List<GameObject> rewardIcons = new List<GameObject>();

		private const int MaxRewardIconNumber = 5;

		private static readonly Vector3 OutPosition = new Vector3(110f, 1f, 0);
		private static readonly Vector3 InPosition = new Vector3(110f, -29f, 0);
		private static readonly Vector2 RewardIconSize = new Vector2(96f, 96f);

		private void LateUpdate()
		{
			if (!isUpdate) {
				return;
			}

			// Each frame adds 50 to every counter before the over check and the clamp, so a rise
			// from 120 to 200 shows 170, then 220 clamped to 200, and stops on the second frame.
			myResource.Add(50, 50, 50, 50);
			// The over check runs before the clamp, so it sees a counter that has passed its
			// target; for a resource marked didThrown that turns both labels to overColor and
			// shows the caution text.
			if (results.Wood.didThrown && myResource.Wood > afterResource.Wood) {
				wood.FontColor = overColor;
				addWood.FontColor = overColor;
				cautionText.SetActive(true);
			}
			if (results.Food.didThrown && myResource.Food > afterResource.Food) {
				food.FontColor = overColor;
				addFood.FontColor = overColor;
				cautionText.SetActive(true);
			}
			if (results.Stone.didThrown && myResource.Stone > afterResource.Stone) {
				stone.FontColor = overColor;
				addStone.FontColor = overColor;
				cautionText.SetActive(true);
			}
			if (results.Gold.didThrown && myResource.Gold > afterResource.Gold) {
				gold.FontColor = overColor;
				addGold.FontColor = overColor;
				cautionText.SetActive(true);
			}
			// Arguments go in Food, Wood, Stone, Gold order, as in SetResourceReward's constructor
			// calls. Min keeps each counter from passing its target, and a counter that starts
			// above its target drops to it on the first frame.
			myResource.Set(
				Mathf.Min(myResource.Food, afterResource.Food),
				Mathf.Min(myResource.Wood, afterResource.Wood),
				Mathf.Min(myResource.Stone, afterResource.Stone),
				Mathf.Min(myResource.Gold, afterResource.Gold)
			);
			wood.Label.text = myResource.Wood.ToString();
			food.Label.text = myResource.Food.ToString();
			stone.Label.text = myResource.Stone.ToString();
			gold.Label.text = myResource.Gold.ToString();
			if (
				myResource.Food == afterResource.Food &&
				myResource.Wood == afterResource.Wood &&
				myResource.Stone == afterResource.Stone &&
				myResource.Gold == afterResource.Gold
			) {
				isUpdate = false;
			}
		}

		public override void Initialize(BattleResults results)
		{
			base.Initialize(results);
			SetDisplayData();
			// Cleared after SetDisplayData so counting waits for the slide-in, even if a previous
			// showing was still counting.
			isUpdate = false;
		}

		public override void Show()
		{
			base.Show();
			gameObject.SetActive(true);
			PanelFadeIn();
			PanelSlide();
			cautionText.SetActive(false);
		}

		public override void Hide()
		{
			PanelFadeOut();
		}

		protected override void PanelSlide()
		{
			PanelSlide(CalcInPosition(isWin), CalcOutPosition(isWin));
		}

		protected override void OnCompleteSlide()
		{
			base.OnCompleteSlide();
			OnCompleteUpdate();
			isUpdate = true;
		}

		protected override void OnCompleteFadeOut()
		{
			base.OnCompleteFadeOut();
			gameObject.SetActive(false);

			// Unspawning the icons and clearing the list leaves the grid empty for the next
			// Initialize.
			foreach (GameObject rewardIcon in rewardIcons) {
				ResourceManager.Unspawn(rewardIcon);
			}
			rewardIcons.Clear();
		}

		private void SetDisplayData()
		{
			SetResourceReward();
			SetOtherReward();
		}

		private void SetResourceReward()
		{
			var playerService = Model.Instance.D.PlayerService;
			// A resource the battle changed uses its recorded before and after values; any other
			// uses the player's current amount for both, so its counter starts at its target and
			// does not move.
			myResource = new ResourceSet(
				results.Food.didChange ? results.Food.before : playerService.Food,
				results.Wood.didChange ? results.Wood.before : playerService.Wood,
				results.Stone.didChange ? results.Stone.before : playerService.Stone,
				results.Gold.didChange ? results.Gold.before : playerService.Gold
			);
			afterResource = new ResourceSet(
				results.Food.didChange ? results.Food.after : playerService.Food,
				results.Wood.didChange ? results.Wood.after : playerService.Wood,
				results.Stone.didChange ? results.Stone.after : playerService.Stone,
				results.Gold.didChange ? results.Gold.after : playerService.Gold
			);

			wood.Label.text = myResource.Wood.ToString();
			food.Label.text = myResource.Food.ToString();
			stone.Label.text = myResource.Stone.ToString();
			gold.Label.text = myResource.Gold.ToString();
			addWood.Label.text = string.Format("(+{0})", results.Wood.delta);
			addFood.Label.text = string.Format("(+{0})", results.Food.delta);
			addStone.Label.text = string.Format("(+{0})", results.Stone.delta);
			addGold.Label.text = string.Format("(+{0})", results.Gold.delta);
			eventText.SetActive(results.IsEvent);
			// During an event, each gain label that rose or had resources thrown takes eventColor;
			// LateUpdate may later switch it to overColor.
			if (results.IsEvent) {
				boostParameter.text = string.Format(DMUtility.GetDicMappedString("BATTLE_RESULT_RESOUCE_BONUS_TEXT"), results.EventParameter);
				if (results.Wood.delta > 0 || results.Wood.didThrown) {
					addWood.FontColor = eventColor;
				}
				if (results.Food.delta > 0 || results.Food.didThrown) {
					addFood.FontColor = eventColor;
				}
				if (results.Stone.delta > 0 || results.Stone.didThrown) {
					addStone.FontColor = eventColor;
				}
				if (results.Gold.delta > 0 || results.Gold.didThrown) {
					addGold.FontColor = eventColor;
				}
			}
		}

		private void SetOtherReward()
		{
			// Other rewards exist only for campaign battles and battle robs; for any other battle
			// the section is hidden and no icons are built.
			bool enableOtherReward = results.IsCampaignBattle || results.IsBattleRob;
			otherRewardsRoot.SetActive(enableOtherReward);
			if (enableOtherReward) {
				// Rewards attached to the results win; only a rob without them falls back to the
				// rob service's win list keyed by TireClassMId.
				if (results.OtherRewardResults != null) {
					SetRewards(results.OtherRewardResults);
				} else if (results.IsBattleRob) {
					SetRewards(Model.Instance.D.BattleRobService.GetWinRewardList(Model.Instance.D.PlayerService.TireClassMId));
				}
			}
		}

		private void SetRewards(OtherRewardResults results)
		{
			// Entries are added in a fixed order: gems, heroes, technologies, social points,
			// civilization points, items. Each group is added only when positive or non-empty, and
			// this order decides which entries fit under the five-icon cap.
			List<OtherReward> otherRewards = new List<OtherReward>();

			int gem = results.Gem;
			if (gem > 0) {
				otherRewards.Add(OtherReward.OfGem(gem));
			}

			List<int> heroIds = results.HeroIds;
			if (heroIds.Count > 0) {
				otherRewards.AddRange(OtherReward.OfHeroes(heroIds));
			}

			List<int> technologyIds = results.TechnologyIds;
			if (technologyIds.Count > 0) {
				otherRewards.AddRange(OtherReward.OfTechnologies(technologyIds));
			}

			int socialPoint = results.SocialPoint;
			if (socialPoint > 0) {
				otherRewards.Add(OtherReward.OfSocialPoint(socialPoint));
			}

			int civilizationPoint = results.CivilizationPoint;
			if (civilizationPoint > 0) {
				otherRewards.Add(OtherReward.OfCivilizationPoint(civilizationPoint));
			}

			List<OtherRewardResults.RewardItem> rewardItems = results.RewardItems;
			if (rewardItems.Count > 0) {
				otherRewards.AddRange(OtherReward.OfItems(rewardItems));
			}

			rewardIcons.Clear();

			Transform parent = rewardsParent.transform;
			for (int i = 0; i < otherRewards.Count && i < MaxRewardIconNumber; i++) {
				GameObject rewardIcon = RewardThumbnailCtrl.CreateRewardThumbnail(otherRewards[i], parent, Daughters.CategoryEnum.BattleResult, RewardIconSize, rewardsParent.depth + 1);
				rewardIcons.Add(rewardIcon);
			}

			rewardsParent.Reposition();
		}

		private Vector3 CalcInPosition(bool isWin)
		{
			// A win keeps x at 110; a loss subtracts x from itself, so InPosition (110, -29, 0)
			// becomes (0, -29, 0).
			return isWin ? InPosition : (InPosition - Vector3.right * InPosition.x);
		}

		private Vector3 CalcOutPosition(bool isWin)
		{
			return isWin ? OutPosition : (OutPosition - Vector3.right * OutPosition.x);
		}
	}
}
