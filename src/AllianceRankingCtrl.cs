using System;
using System.Collections.Generic;
using UnityEngine;

using Sisters;

/// <summary>
/// The alliance ranking: it opens on the top page; its buttons show the top page or the page of the player's
/// alliance, and a pull past the list's head or tail shows the page before or after.
/// </summary>
public class AllianceRankingCtrl : BasicAllianceListUI {
	[SerializeField] private UIPullToRefresh pullToRefresh;

	protected override void Awake() {
		base.Awake ();
		pullToRefresh.onPull += OnPullToRefresh;
	}

	public override void InitializeSet() {
		if (listCtrl == null) {
			var content = new AllianceRankingContent(scrollArea.transform, scrollArea);
			content.Setup(new List<OtherAlliance>(), 0);
			listCtrl = content;
			OnTopClick();
		}
	}

	public void OnTopClick() {
		Model.Instance.D.AllianceService.GetTopAllianceRankingPage(ShowPage);
	}

	public void OnMyAllianceClick() {
		Model.Instance.D.AllianceService.GetMyAllianceRankingPage(ShowPage);
	}

	private bool OnPullToRefresh(UIPullToRefresh.Direction dir) {
		var service = Model.Instance.D.AllianceService;
		bool forward = dir == UIPullToRefresh.Direction.Forward;
		if (forward ? service.IsAllianceRankingBottomPage : service.IsAllianceRankingTopPage) {
			return false;
		}
		Action<IList<OtherAlliance>, int, int> show = (alliances, total, focusIndex) => {
			pullToRefresh.OnWillRefreshList();
			ShowPage(alliances, total, focusIndex);
		};
		if (forward) {
			service.GetNextAllianceRankingPage(show);
		}
		else {
			service.GetPrevAllianceRankingPage(show);
		}
		return true;
	}

	private void ShowPage(IList<OtherAlliance> alliances, int total, int focusIndex) {
		if (listCtrl == null) {
			return;
		}
		GetContent<AllianceRankingContent>().Setup(alliances, focusIndex);
		listCtrl.SetupListView();
	}
}

/// <summary>The alliances of the ranking's pages, each row with its rank, emblem, name, level and points.</summary>
public class AllianceRankingContent : AllianceContentProvide {
	private IList<OtherAlliance> alliances;

	public AllianceRankingContent(Transform root, UIJITContent listView) : base(root, listView) { }

	/// <summary>The list shows the alliances from the focused one.</summary>
	public void Setup(IList<OtherAlliance> alliances, int focusIndex) {
		this.alliances = alliances;
		startIndex = Math.Max(0, focusIndex);
	}

	public override int Len {
		get { return alliances.Count; }
	}

	protected override string ListEmptyKey {
		get { return "ALLIANCE_RANKING_BLANK_DES"; }
	}

	public override string Name {
		get { return "ALLIANCE_RANKING_MAIN_TITLE"; }
	}

	public override string CellPrefabPath {
		get { return ResType.ALLIANCE_RANKING_CELL_PREFAB; }
	}

	protected override void CellAt(int index, GameObject cell) {
		OtherAlliance alliance = alliances[index];
		var map = new ComponentMap(cell.transform, new Type[] { typeof(UIWidget) });
		map.GetItem<UILabel>("RankLabel").text = alliance.Rank.rank.ToString();
		map.GetItem<UISprite>("AllianceEmblem").spriteName = alliance.CurrentEmblem.graphic;
		map.GetItem<UILabel>("AllianceName").text = alliance.Name;
		map.GetItem<UILabel>("LevelLabel").text = alliance.Level.ToString();
		map.GetItem<UILabel>("PointLabel").text = alliance.TotalAlliancePoint.ToString();
	}
}
