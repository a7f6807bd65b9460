/*
 * Fills the detail panel of a housing building with its soldier capacity, description and level,
 * and in level-up check mode compares the current capacity with the next level's. The base class
 * picks one Initialize override from the building's status. Each override here fills its labels
 * and then calls the base, which turns on that state's buttons. InitializeCommon first hides both
 * info areas, so only the area that the chosen override activates is seen.
 */
using DataModel;
using System;
using UnityEngine;

public class HomeArmyHouseDetailParts : HomeBuildingDetailPartsBase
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
	private UILabel unitCapacityLabel;

	[SerializeField]
	private GameObject levelUpInfoArea;

	[SerializeField]
	private StatusChangeCtrl levelUpUnitCapatityInfo;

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
		// With no next-level value, the next capacity equals the current one and CompareTo gives
		// 0; for example 20 now and 25 next gives -1.
		int capacity = base.TargetObject.BuildData.SoldierCapacity;
		int nextCapacity = (!base.TargetObject.BuildData.NextLevelSoldierCapacity.HasValue) ? capacity : base.TargetObject.BuildData.NextLevelSoldierCapacity.Value;
		this.levelUpUnitCapatityInfo.Setup(capacity.ToString(), nextCapacity.ToString(), capacity.CompareTo(nextCapacity), true, false);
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

	private void SetInfomation()
	{
		this.SetBuildingThumbLight();
		// A placed building reads from its BuildData; a build-list entry has no TargetObject and
		// reads from BuildTargetObject.
		this.descriptionLabel.text = ((!(base.TargetObject != null)) ? base.BuildTargetObject.Description : base.TargetObject.BuildData.Description);
		this.unitCapacityLabel.text = ((!(base.TargetObject != null)) ? base.BuildTargetObject.SoldierCapacity : base.TargetObject.BuildData.SoldierCapacity).ToString();
		this.SetBuildingLevelLabel(this.levelLabel, this.maxLevelLabel);
		this.normalInfoArea.SetActive(true);
	}
}
