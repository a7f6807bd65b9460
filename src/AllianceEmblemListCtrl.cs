using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Daughters;

using DataModelImplements;
using Sisters;

/// <summary>
/// The emblems that the player's alliance owns, a page for those its levels brought and one for those of the
/// shop. The leader's choice of another emblem is sent as the alliance's emblem; choosing the current one sends
/// nothing. Either goes back to the profile.
/// </summary>
public class AllianceEmblemListCtrl : BasicAllianceListUI {
	public override void InitializeSet() {
		if (listCtrl == null) {
			listCtrl = new AllianceEmblemContent(scrollArea.transform, scrollArea, OnEmblemSelected);
		}
	}

	private void OnEmblemSelected(AllianceEmblemMaster emblem) {
		var service = Model.Instance.D.AllianceService;
		if (emblem.id == service.MyAlliance.CurrentEmblemID) {
			UISceneManager.Instance.RemoveScreen(false);
			return;
		}
		service.AllianceConfiguration(delegate { UISceneManager.Instance.RemoveScreen(false); },
			AllianceProfileCtrl.OnNotInAlliance, AllianceProfileCtrl.OnNotMasterOfAlliance, null, null, null, true, alliance_emblem_m_id: emblem.id);
	}
}

/// <summary>The pages of the alliance's emblems, each page holding a cell for each of its emblems.</summary>
public class AllianceEmblemContent : AllianceContentProvide {
	private readonly List<List<AllianceEmblemMaster>> pages;
	private readonly Action<AllianceEmblemMaster> onSelected;

	public AllianceEmblemContent(Transform root, UIJITContent listView, Action<AllianceEmblemMaster> onSelected) : base(root, listView) {
		this.onSelected = onSelected;
		var emblems = Model.Instance.D.AllianceService.MyAlliance.emblems;
		pages = new[] { G.allianceMRepos.GetLevelAllianceEmblemMasterList(), G.allianceMRepos.GetShopAllianceEmblemMasterList() }
			.Select(page => page.Where(emblem => emblems.Contains(emblem.id)).ToList()).Where(page => page.Count > 0).ToList();
	}

	public override int Len {
		get { return pages.Count; }
	}

	protected override string ListEmptyKey {
		get { return "ALLIANCE_EMBLEM_BLANK_DES"; }
	}

	public override string Name {
		get { return "ALLIANCE_EMBLEM_MAIN_TITLE"; }
	}

	public override string CellPrefabPath {
		get { return ResType.ALLIANCE_EMBLEM_PAGE_PREFAB; }
	}

	protected override void CellAt(int index, GameObject page) {
		int current = Model.Instance.D.AllianceService.MyAlliance.CurrentEmblemID;
		foreach (AllianceEmblemMaster emblem in pages[index]) {
			GameObject cell = ResourceManager.Spawn(ResType.ALLIANCE_EMBLEM_CELL_PREFAB, page.transform, CategoryEnum.Alliance, true);
			cell.GetComponent<AllianceEmblemCellCtrl>().Setup(emblem, emblem.id == current, onSelected);
		}
		page.GetComponent<UIGrid>().Reposition();
	}

	public override void Retire(UIWidget page) {
		foreach (AllianceEmblemCellCtrl cell in page.GetComponentsInChildren<AllianceEmblemCellCtrl>(true)) {
			ResourceManager.Unspawn(cell.gameObject);
		}
		base.Retire(page);
	}
}

/// <summary>One emblem of the list: its picture and name, marked when it is the alliance's; a tap chooses it.</summary>
public class AllianceEmblemCellCtrl : MonoBehaviour {
	[SerializeField] private UISprite emblemSprite;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private GameObject currentMark;

	private AllianceEmblemMaster emblem;
	private Action<AllianceEmblemMaster> onSelected;

	public void Setup(AllianceEmblemMaster emblem, bool isCurrent, Action<AllianceEmblemMaster> onSelected) {
		this.emblem = emblem;
		this.onSelected = onSelected;
		emblemSprite.spriteName = emblem.graphic;
		nameLabel.text = emblem.Name;
		currentMark.SetActive(isCurrent);
	}

	public void OnCellClick() {
		onSelected(emblem);
	}
}
