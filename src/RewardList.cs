/*
 * Reward inbox screen with an Unclaimed tab and a Log tab, both shown through a just-in-time list.
 * Its RewardListProtocol spawns one RewardCell per entry in iRewardList. Show first runs a
 * PreloadCommand under the loading indicator, then adds the screen, clears the service's list
 * cache and flags setup for the next OnActive. SetUp requests the first page for the current mode.
 * OnResponse stores the result, and Populate shows either an empty notice or the filled list, plus
 * the unclaimed count and receive-all button. Claiming one or all rewards calls
 * RewardService.Retrieve. OnDidClaimRewards then resets mode to None, shows a receipt dialog and
 * flags setup again. The waitingResponse flag makes SetUp and ReceiveReward return early while a
 * request is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Daughters;
using Sisters;
using UnityEngine;
using Constants = Daughters.Constants;

/// <summary>
/// 報酬リスト.
/// </summary>
public class RewardList : UISceneNode
{
    /// <summary>
    /// モード.
    /// </summary>
    public enum Mode
    {
        Unclaimed,
        Log,
        None
    }

    /// <summary>
    /// Max count of reward list.
    /// If list count is more than this page size, Divide list.
    /// </summary>
    private const int PageSize = 100;

    /// <summary>
	/// The content view.
	/// </summary>
	[SerializeField]
    private UIJITContent contentView;
    
    /// <summary>
    /// Count of reward
    /// </summary>
    [SerializeField]
    private UILabel countLabel;

    /// <summary>
    /// depthの基準となるWidget.
    /// </summary>
    [SerializeField]
    private UIWidget depthBase;

    [SerializeField]
    private GameObject receiveAllButton;
    [SerializeField]
    private UITab unclaimedTab; 
    [SerializeField]
    private UITab logTab; 

    /// <summary>
    /// Spawned by Populate only for an empty list. It is unspawned when a non-empty list arrives or
    /// when the screen hides.
    /// </summary>
    private GameObject blankListWarning;

    /// <summary>
    /// SetUp resets this to 0 before each request, so each fetch asks for the first page of up to
    /// PageSize entries.
    /// </summary>
    private int page;
    /// <summary>
    /// Null until the first response and again after hiding. The protocol reads it for both Len and
    /// cell contents.
    /// </summary>
    private List<IRewardElement> iRewardList = null;
    /// <summary>
    /// Set before each service call and cleared in OnResponse or OnDidClaimRewards.
    /// </summary>
    private bool waitingResponse = false;

    /// <summary>
    /// 報酬リストのモードをセットします.
    /// セットアップのみ行いたいときは
    /// OnActiveが呼ばれる前にこのフィールドを書き換えてください.
    /// </summary>
    public RewardList.Mode mode = RewardList.Mode.None;
    
    /// <summary>
    /// run the setup again on next OnActive().
    /// </summary>
    private bool isOnActiveSetup = false;
    
    /// <summary>
    /// show UI.
    /// </summary>
    public static void Show()
    {
        // Loads both reward lists, the cell and dialog prefabs, thumbnails and building atlases
        // before the screen is added. The AddScreen callback runs only after the command reports
        // done.
        var command = new PreloadCommand();
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, () =>
        {
            UISceneManager.Instance.AddScreen(
                "Prefabs/Reward/RewardList",
                CategoryEnum.Reward,
                (GameObject go) =>
                {
                    var value = go.GetComponent<RewardList>();
                    // Runs as the screen is created. Mode None plus the setup flag make the first
                    // OnActive switch to the Unclaimed tab and fetch its list.
                    value.ClearRewardListCache();
                    value.mode = RewardList.Mode.None;
                    value.isOnActiveSetup = true;
                });
                
        });
    }

    #region Messages
    public override string Name
    {
        get
        {
            return "REWARD_LIST_MAIN_TITLE";
        }
    }
    
    /// <summary>
    /// 報酬リスト.
    /// </summary>
    public List<IRewardElement> IRewardList
    {
        get
        {
            return this.iRewardList;
        }
    }

    /// <summary>
    /// depthの基準となるWidget.
    /// </summary>
    /// <returns>The base.</returns>
    public UIWidget DepthBase
    {
        get
        {
            return depthBase;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Built once and keeps a reference to this screen. It reads IRewardList on every query, so
        // a new response changes what the next Populate shows.
        this.contentView.proto = new RewardListProtocol(this, this.contentView);
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.ButtonClose 
                 | UISceneAttributes.ResourcesUI 
                 | UISceneAttributes.WeakHeader 
                 | UISceneAttributes.WeakFrame
                 | UISceneAttributes.SubRoot;
        }
    }
    
    public override void OnUnspawn()
    {
        base.OnUnspawn();
        // Resets the tab toggle to Unclaimed when the screen is returned, so the next spawn starts
        // on that tab.
        this.unclaimedTab.Value = true;
        this.contentView.Empty();
    }
    #endregion

    #region UITapping
    public void OnUnreceiveTabClick()
    {
        // Tapping the tab that is already active does nothing, so no reload is triggered.
        if (this.mode == RewardList.Mode.Unclaimed)
        {
            return;
        }
        
        this.mode = RewardList.Mode.Unclaimed;
        this.SetUp();
    }
    public void OnReceiveTabClick()
    {
        if (this.mode == RewardList.Mode.Log)
        {
            return;
        }
        
        this.mode = RewardList.Mode.Log;
        this.SetUp();
    }

    public void ReceiveReward(long id)
    {
        // Ignored outside the Unclaimed tab or while a request is pending.
        if (this.mode != RewardList.Mode.Unclaimed || waitingResponse)
        {
            return;
        }
        
        this.waitingResponse = true;
        UISceneManager.StartIndicator();
        Model.Instance.D.RewardService.Retrieve(new List<long>() { id }, OnDidClaimRewards);
    }

    public void OnReceiveAllTapped()
    {
        // Also ignored for an empty list. Reading Count assumes a list has already been loaded.
        if (this.mode != RewardList.Mode.Unclaimed || waitingResponse || iRewardList.Count == 0)
        {
            return;
        }

        UICommonDialog.Show(
            DMUtility.GetDicMappedString("REWARD_DIALOG_BULK_RECEIPT_DES"), 
            UICommonDialog.ButtonStyle.Negative, 
            DMUtility.GetDicMappedString("REWARD_DIALOG_BULK_RECEIPT_NO"), 
            UICommonDialog.ButtonStyle.Positive, 
            DMUtility.GetDicMappedString("REWARD_DIALOG_BULK_RECEIPT_OK"), 
            (clicked) => 
            { 
                // Any button value other than 1 cancels the bulk claim.
                if (clicked != 1)
                {
                    return;
                }

                // Collects the IDs of every loaded entry, so the bulk claim covers only the
                // current page of up to PageSize rewards.
                var idList = new List<long>(this.iRewardList.Count);
                for (int i = 0; i < this.iRewardList.Count; i++)
                {
                    idList.Add(this.iRewardList[i].ID);
                }
                this.waitingResponse = true;
                UISceneManager.StartIndicator();
                Model.Instance.D.RewardService.Retrieve(idList, OnDidClaimRewards);
            });
    }
    #endregion
    
    public void ClearRewardListCache()
    {
        Model.Instance.D.RewardService.ClearRewardListCache();
    }
    
    protected override void OnActive()
    {
        base.OnActive();
        // None, as set by Show or after a claim, resolves to the Unclaimed tab.
        if (this.mode == RewardList.Mode.None)
        {
            this.mode = RewardList.Mode.Unclaimed;
        }

        // The flag is cleared after SetUp, so later activations keep the current list until Show,
        // OnHiding or a claim sets it again.
        if (this.isOnActiveSetup)
        {
            this.SetUp();
            this.isOnActiveSetup = false;
        }
    }
    
    protected override void OnHiding()
    {
        base.OnHiding();
        this.iRewardList = null;
        this.contentView.Empty();
        // Stays hidden until Populate shows it again for the Unclaimed tab.
        this.receiveAllButton.SetActive(false);

        // 次回表示時にセットアップを有効にしておく
        isOnActiveSetup = true;
        
        if (this.blankListWarning != null)
        {
            ResourceManager.Unspawn(this.blankListWarning);
            this.blankListWarning = null;
        }
    }
        
    private void SetUp()
    {
        switch (this.mode)
        {
            // Keeps the tab toggles in step with mode; None selects neither tab.
            case Mode.Unclaimed: this.unclaimedTab.Value = true; break;
            case Mode.Log: this.logTab.Value = true; break;
        }

        this.page = 0;

        // While a request is pending the view is left as it is, although the tab toggles above
        // already follow the new mode.
        if (this.waitingResponse)
        {
            return;
        }

        this.waitingResponse = true;
        UISceneManager.StartIndicator();

        this.contentView.Empty();

        // The Log tab hides receive-all. For Unclaimed, Populate shows it after the response
        // arrives.
        if (this.mode == RewardList.Mode.Log)
        {
            this.receiveAllButton.SetActive(false);
        }

        IRewardService rewardService = Model.Instance.D.RewardService;
        if (this.mode == RewardList.Mode.Unclaimed)
        {
            this.unclaimedTab.Value = true;
            rewardService.GetNotOpenedList(this.OnResponse, RewardList.PageSize, this.page); 
        }
        else 
        {
            this.logTab.Value = true;
            rewardService.GetOpenedHistory(this.OnResponse, RewardList.PageSize, this.page); 
        }
    }

    private void OnDidClaimRewards(IRewardRetrieveResult result)
    {
        // Mode None combined with isOnActiveSetup at the end makes the next OnActive return to the
        // Unclaimed tab and reload.
        this.mode = Mode.None;
        UISceneManager.Instance.ResourcesUI.RefreshLabels();
        UISceneManager.StopIndicator();
        this.waitingResponse = false;

        // The limit error appears only when the claim failed and nothing was retrieved. That path
        // returns before the reload flag is set. Partial successes still reach the receipt dialog.
        if (result.FailedExistence && result.Retrieved.Count == 0)
        {
            UICommonDialog.Show(
                Model.Instance.D.UIDicMapping.Get("REWARD_ERROR_DIALOG_LIMIT_DES"),
                UICommonDialog.ButtonStyle.Positive,
                Model.Instance.D.UIDicMapping.Get("REWARD_ERROR_DIALOG_LIMIT_OK"));
            return;
        }

        UISceneManager.Instance.AddScreen("Prefabs/Reward/RewardReceiptDialog", new TransitionDialog(), CategoryEnum.Reward,
            (GameObject obj) =>
        {
            obj.GetComponent<RewardReceiptDialog>().Setup(result);
        });
        
        // Set after queuing the dialog, so the next OnActive runs SetUp and fetches the updated
        // list.
        this.isOnActiveSetup = true;
    }

    private void OnResponse(List<IRewardElement> rewardList)
    {
        this.iRewardList = rewardList;

        // The list is stored before Populate, because Populate and the protocol both read
        // iRewardList.
        this.Populate();
        UISceneManager.StopIndicator();

        this.waitingResponse = false;
    }

    private void Populate()
    {
        // An empty result spawns the notice once; a second empty response keeps the existing
        // notice.
        if (this.iRewardList.Count == 0)
        {
            if (this.blankListWarning == null)
            {
                this.blankListWarning = ResourceManager.Spawn("Prefabs/Common/UI/EmptyListNotification", transform, CategoryEnum.Reward);
	            this.blankListWarning.GetComponent<EmptyListNotification>().AdjustPositionAndDepth(this.depthBase, "REWARD_DIALOG_EMPTY");
            }
        }
        else 
        {
            if (this.blankListWarning != null)
            {
                ResourceManager.Unspawn(this.blankListWarning);
                this.blankListWarning = null;
            }
            // Rebuilds the visible cells starting from index 0.
            this.contentView.Populate(0);
        }

        if (this.mode == RewardList.Mode.Unclaimed)
        {
            // The count label comes from the service rather than from the loaded list's length.
            var c = Model.Instance.D.RewardService.GetCountNotOpenedList();
            this.countLabel.text = c.ToString();
            this.receiveAllButton.SetActive(true);
        }
    }
    
    private class RewardListProtocol : JITContentProtocol
    {
        private RewardList parent;
        private UIJITContent listView;

        public RewardListProtocol(RewardList parent, UIJITContent listView)
        {
            this.parent = parent;
            this.listView = listView;
        }

        public override int Len
        {
            get
            {
                // Reads the parent's current list on each call, so the length follows the latest
                // response.
                return parent.IRewardList.Count;
            }
        }

        /// <summary>
        /// 指定番目のセルを生成する.
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>セルのウィジェット</returns>
        public override UIWidget CellAt(int index)
        {
            // 範囲外
            if (this.parent.IRewardList == null || index < 0 || this.parent.IRewardList.Count <= index)
            {
                return null;
            }

            var cellGo = ResourceManager.Spawn("Prefabs/Reward/RewardCell", this.listView.transform, CategoryEnum.Reward);
            var cell = cellGo.GetComponent<RewardCell>();
            cell.Setup(this.parent, this.parent.IRewardList[index]);
            // Shifts each cell so its widget depth sits 4 above DepthBase. For example, base depth
            // 10 and cell depth 3 give a diff of 11, making the cell depth 14. A diff of 0 skips
            // the adjustment.
            int depthDiff = parent.DepthBase.depth + 4 - cell.ThisWidget.depth;
            if (depthDiff != 0)
            {
                NGUIToolsAOE.AdjustDepth(cellGo, depthDiff);
            }
            return cellGo.GetComponent<UIWidget>();
        }

        /// <summary>
        /// 指定番目のセルを回収する.
        /// </summary>
        /// <param name="cell">取り除きたいセル</param>
        public override void Retire(UIWidget cell)
        {
            ResourceManager.Unspawn(cell.gameObject);
        }
    }

    /// <summary>
    /// Preload Command.
    /// 
    /// need
    ///     * Building assetbundle
    ///     * RewardCell prefab
    ///     * list from server
    ///     * thumbnail atlas
    /// </summary>
    private class PreloadCommand : ILoadingIndicatorCommand
    {
        /// <summary>
        /// required counts started jobs and done counts finished ones; isDone compares the two.
        /// </summary>
        int required;
        int done;

        /// <summary>
        /// is job finished yet?
        /// </summary>
        public bool isDone
        {
            get
            {
                return (required == done);
            }
        }

        /// <summary>
        /// actual job
        /// </summary>
        public void Process()
        {
            // Each job increments required before it starts, so done cannot catch up until every
            // counted callback has run. Both lists are fetched with no practical limit.
            required++;
            Model.Instance.D.RewardService.GetNotOpenedList(_ =>
            {
                done++;
            }, limit:int.MaxValue);

            required++;
            Model.Instance.D.RewardService.GetOpenedHistory(_ =>
            {
                done++;
            }, limit:int.MaxValue);

            // When ReserveIfContains returns false, the prefab is requested and counted as a job,
            // and LoadComplete counts it as finished. Otherwise nothing is awaited for it.
            if (!ResourceManager.ReserveIfContains("Prefabs/Reward/RewardCell"))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Reward/RewardCell", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            
            if (!ResourceManager.ReserveIfContains("Prefabs/Reward/RewardReceiptDialog"))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Reward/RewardReceiptDialog", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            
            if (!ResourceManager.ReserveIfContains("Prefabs/Reward/RewardReceiptLine"))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Reward/RewardReceiptLine", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            // Collects building bundles that still need caching, so they can be cached in one call
            // below.
            var list = new LoadList();

            required++;
            // The thumbnail atlas is always counted as a job, with no check for whether it is
            // already loaded.
            LoadThumbnailHelper.Load(() => done++);
            
            // player building assetbundle
            var playerBuildingBundleName = DMUtility.GetBuildingAssetBundleName(null);
            var playerBuildingAtlasName = DMUtility.GetBuildingAtlasName(null);
            var playerBuildingAssetBundlePath = DMUtility.AssetBundlePathOf(playerBuildingBundleName, playerBuildingAtlasName);

            // The player's building atlas (null civilization) and the current civilization's atlas
            // are each counted as a job only when not already present.
            if (!ResourceManager.ReserveIfContains(playerBuildingAssetBundlePath))
            {
                required++;
                // The path is split on the asset-bundle separator into the bundle name at [0] and
                // the asset name at [1].
                var buildingAssetBundle = playerBuildingAssetBundlePath.Split(Constants.separatorAssetBundle.ToCharArray());
                list.Add(new LoadParameter(buildingAssetBundle[0], buildingAssetBundle[1], typeof(GameObject)));
            }

            // civilization assetbundle for system thumnail
            var civilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
            var currentBuildingBundleName = DMUtility.GetBuildingAssetBundleName(civilization);
            var currentBuildingAtlasName = DMUtility.GetBuildingAtlasName(civilization);
            var assetBundlePath = DMUtility.AssetBundlePathOf(currentBuildingBundleName, currentBuildingAtlasName);
            
            if (!ResourceManager.ReserveIfContains(assetBundlePath))
            {
                required++;
                var assetBundle = assetBundlePath.Split(Constants.separatorAssetBundle.ToCharArray());
                list.Add(new LoadParameter(assetBundle[0], assetBundle[1], typeof(GameObject)));
            }
            
            // With nothing to cache, no bundle jobs were counted, so none are awaited.
            if (list.Count > 0)
            {
                ResourceManager.CacheAssetBundle(list.cacheBundleList, CategoryEnum.Reward, (t, n) =>
                {
                    // Maps the cached bundle name back to its LoadParameter, then requests the
                    // asset asynchronously by type. LoadComplete counts each finished load.
                    var param = list.GetParam(n);
                    
                    if (param != null)
                    {
                        if (param.loadType == typeof(GameObject))
                        {
                            ResourceManager.AddLoadRequest<GameObject>(param.assetBundlePath, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, LoadComplete);
                        }
                        else if (param.loadType == typeof(Texture2D))
                        {
                            ResourceManager.AddLoadRequest<Texture2D>(param.assetBundlePath, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, LoadComplete);
                        }
                    }
                });
            }
        }

        private void LoadComplete(Type t, string n)
        {
            done++;
        }
        
        private class LoadList
        {
            private List<LoadParameter> list;
            public IList<string> cacheBundleList;
            
            public LoadList()
            {
                this.list = new List<LoadParameter>();
                this.cacheBundleList = new List<string>();
            }

            public int Count
            {
                get
                {
                    return this.list.Count;
                }
            }
            
            public void Add(LoadParameter param)
            {
                list.Add(param);
                cacheBundleList.Add(param.bundleName);
            }
            
            public LoadParameter GetParam(string cacheBundleName)
            {
                // Matches by substring: the first parameter whose bundle name appears inside
                // cacheBundleName is returned, or null if none does.
                return list.Find((m) => cacheBundleName.Contains(m.bundleName));
            }
        }
        
        private class LoadParameter
        {
            public string bundleName;
            public string assetName;
            public string assetBundlePath;
            public Type loadType;
            
            public LoadParameter(string bundleName, string assetName, Type loadType)
            {
                this.bundleName = bundleName;
                this.assetName = assetName;
                // Joins the names with a pipe; for example, "abc" and "def" give "abc|def".
                this.assetBundlePath = string.Format("{0}|{1}", bundleName, assetName);
                this.loadType = loadType;
            }
        }
    }
}
