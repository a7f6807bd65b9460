/*
 * Fills one civilization row of the passive effect list: the civilization icon, the soldier class
 * icons and localized class name for the effect's category, and the effect parameter. The grid is
 * repositioned last, so its layout follows the icons left active.
 */
using UnityEngine;
using DataModel;
using Sisters;

public class DeckPassiveCivEffectCell : MonoBehaviour {

	[SerializeField]
	UISprite civIcon;
	[SerializeField]
	UISmartGrid classGrid;
	[SerializeField]
	GameObject classMilitia;
	[SerializeField]
	GameObject classSpearman;
	[SerializeField]
	GameObject classArcher;
	[SerializeField]
	GameObject classCavalry;
	[SerializeField]
	UILabel className;
	[SerializeField]
	DeckUnitParameterCtrl paramCtrl;

	public void Setup(int civId, IDeckPassiveEffect effect) {
		civIcon.spriteName = DMUtility.CivilizationToIconName(civId, 1);

		// The all category shows every class icon with the all-soldiers label, and a single
		// category shows only its own icon. Any other value keeps the icons and label from the
		// previous Setup on this cell.
		switch (effect.SoldierCategory) {
			case SoldierCategory.all:
				classMilitia.SetActive(true);
				classSpearman.SetActive(true);
				classCavalry.SetActive(true);
				classArcher.SetActive(true);
				className.text = Model.Instance.D.UIDicMapping.Get("DECK_ORGANIZE_ARMY_EFFECTS_LIST_SOLDIER_ALL");
				break;
			case SoldierCategory.militia:
				classMilitia.SetActive(true);
				classSpearman.SetActive(false);
				classCavalry.SetActive(false);
				classArcher.SetActive(false);
				className.text = Model.Instance.D.UIDicMapping.Get("DECK_ORGANIZE_ARMY_EFFECTS_LIST_SOLDIER_SWORDSMAN");
				break;
			case SoldierCategory.spear_man:
				classMilitia.SetActive(false);
				classSpearman.SetActive(true);
				classCavalry.SetActive(false);
				classArcher.SetActive(false);
				className.text = Model.Instance.D.UIDicMapping.Get("DECK_ORGANIZE_ARMY_EFFECTS_LIST_SOLDIER_SPEARMAN");
				break;
			case SoldierCategory.cavalry:
				classMilitia.SetActive(false);
				classSpearman.SetActive(false);
				classCavalry.SetActive(true);
				classArcher.SetActive(false);
				className.text = Model.Instance.D.UIDicMapping.Get("DECK_ORGANIZE_ARMY_EFFECTS_LIST_SOLDIER_CAVALRY");
				break;
			case SoldierCategory.archer:
				classMilitia.SetActive(false);
				classSpearman.SetActive(false);
				classCavalry.SetActive(false);
				classArcher.SetActive(true);
				className.text = Model.Instance.D.UIDicMapping.Get("DECK_ORGANIZE_ARMY_EFFECTS_LIST_SOLDIER_ARCHER");
				break;
		}

		paramCtrl.Setup(effect.AbilityType, effect.TotalEffectRate, true);
		// Runs after the icons are toggled so the layout reflects the new active set.
		classGrid.Reposition();
	}
}
