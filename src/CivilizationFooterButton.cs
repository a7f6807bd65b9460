/*
 * Configures a footer button on the civilization screens from a type and a state. The type picks
 * the icon atlas, sprite and localized label; the state picks the base sprite and whether the
 * button is enabled. SetButton applies type, then state, then the isEnable flag. Both atlases are
 * loaded from Resources in Awake, so SetButton needs Awake to have run.
 */
using System;
using UnityEngine;

public class CivilizationFooterButton : UIFooterButton
{
	/// <summary>
	/// Default and Enable are both active, using the default or the positive sprite; Disable and
	/// DefaultDisable are their disabled counterparts.
	/// </summary>
	public enum ButtonState
	{
		Default,
		Enable,
		Disable,
		DefaultDisable
	}

	public enum ButtonType
	{
		History,
		BasicInfo,
		Evolve,
		EvolveAvailable,
		Change,
		Select,
		Boost
	}

	private const string HistoryIconSprite = "icon-footer-civ-explain";

	private const string BasicInfoIconSprite = "icon-footer-civ-info";

	private const string EvolveIconSprite = "icon-footer-evolve-age";

	private const string EvolveAvailableIconSprite = "icon-footer-evolve-age-available";

	private const string ChangeIconSprite = "icon-footer-change-civ";

	private const string SelectIconSprite = "icon-footer-decision";

	private const string BoostIconSprite = "icon-footer-expedite";

	private const string HistoryLocalizeKey = "CIVILIZATION_DETAIL_HISTORY";

	private const string BasicInfoLocalizeKey = "CIVILIZATION_DETAIL_STATUS";

	private const string EvolveLocalizeKey = "CIVILIZATION_DETAIL_AGE_EVO";

	private const string ChangeLocalizeKey = "CIVILIZATION_DETAIL_CHANGE_CIVILIZATION";

	private const string SelectLocalizeKey = "CIVILIZATION_SELECT_OK";

	private const string BoostLocalizeKey = "CIVILIZATION_DETAIL_AGE_EVO_BOOST";

	/// <summary>
	/// Loaded in Awake; Select draws its icon from commonAtlas, and every other type from
	/// civiAtlas.
	/// </summary>
	private UIAtlas commonAtlas;

	private UIAtlas civiAtlas;

	public CivilizationFooterButton.ButtonState Status
	{
		get;
		private set;
	}

	public CivilizationFooterButton.ButtonType Type
	{
		get;
		private set;
	}

	public void SetButton(CivilizationFooterButton.ButtonType type, CivilizationFooterButton.ButtonState state, bool isEnable = true)
	{
		this.SetButtonType(type);
		this.SetButtonState(state);
		// Applied after the state, so this flag sets Button.isEnabled last.
		this.Button.isEnabled = isEnable;
	}

	private void Awake()
	{
		this.commonAtlas = Resources.Load<UIAtlas>("Prefabs/Atlas/ui-CommonAtlas");
		this.civiAtlas = Resources.Load<UIAtlas>("Prefabs/Atlas/ui-CivilizationAtlas");
	}

	private void SetButtonType(CivilizationFooterButton.ButtonType type)
	{
		this.Type = type;
		switch (type)
		{
		// Evolve and EvolveAvailable share a label and differ only in their icon.
		case CivilizationFooterButton.ButtonType.History:
			this.SetIconAtlas(this.civiAtlas);
			this.SetIconSprite("icon-footer-civ-explain");
			this.SetLocalizeKey("CIVILIZATION_DETAIL_HISTORY");
			break;
		case CivilizationFooterButton.ButtonType.BasicInfo:
			this.SetIconAtlas(this.civiAtlas);
			this.SetIconSprite("icon-footer-civ-info");
			this.SetLocalizeKey("CIVILIZATION_DETAIL_STATUS");
			break;
		case CivilizationFooterButton.ButtonType.Evolve:
			this.SetIconAtlas(this.civiAtlas);
			this.SetIconSprite("icon-footer-evolve-age");
			this.SetLocalizeKey("CIVILIZATION_DETAIL_AGE_EVO");
			break;
		case CivilizationFooterButton.ButtonType.EvolveAvailable:
			this.SetIconAtlas(this.civiAtlas);
			this.SetIconSprite("icon-footer-evolve-age-available");
			this.SetLocalizeKey("CIVILIZATION_DETAIL_AGE_EVO");
			break;
		case CivilizationFooterButton.ButtonType.Change:
			this.SetIconAtlas(this.civiAtlas);
			this.SetIconSprite("icon-footer-change-civ");
			this.SetLocalizeKey("CIVILIZATION_DETAIL_CHANGE_CIVILIZATION");
			break;
		case CivilizationFooterButton.ButtonType.Select:
			this.SetIconAtlas(this.commonAtlas);
			this.SetIconSprite("icon-footer-decision");
			this.SetLocalizeKey("CIVILIZATION_SELECT_OK");
			break;
		case CivilizationFooterButton.ButtonType.Boost:
			this.SetIconAtlas(this.civiAtlas);
			this.SetIconSprite("icon-footer-expedite");
			this.SetLocalizeKey("CIVILIZATION_DETAIL_AGE_EVO_BOOST");
			break;
		}
	}

	private void SetButtonState(CivilizationFooterButton.ButtonState state)
	{
		this.Status = state;
		// Any state change makes the button visible again.
		base.gameObject.SetActive(true);
		switch (this.Status)
		{
		case CivilizationFooterButton.ButtonState.Default:
			this.ChangeButtonSprite(UIFooterButton.SpriteType.Default);
			this.EnableButton();
			break;
		case CivilizationFooterButton.ButtonState.Enable:
			this.ChangeButtonSprite(UIFooterButton.SpriteType.Positive);
			this.EnableButton();
			break;
		case CivilizationFooterButton.ButtonState.Disable:
			this.ChangeButtonSprite(UIFooterButton.SpriteType.Positive);
			this.DisableButton();
			break;
		case CivilizationFooterButton.ButtonState.DefaultDisable:
			this.ChangeButtonSprite(UIFooterButton.SpriteType.Default);
			this.DisableButton();
			break;
		}
	}
}
