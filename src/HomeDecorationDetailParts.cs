using UnityEngine;

/// <summary>
/// Detail panel for decorations: a description on the shared panel, whose exterior change button
/// is hidden for a decoration that cannot change its exterior. Decorations are not levelled up.
/// </summary>
public class HomeDecorationDetailParts : HomeBuildingDetailPartsBase
{
	[SerializeField]
	private UISprite civIconSprite;

	[SerializeField]
	private UILabel descriptionLabel;

	protected override void InitializeCommon()
	{
		base.InitializeCommon();
		SetCivlizationIcon(civIconSprite, false);
		this.SetBuildingThumbLight();
		this.descriptionLabel.text = (base.TargetObject != null) ? base.TargetObject.BuildData.Description : base.BuildTargetObject.Description;
	}

	protected override void InitializeNormal()
	{
		base.InitializeNormal();
		this.InitializeExteriorButton();
	}
}
