using DataModel;
using System;
using UnityEngine;

/// <summary>
/// Detail panel for the town centre, adding the resources it pools to the shared panel. Its level
/// rises with the age, so it has no level-up check of its own.
/// </summary>
public class HomeTownCenterDetailParts : HomeBuildingDetailPartsBase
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
	private HomeStoreHouseDetailParts.CapacityLabels capacityLabels;

	protected override void InitializeCommon()
	{
		base.InitializeCommon();
		SetCivlizationIcon(civIconSprite, false);
		this.SetBuildingThumbLight();
		bool isPlaced = base.TargetObject != null;
		this.descriptionLabel.text = isPlaced ? base.TargetObject.BuildData.Description : base.BuildTargetObject.Description;
		HomeStoreHouseDetailParts.SetCapacityLabels(this.capacityLabels, isPlaced ? base.TargetObject.BuildData.StockerCapacity : base.BuildTargetObject.StockerCapacity);
		this.SetBuildingLevelLabel(this.levelLabel, this.maxLevelLabel);
		this.normalInfoArea.SetActive(true);
	}
}
