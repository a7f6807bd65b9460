/*
 * A ranking screen with two tabs that share one just-in-time list view. Show runs PreloadCommand,
 * which loads the thumbnail atlas, the first top page, the my-rank page and the tutorial, then
 * spawns the screen and calls Setup. HonorRankSource serves cells from cached lists: the top tab
 * uses indexes 0 and up, while the my-rank tab maps non-negative indexes to the forward list and
 * negative ones to the back list. Pull-to-refresh waits half a second, fetches a page, appends it
 * to the matching cache and repopulates near the old position.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DataModel;
using Sisters;

public class HonorRankingUI : UISceneNode
{

	#region LvEdit
	[SerializeField] UITab rankingTab, myRankingTab;
	[SerializeField] UIPullToRefresh uiPullToRefresh;
	
	/// <summary>
	/// Direction of the latest pull; the loaders read it after the delay.
	/// </summary>
	UIPullToRefresh.Direction pullDirection;
	[SerializeField] UIJITContent uiJITContent;
	[SerializeField] UISprite kuForward, kuBack; 
		
	private List<DataModel.HonorRank> cachedForTopRankList = new List<DataModel.HonorRank>();
	/// <summary>
	/// Ranks above the first my-rank row, stored nearest first, so list index -1 is the row just
	/// above position 0.
	/// </summary>
	private List<DataModel.HonorRank> cachedForMyRankListBack = new List<DataModel.HonorRank>();
	/// <summary>
	/// My-rank rows from the initial response onward, growing downward as pages arrive.
	/// </summary>
	private List<DataModel.HonorRank> cachedForMyRankListForward = new List<DataModel.HonorRank>();

	/// <summary>
	/// Data position of the next row to fetch below the forward list; -1 means none is known.
	/// </summary>
	private int offsetForForward = -1;
	/// <summary>
	/// Data position of the first row already held; rows before it can still be fetched. -1 means
	/// the top was reached or there is no data.
	/// </summary>
	private int offsetForBack = -1;
	
	private bool isOnTopTab = true;

	private GoTweenConfig kuForwardConfig;
	private GoTweenConfig kuBackConfig;
	#endregion

	public static int fetchSizeOneReq = 10;
	
	private IList<GoTween> animList = new List<GoTween>();
	public override UISceneAttributes Attributes { get { return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | 
														  UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame | UISceneAttributes.SubRoot; } }

	public override void OnUnspawn()
	{
		base.OnUnspawn();
		var cache = uiJITContent.proto as HonorRankSource;
		if (cache!=null)
			cache.Destroy();

		// The tweens loop without end, so they are completed and destroyed here; each Setup call
		// adds two more.
		if (!ReferenceEquals(animList, null) && animList.Count > 0)
		{
			for(int i = 0; i < animList.Count; i++)
			{
				animList[i].complete();
				animList[i].destroy();
			}
			animList.Clear();
		}
	}
		
	protected override void Awake()
	{
		base.Awake();
		uiPullToRefresh.onPull += OnPullToRefresh;
		
		uiJITContent.proto = new HonorRankSource(this, uiJITContent);
		
		// Each config spins a full turn per 0.5-second loop; setIterations(-1) repeats it until
		// destroyed.
		kuForwardConfig = new GoTweenConfig()
						.localEulerAngles(new Vector3(0.0f, 0.0f, 360 ), false)
						.setIterations(-1);
		
		kuBackConfig = new GoTweenConfig()
						.localEulerAngles(new Vector3(0.0f, 0.0f, 360 ), false)
						.setIterations(-1);
	}

	/// <summary>
	/// Both lists must be non-null, because AddRange and Count are used on them directly.
	/// </summary>
	public void Setup(List<DataModel.HonorRank> rankList, List<DataModel.HonorRank> myRankList) 
	{
		isOnTopTab = true;
		
		cachedForTopRankList.Clear();
		cachedForMyRankListBack.Clear();
		cachedForMyRankListForward.Clear();
		
		cachedForTopRankList.AddRange(rankList);
		cachedForMyRankListForward.AddRange(myRankList);
		
		offsetForForward = -1;
		offsetForBack = -1;
		if(myRankList.Count > 0)
		{
			// Example: my-rank rows at positions 40 to 49 give offsetForForward 50 and
			// offsetForBack 40.
			offsetForForward = myRankList[myRankList.Count - 1].DataPosition + 1;
			offsetForBack = myRankList[0].DataPosition;
		}
		
		animList.Add(Go.to(kuForward.transform, 0.5f, kuForwardConfig));
		animList.Add(Go.to(kuBack.transform, 0.5f, kuBackConfig));

		rankingTab.Value = true;

		EasyTutorialUI.ShowRanking(null);
	}
	
	protected override void OnShowing()
	{
		base.OnShowing();

		rankingTab.Value = rankingTab.Value;
		myRankingTab.Value = myRankingTab.Value;
		
		// Restores whichever tab was active when the screen was last shown.
		if(isOnTopTab)
			OnRankingClick();
		else
			OnMyRankingClick();
	}

	void OnDisable()
	{
		// Empties the list view when the screen is disabled; each tab click repopulates it from
		// the caches.
		uiJITContent.Empty();
	}
	
	public override string Name { get { return "LEAGUE_RANKING_MAIN_TITLE"; } }
	
	public void OnRankingClick()
	{
		if(!rankingTab.Value)
		{
			//Audio
			SoundManager.Instance.PlaySE("Play_UI_TABCHANGE");
		}
		
		isOnTopTab = true;
		
		{
			uiJITContent.Empty();
			// Starts at the first row; if a profile was opened from this list, it returns to that
			// person and then forgets the selection.
			var index = 0;
			
			var data = uiJITContent.proto as HonorRankSource;
			if (data.LastSelectedPerson > -1)
			{
				index = data.GetIndex(data.LastSelectedPerson);
				data.Destroy();
			}
			if (data.Len > 0)
				uiJITContent.Populate(index, uiJITContent.CenterOnStartIndexOffset);
		}
	}
	
	public void OnMyRankingClick()
	{
		if(!myRankingTab.Value)
		{
			//Audio
			SoundManager.Instance.PlaySE("Play_UI_TABCHANGE");
		}
		isOnTopTab = false;
		
		{
			uiJITContent.Empty();
			var data = uiJITContent.proto as HonorRankSource;
			// On a fresh visit the player's own row is centered with a 0.25 offset; after
			// returning from a profile, the selected person is centered instead. GetIndex falls
			// back to row 0 when the person isn't found.
			if (data.LastSelectedPerson == -1)
			{
				var playerID = Model.Instance.D.PlayerService.ID;
				if (data.Len>0)
					uiJITContent.Populate(data.GetIndex(playerID), 0.25f);
			}
			else
			{
				if (data.Len>0)
					uiJITContent.Populate(data.GetIndex(data.LastSelectedPerson), uiJITContent.CenterOnStartIndexOffset);
				data.Destroy();
			}
		}
	}

	/// <summary>
	/// Returning true accepts the pull. On the my-rank tab a forward pull needs offsetForForward
	/// &gt;= 0 and a back pull needs offsetForBack &gt;= 0.
	/// </summary>
	bool OnPullToRefresh(UIPullToRefresh.Direction dir)
	{
		pullDirection = dir;
		
		if(isOnTopTab)
		{
			if(pullDirection == UIPullToRefresh.Direction.Back)
			{
				//아래로 Pull은 동작하지 않도록
				return false;
			}
			else
			{
				StartCoroutine(LoadHonorRankData());
				
				return true;
			}
		}
		else
		{
			if(pullDirection != UIPullToRefresh.Direction.Back && offsetForForward < 0)
				return false;
			
			if(pullDirection == UIPullToRefresh.Direction.Back)
			{
				//Back은 끝에 왔을때 동작하지 않고, 그 외에는 동작시킴
				if(offsetForBack < 0)
					return false;
				
				StartCoroutine(LoadHonorRankData());
				
				return true;
			}
			else
			{
				StartCoroutine(LoadHonorRankData());
				
				return true;
			}
		}
	}
	
	public IEnumerator LoadHonorRankData()
	{
		// The tab and pull direction are read after this delay, so they reflect the state at that
		// moment.
		yield return new WaitForSeconds(0.5f);

		if(isOnTopTab)
		{
			LoadHonorDataForTop();
		}
		else
		{
			LoadHonorDataForMy();
		}
	}
	
	void LoadHonorDataForTop()
	{
		// Only a Forward pull fetches on the top tab; for any other direction this does nothing.
		if(pullDirection == UIPullToRefresh.Direction.Forward)
		{	
			// The fetch starts at the number of rows already cached, so with 10 cached it requests
			// rows 10 to 19. OnWillRefreshList still runs on an empty response.
			Model.Instance.D.TireServices.GetHonorRanks(cachedForTopRankList.Count, fetchSizeOneReq, 
			(resp) =>
			{
				//스크롤을 2칸 전에있는것으로 뒤로 이동시켜 놓는다
				int offset = Math.Max(0, cachedForTopRankList.Count - 2);

				if(resp.honor_ranks != null && resp.honor_ranks.Count > 0)
				{
					cachedForTopRankList.AddRange(resp.honor_ranks);
				}

				uiPullToRefresh.OnWillRefreshList();
				
				//Pull refresh이라서 position을 0으로 두어도 상관이 없지만, 혹시 모르니깐 넣어둠
				if (uiJITContent.proto.Len > 0)
					uiJITContent.Populate(offset, 0.0f);
			});
		}
	}
	
	void LoadHonorDataForMy()
	{
		if(pullDirection == UIPullToRefresh.Direction.Back)
		{
			if(offsetForBack >= 0)
			{
				int fetchOffset = -1;
				int fetchSize = -1;
				
				// Example with a page size of 10: offsetForBack 25 fetches 10 rows from 15, and
				// offsetForBack 6 fetches 6 rows from 0.
				if(offsetForBack < fetchSizeOneReq)
				{
					fetchOffset = 0;
					fetchSize = offsetForBack;
				}
				else
				{
					fetchOffset = offsetForBack - fetchSizeOneReq;
					fetchSize = fetchSizeOneReq;
				}
				
				Model.Instance.D.TireServices.GetHonorRanks(fetchOffset, fetchSize, 
				(resp) =>
				{

					//스크롤을 1칸전 List에 있는 것으로 옮겨 놓는다
					//기존 cache list에서 팹에 보여지는 순서로 복구해서 넣어둠
					int offset = Math.Min(-1, -cachedForMyRankListBack.Count);

					// The offset was taken before appending, so with 3 back rows it is -3, the row
					// that was at the top. Rows are reversed to keep the back list nearest-first.
					if(resp.honor_ranks != null && resp.honor_ranks.Count > 0)
					{
						resp.honor_ranks.Reverse();
						
						cachedForMyRankListBack.AddRange(resp.honor_ranks);
						
						offsetForBack = offsetForBack - resp.honor_ranks.Count;
						
						if(offsetForBack == 0)
						{
							//offsetForBack이 0이 되면 끝에 도달한 것임
							offsetForBack = -1;
						}
					}

					uiPullToRefresh.OnWillRefreshList();
					
					if(uiJITContent.proto.Len > 0)
						uiJITContent.Populate(offset, 0.0f);
				});
			}
		}
		else
		{
			// Example: offsetForForward 50 requests rows 50 to 59, and a full page then moves it
			// to 60.
			Model.Instance.D.TireServices.GetHonorRanks(offsetForForward, fetchSizeOneReq, 
			(resp) =>
			{
				//스크롤을 2칸 전에있는것으로 뒤로 이동시켜 놓는다
				int offset = Math.Max(0, cachedForMyRankListForward.Count - 2);

				if(resp.honor_ranks != null && resp.honor_ranks.Count > 0)
				{
					cachedForMyRankListForward.AddRange(resp.honor_ranks);
					
					offsetForForward = offsetForForward + resp.honor_ranks.Count;
				}

				uiPullToRefresh.OnWillRefreshList();
				
				//Pull refresh이라서 position을 0으로 두어도 상관이 없지만, 혹시 모르니깐 넣어둠
				if(uiJITContent.proto.Len > 0)
					uiJITContent.Populate(offset, 0.0f);
			});
		}
	}
	
#region static methods

	/// <summary>
	/// Adapts the cached lists to the list view's index-based protocol; the parent's isOnTopTab
	/// decides which lists every member reads.
	/// </summary>
	private class HonorRankSource : JITContentProtocol
	{
		private HonorRankingUI parent;
		private UIJITContent listView;
		
		public int LastSelectedPerson { get; private set; }

		public HonorRankSource(HonorRankingUI parent, UIJITContent listView)
		{
			this.parent = parent;
			this.listView = listView;
			this.LastSelectedPerson = -1;
		}
		
		// protocol implementation
		public override UIWidget CellAt(int index)
		{
			if(parent.isOnTopTab)
			{
				// Any index outside the cache returns null, which marks the end of the list.
				if (null == parent || index < 0 || parent.cachedForTopRankList.Count <= index || parent.cachedForTopRankList[index] == null)
					return null;

				var kua = ResourceManager.Spawn("Prefabs/Ranking/HonorRankingCell", listView.transform, Daughters.CategoryEnum.Ranking);
				var p = kua.GetComponent<HonorRankingCell>();
				var t = parent.cachedForTopRankList[index];
				var atlas = LoadThumbnailHelper.Get(t.Person.IconGraphic, Daughters.CategoryEnum.Ranking);
				
				p.Setup(t, atlas);
				p.OnPersonSelected = OnPersonSelected;

				return kua.GetComponent<UISprite>();
			}
			else
			{
				if(null == parent)
					return null;
				
				// A negative index -k maps to back[k-1]: -1 gives back[0] and -3 gives back[2].
				if (index < 0)
				{
					if(Math.Abs(index + 1) >= parent.cachedForMyRankListBack.Count)
						return null;
				}
				else
				{
					if(index >= parent.cachedForMyRankListForward.Count)
						return null;
				}

				var kua = ResourceManager.Spawn("Prefabs/Ranking/HonorRankingCell", listView.transform, Daughters.CategoryEnum.Ranking);
				var p = kua.GetComponent<HonorRankingCell>();
				HonorRank t = null;
				if (index < 0)
				{
					t = parent.cachedForMyRankListBack[Math.Abs(index + 1)];
				}
				else
				{
					t = parent.cachedForMyRankListForward[index];
				}
				var atlas = LoadThumbnailHelper.Get(t.Person.IconGraphic, Daughters.CategoryEnum.Ranking);

				p.Setup(t, atlas);
				p.OnPersonSelected = OnPersonSelected;

				return kua.GetComponent<UISprite>();
			}
		}
		
		public override int Len 	
		{ 
			get
			{
				if(parent.isOnTopTab)
				{
					return parent.cachedForTopRankList.Count;
				}
				else
				{
					return parent.cachedForMyRankListBack.Count + parent.cachedForMyRankListForward.Count;
				}
			} 
		}
		
		public override void Retire(UIWidget cell)
		{
			// Returns the cell to the spawn pool rather than destroying it.
			ResourceManager.Unspawn(cell.gameObject);
		}
		
		public void Destroy()
		{
			LastSelectedPerson = -1;
		}
		
		/// <summary>
		/// Records the selection so a tab click can scroll back to it. Only when the selection is
		/// the local player are that player's entries in all three caches replaced, so rebuilt
		/// cells show the updated person.
		/// </summary>
		public void OnPersonSelected(int personId, OtherPerson updatePerson)
		{
			LastSelectedPerson = personId;
			if (Model.Instance.D.PlayerService.ID == personId)
			{
				var t1 = parent.cachedForTopRankList;
				for(int i=0; i<t1.Count; ++i)
				{
					if (t1[i].Person.ID == personId)
					{
						t1[i].ChangePerson(updatePerson); 
					}
				}
				var t2 = parent.cachedForMyRankListBack;
				for(int i=0; i<t2.Count; ++i)
				{
					if (t2[i].Person.ID == personId)
					{
						t2[i].ChangePerson(updatePerson); 
					}
				}
				var t3 = parent.cachedForMyRankListForward;
				for(int i=0; i<t3.Count; ++i)
				{
					if (t3[i].Person.ID == personId)
					{
						t3[i].ChangePerson(updatePerson); 
					}
				}
			}
		}
		
		/// <summary>
		/// The inverse of CellAt's index mapping. It returns 0, the first row, when the ID is in no
		/// cache.
		/// </summary>
		public int GetIndex(int personId)
		{
			if(parent.isOnTopTab)
			{
				var ary = parent.cachedForTopRankList;
				
				for (int i = 0, ie = ary.Count; i<ie; ++i)
				{
					if (personId == ary[i].Person.ID)
						return i;
				}
			}
			else
			{
				var ary = parent.cachedForMyRankListBack;
				
				for (int i = 0, ie = ary.Count; i<ie; ++i)
				{
					if (personId == ary[i].Person.ID)
						return -(i + 1);
				}
				
				var ary2 = parent.cachedForMyRankListForward;
				
				for (int i = 0, ie = ary2.Count; i<ie; ++i)
				{
					if (personId == ary2[i].Person.ID)
						return i;
				}
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Counts finished loads. required starts at 2 for the two rank requests and is raised before
	/// each extra load, ending at 4; each increment happens before its load starts, so done cannot
	/// reach required early.
	/// </summary>
	private class PreloadCommand : ILoadingIndicatorCommand
	{
		int done = 0;
		int required = 2;
		
		public DataModel.HonorRanksResponse HonorRanksResp { get; private set; }
		public DataModel.HonorMyRanksResponse MyHonorRanksResp { get; private set; }
		public UIAtlas HeroThumbAtlas { get; private set; }
		
		public bool isDone
		{
			get { return done == required; }
		}
		
		public void Process()
		{
			required++;
			LoadThumbnailHelper.Load(() => {
				done++; 
			});
			
			Model.Instance.D.TireServices.GetHonorRanks(0, HonorRankingUI.fetchSizeOneReq, 
			(resp) =>
			{
				HonorRanksResp = resp;
				done++;
			});
			
			Model.Instance.D.TireServices.GetHonorMyRanks(
			(resp) =>
			{
				MyHonorRanksResp = resp;
				done++;
			});
			
			required++;
			EasyTutorialUI.PreloadRanking(()=>{ done++; });
		}
	}
	
	/// <summary>
	/// After the loading indicator reports done, Setup reads honor_ranks from both preloaded
	/// responses.
	/// </summary>
	public static void Show()
	{
		var preload = new PreloadCommand();
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(preload, ()=>{
			UISceneManager.Instance.AddScreen("Prefabs/Ranking/HonorRankingUI", new TransitionBottom(), Daughters.CategoryEnum.Ranking, (go)=>{
				var ui = go.GetComponent<HonorRankingUI>();
				
				ui.Setup(preload.HonorRanksResp.honor_ranks, preload.MyHonorRanksResp.honor_ranks);
			});
		}, true);
	}
#endregion
}
