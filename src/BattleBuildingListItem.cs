/*
 * Shows one deployable battle building as a list row: thumbnail, name, stats, build cost, level
 * icons, civilization icon and military icon. Setup has to run first; it stores the model that
 * OnThumbnailClick later passes to OnDetailCallback subscribers. Resource buildings show only hp,
 * defence and ranged defence, and their defence block is anchored under the hp block. Every other
 * building shows all six stats, and its defence block is anchored under the attack block instead.
 */
using System.Collections.Generic;
using DataModel;
using Sisters;
using UnityEngine;

public class BattleBuildingListItem : MonoBehaviour
{
	/// <summary>
	/// Receives the model stored by the last Setup call.
	/// </summary>
	public delegate void CallbackEventHandler(BattleBuildingDeployable model);
	
	#region Editor

	[SerializeField] private UISprite thumb;

	[SerializeField] private UILabel name;

	[SerializeField] private UILabel hp;

	[SerializeField] private UILabel atk;

	[SerializeField] private UILabel def;

	[SerializeField] private UILabel rngeDef;

	[SerializeField] private UILabel atkRnge;

	[SerializeField] private UILabel interval;

	[SerializeField] private GameObject hpObj;

	[SerializeField] private GameObject atkObj;

	[SerializeField] private GameObject defObj;

	[SerializeField] private GameObject rngeDefObj;

	[SerializeField] private GameObject atkRngeObj;

	[SerializeField] private GameObject intervalObj;

	[SerializeField] private UILabel requireResource;

	[SerializeField] private UISprite lvLight;

	[SerializeField] private List<GameObject> levelIcons;

	[SerializeField] private UISprite civIcon;

	[SerializeField] private UISprite militaryIcon;
	#endregion

	/// <summary>
	/// Assigned by Setup; until then it is null, and a thumbnail click would pass null to
	/// subscribers.
	/// </summary>
	private BattleBuildingDeployable model;

	public event CallbackEventHandler OnDetailCallback;

	public void Setup(BattleBuildingDeployable model, UIAtlas atlas)
	{
		this.model = model;

		thumb.atlas = atlas;
		thumb.spriteName = model.Graphic;

		name.text = model.Name;

		hp.text = DMUtility.UINumberFormatter(model.Hp);
		def.text = DMUtility.UINumberFormatter(model.DefencePower);
		rngeDef.text = DMUtility.UINumberFormatter(model.RangeDefencePower);

		// Resource buildings hide the attack, attack range and interval stats, and the layout
		// shifts to close that gap.
		if (model.BuildingType == BattleBuildingType.resource_building)
		{
			hpObj.SetActive(true);
			defObj.SetActive(true);
			rngeDefObj.SetActive(true);

			atkObj.SetActive(false);
			atkRngeObj.SetActive(false);
			intervalObj.SetActive(false);

			// Left and right edges of the defence widget follow hpObj's edges. Its top and bottom
			// both hang off hpObj's bottom edge, at offsets -8 and -32.
			List<NGUIToolsAOE.AnchorSetting> anchors = new List<NGUIToolsAOE.AnchorSetting>
			{
				new NGUIToolsAOE.AnchorSetting(hpObj.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
				new NGUIToolsAOE.AnchorSetting(hpObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
				new NGUIToolsAOE.AnchorSetting(hpObj.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, -32),
				new NGUIToolsAOE.AnchorSetting(hpObj.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, -8),
			};
			NGUIToolsAOE.SetAnchors(defObj.GetComponent<UIWidget>(), anchors);
		}
		else
		{
			// These three labels are written only in this branch. A reused row that later shows a
			// resource building keeps the old text, but the objects holding it are hidden.
			atk.text = DMUtility.UINumberFormatter(model.AttackPower);
			atkRnge.text = DMUtility.UINumberFormatter(model.MaxAttackRange);
			interval.text = DMUtility.UINumberFormatter(model.AttackSpeed, false, 2);

			hpObj.SetActive(true);
			atkObj.SetActive(true);
			defObj.SetActive(true);
			rngeDefObj.SetActive(true);
			atkRngeObj.SetActive(true);
			intervalObj.SetActive(true);

			List<NGUIToolsAOE.AnchorSetting> anchors = new List<NGUIToolsAOE.AnchorSetting>
			{
				new NGUIToolsAOE.AnchorSetting(atkObj.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
				new NGUIToolsAOE.AnchorSetting(atkObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
				new NGUIToolsAOE.AnchorSetting(atkObj.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, -32),
				new NGUIToolsAOE.AnchorSetting(atkObj.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, -8),
			};
			// Same offsets as the resource branch, measured from the attack block instead of hp.
			NGUIToolsAOE.SetAnchors(defObj.GetComponent<UIWidget>(), anchors);
		}

		// A factor equal to 1, within DMUtility's tolerance, means the cost is unmodified, so the
		// plain cost is shown in dark brown. Any other factor adds the difference in brackets and
		// uses the StatusUp colour, even when the factor is below 1. For example, a factor of 1.25
		// formats a difference of 0.25, and 0.8 formats -0.2.
		if (DMUtility.AboutEqualToZero(model.BattleBuildCostFactor - 1d))
		{
			requireResource.text = DMUtility.UINumberFormatter(model.BattleBuildCost);
			requireResource.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.DarkBrown;
		}
		else
		{
			//(倍率-1)は正数で渡して、normal表示にして、その後プラスマイナス記号をつける
			requireResource.text = string.Format("{0}({1})",
				DMUtility.UINumberFormatter(model.BattleBuildCost),
				DMUtility.UINumberFormatter(model.BattleBuildCostFactor - 1,true, 2, true, DMUtility.UINFSignPlusMinus.plusMinus, true));
			requireResource.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.StatusUp;
		}

		// Icons up to the level are switched on and the rest off, so a reused item shows only the
		// current level; the level must not exceed the icon count.
		for (int lv = 0; lv < levelIcons.Count; ++lv)
		{
			// Example: with level 2 and five icons, icons 0 and 1 turn on and icons 2 to 4 turn
			// off.
			levelIcons[lv].SetActive(lv < model.Level);
		}

		civIcon.spriteName = DMUtility.CivilizationToIconName(model.CivilizationID);

		// The sprite name comes from the level; for example, level 3 gives
		// "bg-tech-thumb-light-lv3".
		lvLight.spriteName = string.Format("bg-tech-thumb-light-lv{0}", model.Level);
		
		militaryIcon.spriteName = model.BuildingType.ToSpriteIconName();
	}

	/// <summary>
	/// Does nothing when no handler is subscribed.
	/// </summary>
	public void OnThumbnailClick()
	{
		if (OnDetailCallback != null)
		{
			OnDetailCallback(model);
		}
	}
}
