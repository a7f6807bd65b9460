/*
 * Fills the detail panel of a storehouse in each of the base class's modes, showing how much food,
 * wood, stone and gold it pools. InitializeCommon hides both info areas. The other hooks fill the
 * description and capacity labels and show the normal area, while the level-up check sets one
 * before-and-after control per resource and shows the level-up area. SetCapacityLabels is public
 * and static, so the town centre's panel writes its own labels the same way.
 */
using DataModel;
using System;
using UnityEngine;
using ResourceSet = DataModel.ResourceSet;

/// <summary>
/// Detail panel for storehouses, adding the resources they pool, and the next level's on the
/// level-up check, to the shared panel.
/// </summary>
public class HomeStoreHouseDetailParts : HomeBuildingDetailPartsBase
{
	/// <summary>
	/// Labels set in the inspector, one per resource, which SetCapacityLabels writes.
	/// </summary>
	[Serializable]
	public struct CapacityLabels
	{
		public UILabel Food;

		public UILabel Wood;

		public UILabel Stone;

		public UILabel Gold;
	}

	[Serializable]
	public struct CapacityChangeInfo
	{
		public StatusChangeCtrl Food;

		public StatusChangeCtrl Wood;

		public StatusChangeCtrl Stone;

		public StatusChangeCtrl Gold;
	}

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
	private CapacityLabels capacityLabels;

	[SerializeField]
	private GameObject levelUpInfoArea;

	[SerializeField]
	private CapacityChangeInfo levelUpCapacityInfo;

	[SerializeField]
	private HomeBuildingDetailPartsBase.LevelUpInfo levelUpInfo;

	/// <summary>
	/// A building that pools nothing shows zeros.
	/// </summary>
	public static void SetCapacityLabels(CapacityLabels labels, ResourceSet? capacity)
	{
		ResourceSet value = capacity.HasValue ? capacity.Value : default(ResourceSet);
		labels.Food.text = value.Food.ToString();
		labels.Wood.text = value.Wood.ToString();
		labels.Stone.text = value.Stone.ToString();
		labels.Gold.text = value.Gold.ToString();
	}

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
		// At the max level there is no next capacity, so the current one is shown on both sides.
		ResourceSet? current = base.TargetObject.BuildData.StockerCapacity;
		ResourceSet? next = base.TargetObject.BuildData.NextLevelStockerCapacity;
		// With no current capacity the before side is all zeros, and after then falls back to
		// before, so with neither value every control shows 0 against 0.
		ResourceSet before = current.HasValue ? current.Value : default(ResourceSet);
		ResourceSet after = next.HasValue ? next.Value : before;
		// Each resource has its own control, so one resource can rise while another stays equal.
		SetChange(this.levelUpCapacityInfo.Food, before.Food, after.Food);
		SetChange(this.levelUpCapacityInfo.Wood, before.Wood, after.Wood);
		SetChange(this.levelUpCapacityInfo.Stone, before.Stone, after.Stone);
		SetChange(this.levelUpCapacityInfo.Gold, before.Gold, after.Gold);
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

	private static void SetChange(StatusChangeCtrl ctrl, int before, int after)
	{
		// CompareTo gives -1 for a rise, for example 1000 against 1500, 0 when the values are
		// equal and 1 for a fall.
		ctrl.Setup(before.ToString(), after.ToString(), before.CompareTo(after), true, false);
	}

	private void SetInfomation()
	{
		this.SetBuildingThumbLight();
		// Without a TargetObject the building is not yet placed, and the description and capacity
		// come from BuildTargetObject.
		bool isPlaced = base.TargetObject != null;
		this.descriptionLabel.text = isPlaced ? base.TargetObject.BuildData.Description : base.BuildTargetObject.Description;
		SetCapacityLabels(this.capacityLabels, isPlaced ? base.TargetObject.BuildData.StockerCapacity : base.BuildTargetObject.StockerCapacity);
		this.SetBuildingLevelLabel(this.levelLabel, this.maxLevelLabel);
		this.normalInfoArea.SetActive(true);
	}
}
