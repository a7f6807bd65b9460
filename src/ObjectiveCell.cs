/*
 * Fills one list row for a PersonObjective: its name, progress text, reward slots, new badge and
 * achieved time. The detail click raises OnObjectiveSelected and opens the details screen for the
 * objective that Setup stored, so Setup must run first.
 */
using System;
using DataModel;
using DataModel.Extensions;
using Sisters;
using Daughters;

using UnityEngine;

public class ObjectiveCell : MonoBehaviour {
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private GameObject goNewBadge;

	[SerializeField]
	private GameObject goTime;
	[SerializeField]
	private UILabel labelTime;

	[SerializeField]
	private GameObject goProgress;
	[SerializeField]
	private UILabel progress;

	[SerializeField]
	private GameObject[] goRewards;
	[SerializeField]
	private UISprite[] spriteRewards;
	[SerializeField]
	private UILabel[] labelRewards;



	#region event and delegates
	public event Action<int> OnObjectiveSelected;
	#endregion event and delegates


	#region private variables
	private PersonObjective objective;
	#endregion private variables

	public void Setup(PersonObjective objective) {
		this.objective = objective;

		nameLabel.text = objective.Objective.Name;

		goProgress.SetActive(objective.IsVisibleProgress);
		progress.text = string.Format(DMUtility.GetDicMappedString("OBJECTIVE_DETAILS_MISSION_PROGRESS"), objective.ProgressValue, objective.Criterion);

		// Rewards fill the slots in reverse: with 3 slots and 2 rewards, RewardCount is 2, so slot
		// 0 gets reward 1, slot 1 gets reward 0, and slot 2 is hidden (index -1). When there are
		// more rewards than slots, only the first goRewards.Length rewards are shown.
		int RewardCount = Mathf.Min(goRewards.Length, objective.ObjectiveReward.Count);
		for (int i = 0; i < goRewards.Length; ++i) {
			int rewardIdx = RewardCount - i - 1;
			if (rewardIdx >= 0) {
				IObjectiveRewardPack reward = objective.ObjectiveReward[rewardIdx];
				switch (reward.GameElementType) {
					case GameElementType.food:
					case GameElementType.gold:
					case GameElementType.wood:
					case GameElementType.stone:
					case GameElementType.social_point:
					case GameElementType.money:
					case GameElementType.civilization_point:
					case GameElementType.item:
					case GameElementType.alliance_point:
					case GameElementType.shop_pack:
					case GameElementType.person_title:
						spriteRewards[i].atlas = LoadAtlasHelper.Get("Prefabs/Atlas/ui-ItemAtlas", CategoryEnum.Objective);
						break;
					case GameElementType.hero:
						spriteRewards[i].atlas = LoadThumbnailHelper.Get(reward.Graphic, CategoryEnum.Objective);
						break;
					case GameElementType.building: {
						// The index is copied so that the load callback, which may run later,
						// writes to this iteration's slot and not to the last value of i.
						int slot = i;
						string path = DMUtility.GetRewardBuildingBundlePath(reward.ElementMId);
						LoadAtlasHelper.Load(path, () => spriteRewards[slot].atlas = LoadAtlasHelper.Get(path, CategoryEnum.Objective));
						break;
					}
					case GameElementType.alliance_emblem: {
						int slot = i;
						LoadAtlasHelper.Load("Prefabs/Atlas/ui-EmblemAtlas", () => spriteRewards[slot].atlas = LoadAtlasHelper.Get("Prefabs/Atlas/ui-EmblemAtlas", CategoryEnum.Objective));
						break;
					}
					default:
						// An unlisted element type throws and leaves the rest of the cell unset.
						throw new UnityException("unhandled game element type in objective rewards");
				}

				// The sprite name is set now, even when the atlas arrives later through a load
				// callback.
				spriteRewards[i].spriteName = reward.Graphic;
				labelRewards[i].text = reward.Amount.ToString();

				goRewards[i].SetActive(true);
			} else {
				goRewards[i].SetActive(false);
			}
		}

		goNewBadge.SetActive(objective.IsNew);

		goTime.SetActive(objective.IsAchieved);
		if (objective.IsAchieved) {
			labelTime.text = new LocalDateTime(objective.ArchivedDate).ToString();
		}
	}

	public void OnDetailClick() {
		// Listeners get the objective id before the details screen is added and handed the same
		// objective.
		if (OnObjectiveSelected != null) OnObjectiveSelected.Invoke(objective.ObjectiveId);

		UISceneManager.Instance.AddScreen("Prefabs/Objective/ObjectiveDetails", new TransitionBottom(), CategoryEnum.Objective,
			go => {
				go.GetComponent<ObjectiveDetails>().SetUp(objective);
			});
	}
}
