/*
 * Supplies the alliance scout board to a shared list view and keeps it in step with search, filter
 * and paging requests to AllianceService. Each request shows the indicator, and its callback
 * replaces or extends usedAllianceInfos, which Len and CellAt read. A name search replaces the
 * list, paging appends the next batch for the same search word, and sort-dialog choices become
 * nullable filters that trigger a fresh fetch only when one of them changed. Cells are subscribed
 * to OnAllianceSelected when bound and unsubscribed when retired. PreloadCommand fetches the
 * initial list, using an empty search word, together with the background texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Daughters;

using Sisters;
using DataModel;

public class AllianceScoutBoardContent : AllianceContentProvide {
	private List<AllianceScoutBoardWithAllianceInfo> allianceInfos;
	/// <summary>
	/// After every assignment shown, this refers to the same list as allianceInfos, so AppendList
	/// grows both.
	/// </summary>
	private List<AllianceScoutBoardWithAllianceInfo> usedAllianceInfos;

	private MultipleSelectedColumn[] allianceSortSetting;

	/// <summary>
	/// A null value in any of these three filters means the "ALL" option was chosen for that
	/// setting.
	/// </summary>
	public AlliancePlayStyle? playStyle = null;
	public AlliancePlayMotivation? playStance = null;
	public bool? autoApproval = null;
	/// <summary>
	/// This is kept between FilterByWord and LoadNextNewItemsAndAppendToList, so paging continues
	/// the same search.
	/// </summary>
	private string filterString = string.Empty;

	public AllianceScoutBoardContent(Transform root, UIJITContent listView) : base(root, listView) {	}

	public override int Len {
		get { return usedAllianceInfos.Count; }
	}

	protected override string ListEmptyKey {
		get { return "ALLIANCE_ERROR_BLANK_SERACH_ALLIANCE_BOARD_DES"; }
	}

	public override string Name {
		get { return "ALLIANCE_SEARCH_ALLIANCE_MAIN_TITLE"; }
	}

	public override string CellPrefabPath {
		get {
			return "Prefabs/Alliance/AllianceScoutBoardCell";
		}
	}

	public void SetupAlliancesInfo(IList<AllianceScoutBoardWithAllianceInfo> infos) {
		// infos must be a List<AllianceScoutBoardWithAllianceInfo>, because the as cast turns any
		// other IList into null.
		allianceInfos = infos as List<AllianceScoutBoardWithAllianceInfo>;
		usedAllianceInfos = allianceInfos;
	}

	public void FilterByWord(string filterWord) {
		filterString = filterWord;
		UISceneManager.StartIndicator (true);
		Model.Instance.D.AllianceService.GetLatestAllianceScoutByAllianceName (filterString, (IList<AllianceScoutBoardWithAllianceInfo> res) => {
			UISceneManager.StopIndicator();
			// res is copied into a new List, so later AppendList calls add to this copy and not to
			// the list the service passed.
			allianceInfos = usedAllianceInfos = new List<AllianceScoutBoardWithAllianceInfo>(res);
			SetupListView();
		});
	}

	public void LoadNextNewItemsAndAppendToList(Action callback) {
		UISceneManager.StartIndicator (true);
		// callback runs before the view is repopulated. The board controller passes
		// pullToRefresh.OnWillRefreshList here.
		Model.Instance.D.AllianceService.GetNextAllianceScoutByAllianceName (filterString, list => {
			UISceneManager.StopIndicator();
			callback();
			if(list.Count == 0) {
				ListView.Populate(Len - 1, 1f, 0f);
			}
			else {
				// proc is read before AppendList, so it still names the old last row. For example,
				// with Len 20 and 10 new items, proc is 19 and the list grows to 30.
				var proc = Len - 1;
				AppendList(list);
				ListView.Populate(proc, 1f, 0f);
			}
		});
	}

	public MultipleSelectedColumn[] CreateSortDialogContents() {
		// The columns are built on the first call and the same array is returned afterwards.
		if(allianceSortSetting == null) {
			allianceSortSetting = new MultipleSelectedColumn[] {
					new SortColumn("ALLIANCE_SEARCH_ALLIANCE_TAB_PLAY_STYLE", new List<SortDialog.SortCellParam> {
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_STYLE_ALL"		, SortDialog.IconType.None),
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_STYLE_HIGH"		, SortDialog.IconType.StanceActive),
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_STYLE_MIDDLE"	, SortDialog.IconType.StanceModestly),
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_STYLE_LOW"		, SortDialog.IconType.StanceCarefree)
					}, true),
					new SingleSelectedColumn("ALLIANCE_SEARCH_ALLIANCE_TAB_PLAY_MOTIVATION", new List<SortDialog.SortCellParam> {
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_ALL"	, SortDialog.IconType.None),
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_HIGH_RANKER", SortDialog.IconType.MotivationChampionShip),
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_WANT_REWARD", SortDialog.IconType.MotivationProfit),
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_FRIENDLY", SortDialog.IconType.MotivationFriendShip),
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_SLOW_PLAY", SortDialog.IconType.MotivationChillin)
						}, true),
						new SingleSelectedColumn("ALLIANCE_SEARCH_ALLIANCE_TAB_AUTO_ADMISSION", new List<SortDialog.SortCellParam> {
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_AUTO_ADMISSION_ALL", SortDialog.IconType.None),
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_AUTO_ADMISSION_ON", SortDialog.IconType.AutoAppRovalOn),
							SortDialog.CreateParam("SORT_ALLIANCE_SEARCH_ALLIANCE_AUTO_ADMISSION_OFF", SortDialog.IconType.AutoAppRovalOff)
						}, true)
			};
		}

		return allianceSortSetting;
	}

	public void OnSortContentDecide(SortDialog.SelectedResult result) {
		AlliancePlayStyle? editPlayStyle = null;
		AlliancePlayMotivation? editPlayMotivation = null;
		bool? editAutoApproval = null;
		bool diff = false;

		// Index 0 is the "ALL" row and maps to null. Any other index is cast straight to the enum,
		// so row order must match enum values; for example, index 2 becomes (AlliancePlayStyle)2.
		editPlayStyle = result.Column1Indexes[0] == 0 ? null : (AlliancePlayStyle?)result.Column1Indexes[0];
		// Comparing values alone cannot tell null from the enum's default value, so the HasValue
		// XOR catches a change between null and a set value.
		if(editPlayStyle.GetValueOrDefault() != playStyle.GetValueOrDefault() || (editPlayStyle.HasValue^playStyle.HasValue)) {
			playStyle = editPlayStyle;
			diff = true;
		}

		editPlayMotivation = result.Column2Indexes[0] == 0 ? null : (AlliancePlayMotivation?)result.Column2Indexes[0];
		if(editPlayMotivation.GetValueOrDefault() != playStance.GetValueOrDefault() || (editPlayMotivation.HasValue^playStance.HasValue)) {
			playStance = editPlayMotivation;
			diff = true;
		}

		// Index 1 means true and index 2 means false. Going from null to false gives equal
		// GetValueOrDefault results, so only the XOR marks that as a change.
		editAutoApproval = result.Column3Indexes[0] == 0 ? null : (bool?)(result.Column3Indexes[0] == 1);
		if(editAutoApproval.GetValueOrDefault() != autoApproval.GetValueOrDefault() || (editAutoApproval.HasValue ^ autoApproval.HasValue)) {
			autoApproval = editAutoApproval;
			diff = true;
		}

		// If nothing changed, no request is made and the current list stays as it is.
		if(diff) {
			UISceneManager.StartIndicator (true);
			Model.Instance.D.AllianceService.GetLatestAllianceScoutBoard (list => {
				UISceneManager.StopIndicator();
				
				// Unlike FilterByWord, this keeps the service's list object itself when it is a
				// List.
				allianceInfos = list as List<AllianceScoutBoardWithAllianceInfo>;
				usedAllianceInfos = allianceInfos;
				SetupListView();
			}, playStyle, playStance, autoApproval);
		}
	}

	public void AppendList(IList<AllianceScoutBoardWithAllianceInfo> infos) {
		usedAllianceInfos.AddRange (infos);
	}

	protected override void CellAt(int index, GameObject cell) {
		var info = usedAllianceInfos[index];

		var ctrl = cell.GetComponent<AllianceScoutBoardCellCtrl>();
		ctrl.SetupScoutBoardCell (info);
		// A handler is added each time a cell is bound. Retire removes it, so a reused cell does
		// not collect duplicate handlers.
		ctrl.OnAllianceSelected += OnAllianceSelected;
	}

	public override void Retire(UIWidget cell) {
		cell.GetComponent<AllianceScoutBoardCellCtrl> ().OnAllianceSelected -= OnAllianceSelected;
		base.Retire (cell);
	}

	private void OnAllianceSelected(Int64 allianceId) {
		// If the ID is not found, startIndex stays 0.
		startIndex = 0;
		for (int i = 0, count = usedAllianceInfos.Count; i < count; ++i) {
			if(allianceId == usedAllianceInfos[i].Alliance.ID) {
				startIndex = i;
				Debug.Log(allianceId + " " + usedAllianceInfos[i].Alliance.ID + " " + i);
				break;
			}
		}
	}

	public static PreloadCommand GetPrelaodCommand() {
		return new PreloadCommand ();
	}

	public class PreloadCommand : ILoadingIndicatorCommand {
		int required = 0;
		int done = 0;

		public IList<AllianceScoutBoardWithAllianceInfo> boardInfo;

		public PreloadCommand () {
		}

		public bool isDone {
			get {
				return done == required;
			}
		}

		public void Process () {
			// The same counting applies as in the revenge preload: a job counts only when it is
			// started, and each finished job raises done.
			if (!ResourceManager.ReserveIfContains ("ui-background.unity3d|bg-window-hero", null)) {
				++required;
				ResourceManager.AddLoadRequest<Texture2D> ("ui-background.unity3d|bg-window-hero", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, LoadComplete);
			}
			++required;
			Model.Instance.D.AllianceService.GetLatestAllianceScoutByAllianceName (string.Empty, allianceList => {
				boardInfo = allianceList;
				LoadComplete (null, null);
			});
		}

		private void LoadComplete (Type type, string name) {
			++done;
		}
	}
}
