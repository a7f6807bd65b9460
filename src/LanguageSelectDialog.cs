/*
 * Presents a modal list of every value of the LanguageCode enum and lets the player pick a new
 * game language. Show queues the cell prefab if it isn't already reserved, opens the dialog screen
 * and calls Setup on it. Setup records the device's current language, builds the list and hands it
 * to a nested protocol that spawns, highlights and recycles cells for the just-in-time list. Cell
 * taps flow from the protocol back through a callback into selectedLanguage and selectedIndex.
 * Confirming a different language writes it to the device, sends it to the player service, then
 * offers a reload.
 */
using System;
using System.Collections.Generic;
using Jackpot;
using Sisters;
using UnityEngine;

public class LanguageSelectDialog : UISceneNode
{
	[SerializeField]
	private UIJITContent jitContent;

	/// <summary>
	/// Filled in enum declaration order by Setup and passed by reference to the protocol, so list
	/// indices and cell indices match.
	/// </summary>
	private List<LanguageCode> languageList = new List<LanguageCode>();

	private LanguageCode currentLanguage;
	private LanguageCode selectedLanguage;

	/// <summary>
	/// Row to highlight, starting at the device's language and moved by cell taps; OnShowing passes
	/// it to Populate.
	/// </summary>
	private int selectedIndex;

	public override UISceneAttributes Attributes
	{
		get { return UISceneAttributes.StrongDialog; }
	}

	public override string Name
	{
		get { return "Language Select Dialog"; }
	}

	public static void Show()
	{
		// The cell prefab load is only queued when no reservation exists, so that CellAt can spawn
		// it later.
		if (!ResourceManager.ReserveIfContains("Prefabs/Option/LanguageCell", null))
		{
			ResourceManager.AddLoadRequest("Prefabs/Option/LanguageCell", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
		}
		// Show is static, so the spawned instance is configured through the completion callback.
		UISceneManager.Instance.AddScreen("Prefabs/Option/LanguageSelectDialog", new TransitionDialog(), Daughters.CategoryEnum.Option, go =>
		{
			var dialog = go.GetComponent<LanguageSelectDialog>();
			dialog.Setup();
		});
	}

	public override void OnBackKey()
	{
		UISceneManager.Instance.RemoveScreen();
	}

	public void OnOKButtonClick()
	{
		// An unchanged choice just closes the dialog; otherwise the player must confirm in a
		// two-button dialog whose message embeds the chosen language's display name.
		if (currentLanguage != selectedLanguage)
		{
			UICommonDialog.Show(
				string.Format(Model.Instance.D.UIDicMapping.Get("OPTION_LANGUAGE_SELECT_CONFIRM"),
				GetLanguageName(selectedLanguage)), UICommonDialog.ButtonStyle.Negative,
				Model.Instance.D.UIDicMapping.Get("OPTION_LANGUAGE_SELECT_NO"), UICommonDialog.ButtonStyle.Positive,
				Model.Instance.D.UIDicMapping.Get("OPTION_LANGUAGE_SELECT_OK"), (int clicked) =>
					{
						// Button 0 is the negative "No" button; any other value goes ahead with
						// the change.
						if (clicked == 0)
						{
							// Negative
							return;
						}
						// Positive
						DeviceInfo.Instance.LanguageCode = selectedLanguage;
						// The indicator stays up until the player service's completion callback
						// stops it and offers a reload through RebootController.
						UISceneManager.StartIndicator(true);
						Model.Instance.D.PlayerService.UpdateLanguage(selectedLanguage, () =>
							{
								UISceneManager.StopIndicator();
								UICommonDialog.Show(Model.Instance.D.UIDicMapping.Get("START_UP_GAME_RELOAD_CONFIRM"),
									UICommonDialog.ButtonStyle.Positive, Model.Instance.D.UIDicMapping.Get("START_UP_GAME_RELOAD_OK"),
									okClicked => RebootController.Execute(), autoDestroy: true);
							});
					});
		}
		else
		{
			UISceneManager.Instance.RemoveScreen();
		}		
	}

	/// <summary>
	/// Only en, ja, ko and zht have labels; any other enum value throws, so a new LanguageCode
	/// member would still be listed but confirming it would fail until a case is added.
	/// </summary>
	public static string GetLanguageName(LanguageCode language)
	{
		switch (language)
		{
		case LanguageCode.en:
			return Model.Instance.D.UIDicMapping.Get("OPTION_LANGUAGE_SELECT_EN");
		case LanguageCode.ja:
			return Model.Instance.D.UIDicMapping.Get("OPTION_LANGUAGE_SELECT_JP");
		case LanguageCode.ko:
			return Model.Instance.D.UIDicMapping.Get("OPTION_LANGUAGE_SELECT_KO");
		case LanguageCode.zht:
			return Model.Instance.D.UIDicMapping.Get("OPTION_LANGUAGE_SELECT_ZHT");
		default:
			throw new UnityException("Unsupported language");
		}
	}

	public override void OnUnspawn()
	{
		// Emptying the list before the base unspawn lets the spawned cells be released along with
		// the dialog.
		jitContent.Empty();
		base.OnUnspawn();
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		jitContent.Populate(selectedIndex);
	}

	private void Setup()
	{
		// Clearing first keeps a reused dialog from listing languages twice.
		languageList.Clear();
		currentLanguage = DeviceInfo.Instance.LanguageCode;
		selectedLanguage = currentLanguage;
		selectedIndex = 0;
		// Every enum value is listed with no filter. If the order were en, ja, ko, zht and the
		// device used ja, ja is added second and selectedIndex becomes 2 - 1 = 1.
		foreach (LanguageCode language in Enum.GetValues(typeof(LanguageCode)))
		{
			languageList.Add(language);
			if (language == currentLanguage)
			{
				selectedIndex = languageList.Count - 1;
			}
		}
		// A fresh protocol is built on each Setup, taking the index as it is at that moment.
		jitContent.proto = new LanguageListProtocol(languageList, selectedIndex, OnLauguageCellSelected, jitContent);
	}

	private void OnLauguageCellSelected(LanguageCode language, int index)
	{
		selectedLanguage = language;
		selectedIndex = index;
	}

	private class LanguageListProtocol : JITContentProtocol
	{
		IList<LanguageCode> languageList;

		/// <summary>
		/// The protocol's own copy of the highlighted index, changed by taps and read by CellAt so
		/// that cells spawned later show the right highlight.
		/// </summary>
		int selectedIndex;

		Action<LanguageCode, int> onCellSelected;
		UIJITContent jitContent;

		public LanguageListProtocol(IList<LanguageCode> languageList, int selectedIndex, Action<LanguageCode, int> onCellSelected, UIJITContent jitContent)
		{
			this.languageList = languageList;
			this.selectedIndex = selectedIndex;
			this.jitContent = jitContent;
			this.onCellSelected = onCellSelected;
		}

		public override int Len
		{
			get
			{
				return languageList.Count;
			}
		}

		public override UIWidget CellAt(int index)
		{
			// Out-of-range requests return null instead of spawning a cell.
			if (index > languageList.Count - 1 || index < 0)
			{
				return null;
			}
			// Each call spawns a pooled cell under the list; Retire hands it back with Unspawn.
			var go = ResourceManager.Spawn("Prefabs/Option/LanguageCell", jitContent.transform, Daughters.CategoryEnum.Option);
			var lanuageCell = go.GetComponent<LanguageCell>();
			lanuageCell.Setup(languageList[index], index, OnContentCellSelected);
			if (selectedIndex == index)
			{
				lanuageCell.SelectCell();
			}
			else
			{
				lanuageCell.UnselectCell();
			}
			return go.GetComponent<UIWidget>();
		}

		public override void Retire(UIWidget cell)
		{
			ResourceManager.Unspawn(cell.gameObject);
		}

		/// <summary>
		/// Only cells that are currently spawned are visited. The one whose Index matches is
		/// highlighted and the others are cleared, and the outer callback fires only when a live
		/// cell matches. Cells spawned later take their state from selectedIndex in CellAt.
		/// </summary>
		private void OnContentCellSelected(int i)
		{
			foreach (UIWidget cell in jitContent.Cells)
			{
				var languageCell = cell.GetComponent<LanguageCell>();
				if (languageCell.Index == i)
				{
					selectedIndex = i;
					languageCell.SelectCell();
					if (onCellSelected != null) onCellSelected(languageCell.Language, languageCell.Index);
				}
				else
				{
					languageCell.UnselectCell();
				}
			}
		}
	}
}
