/*
 * Fills the detail panel of a soldier training building in each of the base class's modes.
 * InitializeCommon hides both info areas. The list, building, normal and raising-level hooks then
 * fill the description, training limit and cost factor, and show the normal area. The level-up
 * check instead fills the current-against-next comparisons and shows the level-up area. Each hook
 * fills its labels before handing on to the base.
 */
using DataModel;
using System;
using UnityEngine;

/// <summary>
/// Detail panel for soldier training buildings, adding how many soldiers one training takes and
/// the training cost factor, and the next level's on the level-up check, to the shared panel.
/// </summary>
public class HomeSoldierTrainDetailParts : HomeBuildingDetailPartsBase
{
	[SerializeField]
	private UISprite civIconSprite;

	[SerializeField]
	private GameObject normalInfoArea;

	[SerializeField]
	private UILabel levelLabel;

	[SerializeField]
	private UILabel maxLevelLabel;

	[SerializeField]
	private UILabel descriptionLabel;

	[SerializeField]
	private UILabel limitTrainingLabel;

	[SerializeField]
	private UILabel costFactorLabel;

	[SerializeField]
	private GameObject levelUpInfoArea;

	[SerializeField]
	private StatusChangeCtrl levelUpLimitTrainingInfo;

	[SerializeField]
	private StatusChangeCtrl levelUpCostFactorInfo;

	[SerializeField]
	private HomeBuildingDetailPartsBase.LevelUpInfo levelUpInfo;

	protected override void InitializeCommon()
	{
		base.InitializeCommon();
		normalInfoArea.SetActive(false);
		levelUpInfoArea.SetActive(false);
		SetCivlizationIcon(civIconSprite, false);
	}

	protected override void InitializeBuildingList()
	{
		this.SetInfomation();
		base.InitializeBuildingList();
	}

	protected override void InitializeBuilding()
	{
		this.SetInfomation();
		base.InitializeBuilding();
	}

	protected override void InitializeNormal()
	{
		this.SetInfomation();
		base.InitializeNormal();
	}

	protected override void InitializeLevelUpCheck()
	{
		IBuilding data = base.TargetObject.BuildData;
		// The training limit is read from the city's produce-soldier record, found by building id,
		// not from the building data itself.
		IProduceSoldierBuilding building = Model.Instance.D.City.GetProduceSoldierBuilding(data.BuildingId);
		// At the max level there is no next limit, so the current one is shown on both sides.
		int limit = building.LimitTraining;
		int nextLimit = building.NextLevelLimitTraining.HasValue ? building.NextLevelLimitTraining.Value : limit;
		// CompareTo gives -1 when the next limit is higher, for example 10 against 12, and 0 at
		// the max level, where both sides are equal.
		this.levelUpLimitTrainingInfo.Setup(limit.ToString(), nextLimit.ToString(), limit.CompareTo(nextLimit), true, false);
		// A lower cost factor is a gain, so its arrow is reversed.
		double factor = data.SoldierCostFactor;
		double nextFactor = data.NextLevelSoldierCostFactor;
		// With factor 1.0 and next 0.9, CompareTo gives 1; the two Setup calls differ only in
		// their last argument, which is true here.
		this.levelUpCostFactorInfo.Setup(FormatFactor(factor), FormatFactor(nextFactor), factor.CompareTo(nextFactor), true, true);
		this.SetCommonLevelUpInfo(this.levelUpInfo);
		this.SetBuildingLevelLabel(this.levelLabel, this.maxLevelLabel);
		this.SetBuildingThumbLight();
		this.levelUpInfoArea.SetActive(true);
		base.InitializeLevelUpCheck();
	}

	protected override void InitializeRaisingLevel()
	{
		this.SetInfomation();
		base.InitializeRaisingLevel();
	}

	private static string FormatFactor(double factor)
	{
		// Shows at most two decimals and drops trailing zeros: 0.8 shows "0.8" and 1.0 shows "1".
		return factor.ToString("0.##");
	}

	private void SetInfomation()
	{
		this.SetBuildingThumbLight();
		// Without a TargetObject the panel describes a building not yet placed, so every value
		// comes from BuildTargetObject instead.
		if (base.TargetObject != null)
		{
			IBuilding data = base.TargetObject.BuildData;
			this.descriptionLabel.text = data.Description;
			this.limitTrainingLabel.text = Model.Instance.D.City.GetProduceSoldierBuilding(data.BuildingId).LimitTraining.ToString();
			this.costFactorLabel.text = FormatFactor(data.SoldierCostFactor);
		}
		else
		{
			this.descriptionLabel.text = base.BuildTargetObject.Description;
			this.limitTrainingLabel.text = base.BuildTargetObject.LimitTraining.ToString();
			this.costFactorLabel.text = FormatFactor(base.BuildTargetObject.SoldierCostFactor);
		}
		this.SetBuildingLevelLabel(this.levelLabel, this.maxLevelLabel);
		this.normalInfoArea.SetActive(true);
	}
}
