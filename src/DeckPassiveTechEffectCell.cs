/*
 * Fills one technology row of the passive effect list from a single effect: the tech icon from its
 * ability type, two class icons from its soldier category, a localized class name and the effect
 * parameter.
 */
using UnityEngine;
using DataModel;
using Sisters;

public class DeckPassiveTechEffectCell : MonoBehaviour {
	[SerializeField]
	private UISprite techIcon;
	[SerializeField]
	private UISprite techClassIcon;
	[SerializeField]
	private UISprite classIcon;
	[SerializeField]
	private UILabel className;
	[SerializeField]
	private DeckUnitParameterCtrl paramCtrl;
	

	public void Setup(IDeckPassiveEffect effect) {
		techIcon.spriteName = effect.AbilityType.ToTechnologyBackName();
		techClassIcon.spriteName = effect.SoldierCategory.ToSpriteIconName(false);
		classIcon.spriteName = effect.SoldierCategory.ToSpriteIconName(false);
		
		// Only the four single categories have a name; all or any other value gives an empty
		// label, so a recycled cell keeps no old text.
		switch (effect.SoldierCategory) {
			case SoldierCategory.militia:
				className.text = Model.Instance.D.UIDicMapping.Get("DECK_ORGANIZE_ARMY_EFFECTS_LIST_SOLDIER_SWORDSMAN");
				break;
			case SoldierCategory.spear_man:
				className.text = Model.Instance.D.UIDicMapping.Get("DECK_ORGANIZE_ARMY_EFFECTS_LIST_SOLDIER_SPEARMAN");
				break;
			case SoldierCategory.cavalry:
				className.text = Model.Instance.D.UIDicMapping.Get("DECK_ORGANIZE_ARMY_EFFECTS_LIST_SOLDIER_CAVALRY");
				break;
			case SoldierCategory.archer:
				className.text = Model.Instance.D.UIDicMapping.Get("DECK_ORGANIZE_ARMY_EFFECTS_LIST_SOLDIER_ARCHER");
				break;
			default:
				className.text = string.Empty;
				break;
		}
		// Same parameter call as the civilization cell, so both row types show the rate the same
		// way.
		paramCtrl.Setup(effect.AbilityType, effect.TotalEffectRate, true);
		
	}

}
