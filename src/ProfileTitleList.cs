/*
 * Screen that lists the player's owned titles in a just-in-time scrolling list and lets the player
 * choose one as the profile title. OnShowing reads the owned titles and either builds a
 * ProfileTitleListProtocol, which spawns a ProfileTitleCell for each requested index, or spawns an
 * empty-list notice. Tapping a cell runs a TitleSetCommand through the loading indicator. When the
 * server update callback fires, the command completes, removes a screen and passes the chosen
 * title to the callback given in Setup. OnHidden empties the list and marks every owned title as
 * read. Call Setup before the screen shows, because the protocol copies the callback when it is
 * built.
 */
using System.Collections.Generic;
using Daughters;
using DataModel;
using Sisters;
using UnityEngine;

/// <summary>
/// プロフィール称号選択画面　称号リスト.
/// </summary>
public class ProfileTitleList : UISceneNode
{
	/// <summary>
    /// 称号リストプロトコル.
    /// </summary>
    public class ProfileTitleListProtocol : JITContentProtocol
    {
        private Transform container;

        private IList<PersonTitleMaster> titleList;

        private System.Action<PersonTitleMaster> selectedCallback;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="container">称号セルのコンテナ</param>
        /// <param name="titleList">称号リスト</param>
        /// <param name="selectedCallback">称号選択時コールバック</param>
        public ProfileTitleListProtocol(Transform container, IList<PersonTitleMaster> titleList, System.Action<PersonTitleMaster> selectedCallback)
        {
            this.container = container;
            this.titleList = titleList;
            this.selectedCallback = selectedCallback;
        }

        /// <summary>
        /// 指定番目のセルを生成する.
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>セルのウィジェット</returns>
        public override UIWidget CellAt(int index)
        {
            // Out-of-range indices return null instead of throwing; for a list of 5, index 5
            // returns null.
            if (index < 0 || this.Len <= index)
            {
                return null;
            }

            GameObject cellGo = ResourceManager.Spawn("Prefabs/Profile/ProfileTitleCell", this.container, CategoryEnum.Profile);
            PersonTitleMaster titleMaster = this.titleList[index];
            // A title counts as new until OnHidden marks it read when the screen is hidden.
            bool isNew = !Model.Instance.D.PlayerService.IsTitleRead(titleMaster.id);
            cellGo.GetComponent<ProfileTitleCell>().Setup(titleMaster, isNew, this.OnCellTap);
            return cellGo.GetComponent<UIWidget>();
        }

        /// <summary>
        /// 長さ.
        /// </summary>
        public override int Len
        {
            get { return this.titleList.Count; }
        }

        /// <summary>
        /// 指定番目のセルを回収する.
        /// </summary>
        /// <param name="cell">取り除きたいセル</param>
        public override void Retire(UIWidget cell)
        {
            // Cells come from ResourceManager.Spawn in CellAt, so they go back through Unspawn
            // rather than being destroyed.
            ResourceManager.Unspawn(cell.gameObject);
        }

        private void OnCellTap(PersonTitleMaster title)
        {
            TitleSetCommand command = new TitleSetCommand(title, this.selectedCallback);
            UISceneManager.Instance.ProcessLoadingIndicatorCommand(command);
        }
    }

    /// <summary>
    /// 称号設定command.
    /// </summary>
    public class TitleSetCommand : ILoadingIndicatorCommand
    {
        /// <summary>
        /// The single server callback in Process raises count to 1, and at that point isDone
        /// becomes true.
        /// </summary>
        private int required = 1;

        private int count = 0;

        private PersonTitleMaster title;

        private System.Action<PersonTitleMaster> onUpdated;
        
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="title">プレイヤー称号情報</param>
        /// <param name="onUpdated">称号更新処理</param>
        public TitleSetCommand(PersonTitleMaster title, System.Action<PersonTitleMaster> onUpdated)
        {
            this.title = title;
            this.onUpdated = onUpdated;
        }
        
        /// <summary>
        /// 終了判定.
        /// </summary>
        public bool isDone
        {
            get
            {
                return this.required == this.count;
            }
        }

        /// <summary>
        /// コマンド処理.
        /// </summary>
        public void Process()
        {
            // プロフィール称号IDを更新
            Model.Instance.D.PlayerService.UpdateProfile(null, title.id, () =>
            {
                // Counting first makes the command report done as soon as the update is
                // acknowledged. RemoveScreen runs before the caller's handler receives the newly
                // set title.
                ++this.count;
                
                UISceneManager.Instance.RemoveScreen();

                this.onUpdated(this.title);
            });
        }
    }
    
    [SerializeField]
    private UIWidget depthBase;

    /// <summary>
    /// Set only when the owned list is empty; OnHidden unspawns it and resets it to null.
    /// </summary>
    GameObject blankListWarning;

    [SerializeField]
    private UIJITContent jitContent;

    private IList<PersonTitleMaster> titleList;

    private System.Action<PersonTitleMaster> selectedCallback;
    
    #region Messages
    public override string Name
    {
        get
        {
            return "PROFILE_TITLE_SELECT_MAIN_TITLE";
        }
    }
    
    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.ButtonBack | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; 
        }
    }

    protected override void Awake()
    {
        base.Awake();
        ResourceManager.EnsureCreation();

        // フレンドセルはエフェクト用に使用する為
        ResourceManager.AddLoadRequest("Prefabs/Friend/FriendCell", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
    }
    
    protected override void OnShowing()
    {
        base.OnShowing();

        // Reassigned on every show, so the list reflects the service's owned titles at the time
        // the screen appears.
        this.titleList = Model.Instance.D.PlayerService.OwningTitles;

        if(this.titleList.Count > 0)
        {
            SetUpJitContent();
        }
        else
        {
            this.blankListWarning = ResourceManager.Spawn("Prefabs/Common/UI/EmptyListNotification", transform, CategoryEnum.Profile);
            this.blankListWarning.GetComponent<EmptyListNotification>().AdjustPositionAndDepth(this.depthBase, Model.Instance.D.UIDicMapping.Get("TITLE_ERROR_LIST_BLANK"));
        }
    }
    
    protected override void OnHidden()
    {
        base.OnHidden();
        // The protocol is detached after emptying, so the next show must build a new one in
        // SetUpJitContent.
        this.jitContent.Empty();
        this.jitContent.proto = null;

        // Guards the read-marking loop for a hide with no list loaded.
        if (titleList != null)
        {
            // 所持称号を既読にする
            foreach (var title in this.titleList)
            {
                Model.Instance.D.PlayerService.SetTitleRead(title.id);
            }
        }
        this.titleList = null;

        if (this.blankListWarning != null)
        {
            ResourceManager.Unspawn(this.blankListWarning);
            this.blankListWarning = null;
        }
    }
    #endregion

	/// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="selectedCallback">称号選択時に呼ばれるコールバック</param>
	public void Setup(System.Action<PersonTitleMaster> selectedCallback)
	{
		this.selectedCallback = selectedCallback;
	}
	
	/// <summary>
	/// 称号リストをセットアップ.
	/// </summary>
	private void SetUpJitContent()
	{
        // 称号リストを作成
        this.jitContent.proto = new ProfileTitleListProtocol(this.jitContent.transform, this.titleList, this.selectedCallback);
		
		// オーナーの称号位置の番目から表示させる
		int idx = 0;
		// Starts the list at the equipped title: if it is third in the list, idx becomes 2 and
		// Populate starts there. If no title matches, idx stays 0.
		foreach (var title in this.titleList)
		{
			if (title.id == Model.Instance.D.PlayerService.TitleID)
			{
				idx = this.titleList.IndexOf(title);
				break;
			}
		}

		this.jitContent.Populate(idx);
	}

}
