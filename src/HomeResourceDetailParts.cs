/*
 * Detail panel of a resource building, built on HomeBuildingDetailPartsBase. InitializeCommon
 * hides both info areas, then the mode initializer shows one of them. The building list,
 * construction, normal and raising-level modes fill the normal area with the description, hourly
 * production and storage capacity. The level-up check instead fills the other area with current
 * and next values. Values come from the building's BuildData, or from BuildTargetObject when
 * TargetObject is null.
 */
using DataModel;
using System;
using UnityEngine;

/// <summary>
/// Detail panel for resource producing buildings, adding the hourly production and the storage
/// capacity, and their next-level values on the level-up check, to the shared panel.
/// </summary>
public class HomeResourceDetailParts : HomeBuildingDetailPartsBase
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
	private UILabel producePerHourLabel;

	[SerializeField]
	private UILabel storageCapacityLabel;

	[SerializeField]
	private GameObject levelUpInfoArea;

	[SerializeField]
	private StatusChangeCtrl levelUpProducePerHourInfo;

	[SerializeField]
	private StatusChangeCtrl levelUpStorageCapacityInfo;

	[SerializeField]
	private HomeBuildingDetailPartsBase.LevelUpInfo levelUpInfo;

	protected override void InitializeCommon()
	{
		base.InitializeCommon();
		// Both areas start hidden, so only the one the mode initializer turns on is visible.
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
		int produce = data.ProducePerHour;
		int nextProduce = data.NextLevelProducePerHour;
		// The current value is compared with the next one: for example, 120 against 150 gives -1,
		// and equal values give 0.
		this.levelUpProducePerHourInfo.Setup(produce.ToString(), nextProduce.ToString(), produce.CompareTo(nextProduce), true, false);
		// At the max level there is no next capacity, so the current one is shown on both sides.
		int capacity = data.StorageCapacity;
		// For example, a capacity of 5000 with no next value shows 5000 on both sides and compares
		// as 0.
		int nextCapacity = data.NextLevelStorageCapacity.HasValue ? data.NextLevelStorageCapacity.Value : capacity;
		this.levelUpStorageCapacityInfo.Setup(capacity.ToString(), nextCapacity.ToString(), capacity.CompareTo(nextCapacity), true, false);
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
		// When TargetObject is null, every value in this method comes from BuildTargetObject
		// instead.
		bool isPlaced = base.TargetObject != null;
		this.descriptionLabel.text = isPlaced ? base.TargetObject.BuildData.Description : base.BuildTargetObject.Description;
		this.producePerHourLabel.text = (isPlaced ? base.TargetObject.BuildData.ProducePerHour : base.BuildTargetObject.ProducePerHour).ToString();
		this.storageCapacityLabel.text = (isPlaced ? base.TargetObject.BuildData.StorageCapacity : base.BuildTargetObject.StorageCapacity).ToString();
		this.SetBuildingLevelLabel(this.levelLabel, this.maxLevelLabel);
		this.normalInfoArea.SetActive(true);
	}
}
