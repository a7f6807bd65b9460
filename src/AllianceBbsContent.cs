/*
 * Supplies alliance board entries to a reusable list view and preloads what the board needs. The
 * entries live in infos, which SetupList, ResetData and Empty replace or extend. CellAt binds one
 * entry to a pooled cell and routes the cell's reload request to the controller's OnRefresh.
 * PreloadCommand fetches the emblem atlas, the background, the thumbnails and the first page of
 * posts before the screen opens.
 */
using System;
using System.Collections.Generic;
using DataModel;
using UnityEngine;


public class AllianceBbsContent : AllianceContentProvide {

	public Action reflushCallback;
	
	private List<AllianceBbs> infos;
	private BasicAllianceListUI ctrl;
	
	public AllianceBbsContent(Transform root, UIJITContent listView, BasicAllianceListUI ui) : base(root, listView) {
		ctrl = ui;
	}
	
	public override int Len {
		get {
			return infos.Count;
		}
	}
	
	protected override string ListEmptyKey {
		get {
			return "ALLIANCE_ERROR_BLANK_SERACH_ALLIANCE_BOARD_DES";
		}
	}
	
	public override string Name {
		get {
			return "ALLIANCE_BOARD_MAIN_TITLE";
		}
	}
	
	public override string CellPrefabPath {
		get {
			return "Prefabs/Alliance/AllianceBbsCell";
		}
	}
	
	/// <summary>
	/// //　日付更新でお知らせがないときは呼ぶ
	/// </summary>
	public void Empty() {
		infos = new List<AllianceBbs>();
	}

	public void SetupList(IList<AllianceBbs> bbsInfos) {
		// The cast needs an actual List<AllianceBbs>; any other IList type makes it yield null.
		// The controller must be an AllianceBbsCtrl for the refresh hook to be wired.
		infos = bbsInfos as List<AllianceBbs>;
		GetHeroAltas();
		reflushCallback = (ctrl as AllianceBbsCtrl).OnRefresh;
	}
	
	/// <summary>
	///リロードする
	/// </summary>
	public void ResetData(IList<AllianceBbs> bbsInfos, bool isAdd = false) {
		if(isAdd) {
			int count = infos.Count;
			infos.AddRange(bbsInfos);
			// Example: 10 items plus 5 new ones gives Populate(10). If nothing arrives, the count
			// stays 10 and Populate(9) is called.
			count = infos.Count > count ? count : count - 1;
			ListView.Populate(count );
		} else {
			infos = bbsInfos as List<AllianceBbs>;
			SetupListView();
		}
	}
	
	public int Count {
		get {
			return infos.Count;
		}
	}
	
	private bool IsLeader {
		get {
			return Model.Instance.D.AllianceService.MyAlliance.MasterPerson.ID == Model.Instance.D.PlayerService.ID;
		}
	}
	
	private UIAtlas heroAtlas;
	private UIAtlas allianceAtlas;

	private void GetHeroAltas() {
		UnityEngine.GameObject raidAtlas = ResourceManager.Get<GameObject>("Prefabs/Atlas/ui-EmblemAtlas", Daughters.CategoryEnum.Alliance);
		allianceAtlas = raidAtlas.GetComponent<UIAtlas>();
	}
	
	/// <summary>
	/// The argument is ignored, so every reload requested by a cell refetches the latest list
	/// through the controller.
	/// </summary>
	private void HandlerResInfo(IList<AllianceBbs> info) {
		if (reflushCallback != null) {
			reflushCallback();
		}
	}
	
	protected override void CellAt(int indexInList, GameObject cell) {
		var bbsInfo = infos[indexInList];
		var cellCtrl = cell.GetComponent<AllianceBbsCellCtrl>();
		// The thumbnail atlas is looked up for each entry from the sender's icon name, before the
		// cell is filled.
		heroAtlas = LoadThumbnailHelper.Get(bbsInfo.Sender.IconGraphic, Daughters.CategoryEnum.Alliance);
		cellCtrl.SetupAllianceBbsCell(bbsInfo, heroAtlas, allianceAtlas, IsLeader);
		cellCtrl.ReloadBbsList = HandlerResInfo;
	}
	
	public static PreloadCommand GetPrelaodCommand(){
		return new PreloadCommand();
	}
	
	public class PreloadCommand : ILoadingIndicatorCommand
	{
		private int required;
		private int done;
		public IList<AllianceBbs> bbsLists;

		/// <summary>
		/// Each request increments required before it is issued and each completion increments
		/// done. Loading therefore counts as finished once every issued request has called back.
		/// </summary>
		public bool isDone { get { return this.done == this.required; } }
		
		public void Process()
		{
			// Assets already held are only reserved and are not counted.
			if(!ResourceManager.ReserveIfContains("Prefabs/Atlas/ui-EmblemAtlas"))
			{
				++this.required;
				ResourceManager.AddLoadRequest<GameObject>("Prefabs/Atlas/ui-EmblemAtlas", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, this.LoadComplete);
			}

			if (!ResourceManager.ReserveIfContains("ui-background.unity3d|bg-window-hero")) {
				++this.required;
				ResourceManager.AddLoadRequest<Texture2D>(
					"ui-background.unity3d|bg-window-hero",
					Daughters.PriorityEnum.Asynchronous,
					Daughters.LifeTimeEnum.OnLevelChange,
					this.LoadComplete
					);
			}
			
			++this.required;
			LoadThumbnailHelper.Load(()=>++this.done);

			++this.required;
			Model.Instance.D.AllianceService.GetLatestBbsMessageList(
				(bbsList) => {
					this.bbsLists = bbsList;
					// LoadComplete is reused here only to count the fetched post list as done.
					LoadComplete(null, null);
				}, 
				AllianceProfileCtrl.OnNotInAlliance
				);
		}
		
		private void LoadComplete(System.Type type, string name) {
			++this.done;
		}
	}

}
