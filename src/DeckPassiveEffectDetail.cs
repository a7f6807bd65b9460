/*
 * A dialog screen that lists the player's deck passive effects in a just-in-time list. Show reads
 * the effect list and, when it is empty, shows a common dialog instead. Otherwise it preloads the
 * two cell prefabs behind a loading indicator, then adds this screen, whose Setup installs the
 * list protocol. When the screen is showing, Populate asks the protocol for cells, which it spawns
 * by effect source and unspawns on Retire; OnUnspawn empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DataModel;
using Daughters;

[RequireComponent(typeof(UIDepth))]
public class DeckPassiveEffectDetail : UISceneNode {
	[SerializeField] UIJITContent jitContent;
	/// <summary>
	/// Adapter that the list queries for its count and cells; it holds the effect list it was
	/// given.
	/// </summary>
	public class DeckPassiveListProtocol : JITContentProtocol {
		IList<IDeckPassiveEffect> effectList;
		UIJITContent jitContent;

		public DeckPassiveListProtocol(IList<IDeckPassiveEffect> effects, UIJITContent jitContent) {
			this.effectList = effects;
			this.jitContent = jitContent;
		}

		public override int Len {
			get {
				return effectList.Count;
			}
		}

		public override UIWidget CellAt (int index)
		{
			// An out-of-range index gives null instead of throwing.
			if ((index > effectList.Count-1) || (index < 0)) {
				return null;
			}

			// Civilization rows use the player's current civilization id and Technology rows use
			// the tech cell; any other source throws.
			if (effectList[index].Source == DeckPassiveSource.Civ) {
				var civInfo = ResourceManager.Spawn("Prefabs/Deck/DeckPassiveCivEffectCell", jitContent.transform, CategoryEnum.Deck, true);
				civInfo.GetComponent<DeckPassiveCivEffectCell>().Setup(Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID, effectList[index]);
				return civInfo.GetComponent<UIWidget>();
			}

			if (effectList[index].Source == DeckPassiveSource.Technology) {
				var techInfo = ResourceManager.Spawn("Prefabs/Deck/DeckPassiveTechEffectCell", jitContent.transform, CategoryEnum.Deck, true);
				techInfo.GetComponent<DeckPassiveTechEffectCell>().Setup(effectList[index]);
				return techInfo.GetComponent<UIWidget>();
			}

			throw new System.NotImplementedException("not supported type");
		}

		public override void Retire (UIWidget cell)
		{
			ResourceManager.Unspawn(cell.gameObject);
		}

	}

	public override UISceneAttributes Attributes {
		get {
			return UISceneAttributes.StrongDialog;
		}
	}

	public override string Name {
		get {
			return "Deck Passive Effect";
		}
	}

	public override void OnBackKey ()
	{
		base.OnBackKey ();
		// The back key closes the screen the same way as the close button.
		OnCloseClick(); // back key
	}

	public void OnCloseClick() {
		UISceneManager.Instance.RemoveScreen ();
	}

	public static void Show() {
		var effectList = Model.Instance.D.DeckService.GetDeckPassiveEffectList();

		if (effectList.Count == 0) {
			UICommonDialog.Show(
				Model.Instance.D.UIDicMapping.Get("DECK_ERROR_EFFECT_EMPTY_DES"),
				UICommonDialog.ButtonStyle.Positive,
				Model.Instance.D.UIDicMapping.Get("DECK_ERROR_EFFECT_EMPTY_OK")
				);
			return;
		}

		// Counts pending prefab loads so the indicator waits for both before the screen is added.
		var pre = new PreloadCommand();

		UISceneManager.Instance.ProcessLoadingIndicatorCommand(pre, () => {
			UISceneManager.Instance.AddScreen(
			"Prefabs/Deck/DeckPassiveEffectDetail",
			new TransitionDialog(),
			Daughters.CategoryEnum.Deck,
			(go) => {
				go.GetComponent<DeckPassiveEffectDetail>().Setup(effectList);
			});
		});

	}

	class PreloadCommand : ILoadingIndicatorCommand {
		/// <summary>
		/// required counts queued loads and done counts their callbacks. isDone is true when they
		/// match, so it is true at once if both prefabs were already present.
		/// </summary>
		int required = 0;
		int done = 0;
		public bool isDone {
			get {
				return required == done;
			}
		}

		public void Process () {
			if (!ResourceManager.ReserveIfContains("Prefabs/Deck/DeckPassiveCivEffectCell")) {
				required++;
				ResourceManager.AddLoadRequest("Prefabs/Deck/DeckPassiveCivEffectCell", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange,
					(t, s) => {
						done++;
					});
			}
			if (!ResourceManager.ReserveIfContains("Prefabs/Deck/DeckPassiveTechEffectCell")) {
				required++;
				ResourceManager.AddLoadRequest("Prefabs/Deck/DeckPassiveTechEffectCell", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange,
					(t, s) => {
						done++;
					});
			}
		}
	}

	public void Setup(IList<IDeckPassiveEffect> effectList){
		// Populate in OnShowing reads this protocol.
		jitContent.proto = new DeckPassiveListProtocol(effectList, jitContent);
	}

	override protected void OnShowing () {
		base.OnShowing ();
		jitContent.Populate(0, 0.0f, 0.0f);
	}

	public override void OnUnspawn ()
	{
		// Clears the list's cells before the node itself is unspawned.
		jitContent.Empty();
		base.OnUnspawn ();
	}
}
