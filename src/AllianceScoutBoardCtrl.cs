/*
 * Screen controller for the scout board, passing input to the AllianceScoutBoardContent held in
 * listCtrl. A forward pull loads the next page only while the service reports more pages and the
 * list is below the service's maximum. Submitting a search filters by name, and the filter button
 * opens the sort dialog with the content's columns. Each activation re-reads the player's own join
 * application to enable or disable the button that opens that alliance's profile.
 */
using System;
using UnityEngine;
using Daughters;

using DataModel;
using Sisters;

public class AllianceScoutBoardCtrl : BasicAllianceListUI {
	private ComponentMap _map;

	/// <summary>
	/// Built on first access over the popup, label and input component types, then reused.
	/// </summary>
	private ComponentMap Map {
		get {
			if (_map == null) {
				var types = new System.Type[] { typeof(UIPopupList), 	typeof(UILabel),
					typeof(UIInputAOE)
				};
				_map = new ComponentMap (transform, types);
			}

			return _map;
		}
	}

	[SerializeField] private UIPullToRefresh pullToRefresh;
	[SerializeField] private UIButtonAOE myJoinAppButton;
	private AllianceJoinAppWithAllianceInfo myJoinApp;

	public override UISceneAttributes Attributes {
		get { return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame | UISceneAttributes.SubRoot; }
	}

	protected override void OnShowing() {
		base.OnShowing ();
		textureBG.mainTexture = ResourceManager.Get<Texture2D> ("ui-background.unity3d|bg-window-hero", CategoryEnum.Alliance);
	}

	protected override void OnActive() {
		base.OnActive ();
		CheckApplyState ();
	}

	protected override void Awake() {
		base.Awake ();
		// Subscribed once in Awake, so the handler is not added again on each activation.
		pullToRefresh.onPull += OnPullToRefresh;
	}

	public override void OnUnspawn() {
		SoundManager.CanPlaySound = true;
		// Cleared so that a later click cannot use an outdated application. CheckApplyState sets
		// it again on the next activation.
		myJoinApp = null;
		base.OnUnspawn ();
	}

	private bool OnPullToRefresh(UIPullToRefresh.Direction dir) {
		// The method returns true only when a page load was started.
		var willTrigger = dir == UIPullToRefresh.Direction.Forward && !Model.Instance.D.AllianceService.IsAllianceScoutSearchBottomPage && listCtrl.Len < Model.Instance.D.AllianceService.MaxScoutSearchCount;
		if(willTrigger) {
			(listCtrl as AllianceScoutBoardContent).LoadNextNewItemsAndAppendToList(pullToRefresh.OnWillRefreshList);
			return true;
		}

		return false;
	}

	public void OnFilterClick() {
		// listCtrl must be an AllianceScoutBoardContent here, or the cast yields null.
		var content = listCtrl as AllianceScoutBoardContent;
		SortDialog.Show(content.OnSortContentDecide, content.CreateSortDialogContents());
	}

	public void OnInputSearchSelected() {
		// Sound stays muted while the search box is being edited and comes back on submit or when the board closes.
		SoundManager.CanPlaySound = false;
		// The box is emptied each time it is selected, so every search starts from blank text.
		Map.GetItem<UIInputAOE>("BGSearchBox").value = string.Empty;
	}

	public void OnInputSearchSubmit() {
		SoundManager.CanPlaySound = true;
		(listCtrl as AllianceScoutBoardContent).FilterByWord(Map.GetItem<UIInputAOE>("BGSearchBox").value);
	}

	private void CheckApplyState() {
		myJoinApp = Model.Instance.D.AllianceService.GetAllianceApplicationFromMe ();
		if(myJoinApp == null) {
			myJoinAppButton.isEnabled = false;
		}
		else {
			myJoinAppButton.isEnabled = true;
		}
	}

	public void OnMyJoinAllianceApplicationClick() {
		// This guard covers a click made before CheckApplyState runs or after the board was
		// unspawned.
		if(myJoinApp == null) {
			return;
		}
		OtherAllianceProfile.Show (myJoinApp.TargetAlliance);
	}
}
