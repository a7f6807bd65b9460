/*
 * Drives a row of DeckMemberCtrl slots from one deck and manages the panel's add-deck controls.
 * Setup gives slot i the deck's i-th hero-soldier pair, or null when there is no deck. It also
 * wires the click callbacks, sets the button state and restarts the blink effects. OnDispose
 * destroys those tweens, and GetTarget finds the first empty slot's button.
 */
using UnityEngine;

public class DeckPanelCtrl : MonoBehaviour {
	[System.Serializable]
	private class AddDeckComponent {
		public GameObject addDeck;
		public UILabel additionalCostLabel;
		public UILabel additionalCurrentLabel;
		public System.Action<DeckPanelCtrl, int> onAddButton;
	}

	[SerializeField]
	private DeckMemberCtrl[] deckMembers;
	[SerializeField]
	private AddDeckComponent addDeckComponents;

	public void Setup(DataModel.IDeck deck, int deckIndex,
		System.Action<int, int> onHeroClick,
		System.Action<int, int> onSoldierClick,
		bool buttonsEnabled = true
	) {
		// A null deck leaves every slot empty, but each still gets its indices and callbacks.
		var heroSoldierList = (deck != null) ? deck.GetHeroSoldiers() : null;

		for (int i = 0,
			length = deckMembers.Length;
			i < length;
			i++)
		{
			var heroSoldier = (heroSoldierList != null) ? heroSoldierList[i] : null;
			var slot = deckMembers[i];

			slot.Setup(heroSoldier, deckIndex, i);
			slot.OnHeroClickAction = onHeroClick;
			slot.OnSoldierClickAction = onSoldierClick;
			slot.SetButtonsEnabled(buttonsEnabled);
			slot.PlayClassIconEffect();
		}
	}

	public void AddDeckComponentsSetup(bool isEnabled,
									int cost = 0,
									int current = 0,
									System.Action<DeckPanelCtrl, int> onAddButton = null) {
		addDeckComponents.addDeck.SetActive(isEnabled);
		addDeckComponents.additionalCostLabel.text = cost.ToString();
		addDeckComponents.additionalCurrentLabel.text = current.ToString();
		addDeckComponents.onAddButton = onAddButton;
	}

	public void SwitchDisplay(DeckScreen.DeckDisplayType displayType) {
		foreach (DeckMemberCtrl item in deckMembers) {
			item.SwitchDisplay(displayType);
			// Restarts each slot's blinks after the panels are switched.
			item.PlayClassIconEffect();
		}
	}

	public void OnAddButtonClick() {
		if (addDeckComponents.onAddButton != null) {
			// The cost is parsed back from the label text set by AddDeckComponentsSetup; a cost of
			// 500 shown as 500 comes back as 500.
			addDeckComponents.onAddButton(this, System.Convert.ToInt32(addDeckComponents.additionalCostLabel.text));
		}
	}

	/// <summary>
	/// 現在のコストのみ更新
	/// </summary>
	/// <param name="current"></param>
	public void UpdateCurrentLabel(int current) {
		addDeckComponents.additionalCurrentLabel.text = current.ToString();
	}

	public void OnDispose() {
		foreach(var item in deckMembers) {
			item.DisposeAllTweenEffects();
		}
	}

	public object GetGuideTarget () {
		return deckMembers;
	}

	public UIButtonAOE GetTarget()
	{
		// Returns the first empty member's button, or null when every slot is filled.
		for (int i = 0, l = deckMembers.Length; i < l; i++) {
			if (deckMembers[i].IsEmptyMember) {
				return deckMembers[i].GetTarget();
			}
		}
		return null;
	}
}
