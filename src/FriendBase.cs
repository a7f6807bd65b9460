/*
 * Friend screen with four tabs: the player's friends, requests the player sent, requests sent to
 * the player, and a visitor footprint log. On each showing the four lists are cleared and fetched
 * again in parallel through FriendService, and the selected tab's click handler runs only once all
 * four callbacks have arrived, so every handler may assume its list is loaded. A tab handler
 * records the tab, rebuilds the VerticalList through Reset, which pulls cells on demand from
 * GetItem, and sets up the bulk button. That button offers reject-all on the incoming tab and
 * withdraw-all on the sent tab, and buttonState guards it against repeat taps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FriendBase : UISceneNode
{
    public enum Tab
    {
        FRIEND,
        REQUESTED,
        APPROVAL,
        LOG
    }

    /// <summary>
    /// Drives GetItem, GetEmptyNotificationKey and the tab handler run after each fetch; Setup sets
    /// it before showing and each tab handler sets it again.
    /// </summary>
    private Tab selectedTab = Tab.FRIEND;

    [SerializeField]
    private UIButton friendTabButton;
    [SerializeField]
    private UILabelAOE friendTabLabelAOE;

    [SerializeField]
    private UIButton requestedTabButton;
    [SerializeField]
    private UILabelAOE requestedTabLabelAOE;

    [SerializeField]
    private UIButton applovalTabButton;
    [SerializeField]
    private UILabelAOE applovalTabLabelAOE;

    [SerializeField]
    private UIButton logBookTabButton;
    [SerializeField]
    private UILabelAOE logBookTabLabelAOE;

    [SerializeField]
    private UILabel friendNumLabel;
    [SerializeField]
    private VerticalList verticalListView;

    private Dictionary<int, IList<object>> friendsLists = null;

    /// <summary>
    /// Filled only by ApiRequest's callbacks and null from OnShowing until the matching reply
    /// arrives, so any code reading Count must run after ApiRequest's completion callback.
    /// </summary>
    private List<Sisters.FriendWithPersonInfo> friendList = null;
    private List<Sisters.FriendRequestWithPersonInfo> friendRequestList = null;
    private List<Sisters.FriendRequestWithPersonInfo> friendApprovalList = null;
    private List<Sisters.VisitorFootprintWithPersonInfo> friendLogBookList = null;

    /// <summary>
    /// Empty-list notice spawned by Reset when the count is zero; Reset unspawns the previous one
    /// first, so at most one exists at a time.
    /// </summary>
    private GameObject blankListWarning = null;
    /// <summary>
    /// UIWidget of this object, fetched on the first empty-list Reset, kept afterwards, and passed
    /// to the notice for position and depth.
    /// </summary>
    private UIWidget depthBase = null;

    #region ALL_REJECT_AND_WITHDRAW

    /// <summary>
    /// Sprite names plus localization keys looked up through UIDicMapping for the bulk button and
    /// its confirm and completion dialogs; reject applies to the incoming tab and withdraw to the
    /// sent tab.
    /// </summary>
    private const string RejectSpriteName = "icon-square-all-reject";
    private const string RejectKey = "FRIEND_PENDING_LIST_ALL_REJECT";
    private const string RejectConfirmKey = "FRIEND_DIALOG_CONFIRM_ALL_REJECT_DES";
    private const string RejectConfirmOkKey = "FRIEND_DIALOG_CONFIRM_ALL_REJECT_OK";
    private const string RejectConfirmNoKey = "FRIEND_DIALOG_CONFIRM_ALL_REJECT_NO";
    private const string RejectCompleteKey = "FRIEND_DIALOG_COMPLETE_ALL_REJECT_DES";
    private const string RejectCompleteOkKey = "FRIEND_DIALOG_COMPLETE_ALL_REJECT_OK";

    private const string WithdrawSpriteName = "icon-square-all-withdraw";
    private const string WithdrawKey = "FRIEND_APPLYING_LIST_ALL_WITHDRAW";
    private const string WithdrawConfirmKey = "FRIEND_DIALOG_CONFIRM_ALL_WITHDRAW_DES";
    private const string WithdrawConfirmOkKey = "FRIEND_DIALOG_CONFIRM_ALL_WITHDRAW_OK";
    private const string WithdrawConfirmNoKey = "FRIEND_DIALOG_CONFIRM_ALL_WITHDRAW_NO";
    private const string WithdrawCompleteKey = "FRIEND_DIALOG_COMPLETE_ALL_WITHDRAW_DES";
    private const string WithdrawCompleteOkKey = "FRIEND_DIALOG_COMPLETE_ALL_WITHDRAW_OK";

    public enum ButtonType
    {
        None,
        Reject,
        Withdraw
    }

    public enum ButtonState
    {
        Enable,
        Disable
    }

    /// <summary>
    /// Root of the bulk button; SetButtonType hides it for None.
    /// </summary>
    [SerializeField]
    private GameObject buttonObj;
    [SerializeField]
    private UISprite buttonIcon;
    [SerializeField]
    private UILocalizeAOE buttonLocalize;
    [SerializeField]
    private UIEffectButton button;

    /// <summary>
    /// Set to Disable on the first tap of either bulk button and back to Enable when the confirm
    /// dialog is declined or the completion dialog is acknowledged, so a second tap in between
    /// returns at once.
    /// </summary>
    private ButtonState buttonState = ButtonState.Enable;

    #endregion

    public override string Name
    {
        get { return "FRIEND_LIST_MAIN_TITLE"; }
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

    /// <summary>
    /// Default close handler registered in Awake: pops this screen, drops the fetched lists and
    /// retires the list cells, so a later showing starts empty until ApiRequest refills it.
    /// </summary>
    private void ButtonCloseOverride()
    {
        UISceneManager.Instance.RemoveScreen(false);

        friendList = null;
        friendRequestList = null;
        friendApprovalList = null;
        friendLogBookList = null;
        verticalListView.RetireAllItems();
        verticalListView.CleanUpLinks();
    }

    protected override void Awake()
    {
        base.Awake();
        // Registered with += here; Setup later replaces it by plain assignment.
        buttonCloseOverride += this.ButtonCloseOverride;

        ResourceManager.EnsureCreation();
        // The cell prefab is loaded synchronously up front so GetItem can spawn cells without
        // waiting.
        ResourceManager.AddLoadRequest("Prefabs/Friend/FriendCell", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);

        // As it scrolls, the list asks GetItem for neighbouring cells.
        verticalListView.SetItemRequestHandler(this.GetItem);
    }

    protected override void OnShowing()
    {
        base.OnShowing();
        // Lists are nulled before the fetch so data from an earlier showing is never mixed with
        // fresh data.
        friendList = null;
        friendRequestList = null;
        friendApprovalList = null;
        friendLogBookList = null;
        // Tab handlers read their list's Count, so they are called only from this completion
        // callback.
        ApiRequest(() =>
        {
            switch (selectedTab)
            {
            case Tab.FRIEND:
                OnFriendTabClick();
                break;
            case Tab.REQUESTED:
                OnRequestedTabClick();
                break;
            case Tab.APPROVAL:
                OnApprovalTabClick();
                break;
            case Tab.LOG:
                OnLogBookTabClick();
                break;
            }
        });
    }

    /// <summary>
    /// Chooses the tab opened on the next showing and replaces the close behaviour: the plain
    /// assignment discards the handler Awake added, so closing unwinds the scene stack to its root
    /// and ButtonCloseOverride's clearing does not run.
    /// </summary>
    public void Setup(Tab tab = Tab.FRIEND)
    {
        selectedTab = tab;

        // コントロールタブから来た場合
        buttonCloseOverride = () =>
            {
                UISceneManager.Instance.RemoveUntilRoot(true, false);
            };
    }

    /// <summary>
    /// Starts four FriendService requests and runs callback once after all four have answered, in
    /// any order. getListNum is a local captured by all four closures, so each call has its own
    /// counter. Example: if the footprint reply comes first and the friend list last, the counter
    /// goes 1, 2, 3, 4 and callback runs inside the friend-list closure. If any request never
    /// answers, callback never runs.
    /// </summary>
    private void ApiRequest(Action callback)
    {
		int getListNum = 0;

        // 自分のフレンドリスト
        Model.Instance.D.FriendService.GetFriendList((friendList) =>
        {
            // Each reply is copied into a new List held by this screen.
            this.friendList = new List<Sisters.FriendWithPersonInfo>(friendList);

			getListNum++;
			if(getListNum == 4)
			{
				callback();
			}
        });

        // 自分がフレンド申請したリスト
        Model.Instance.D.FriendService.GetFriendRequestsFromMe((friendRequestList) =>
        {
            this.friendRequestList = new List<Sisters.FriendRequestWithPersonInfo>(friendRequestList);

			getListNum++;
			if(getListNum == 4)
			{
				callback();
			}
        });

        // 自分にフレンド申請してきたリスト
        Model.Instance.D.FriendService.GetFriendRequestsToMe((friendApprovalList) =>
        {
            this.friendApprovalList = new List<Sisters.FriendRequestWithPersonInfo>(friendApprovalList);

			getListNum++;
			if(getListNum == 4)
			{
				callback();
			}
        });

        // 足あとリスト
        Model.Instance.D.FriendService.GetFootprintList((friendLogBookList) =>
        {
            this.friendLogBookList = new List<Sisters.VisitorFootprintWithPersonInfo>(friendLogBookList);

			getListNum++;
			if(getListNum == 4)
			{
				callback();
			}
        });
    }

    /// <summary>
    /// Item source for VerticalList: id is the neighbouring cell's 1-based index and direction the
    /// step, so the wanted cell is id + direction. Returning null tells the list there is no cell
    /// that way, and the valid range is 1 to the selected list's Count. Example: with three
    /// friends, GetItem(3, 1) asks for 4 and gets null, while GetItem(2, -1) gets cell 1 showing
    /// friendList[0].
    /// </summary>
    private VerticalListItem GetItem(int id, int direction)
    {
        var index = id + direction;

        switch (selectedTab)
        {
        // フレンドリスト表示
        case Tab.FRIEND:
            if(index < 1 || friendList.Count < index)
            {
                return null;
            }
            break;
        case Tab.REQUESTED:
            if(index < 1 || friendRequestList.Count < index)
            {
                return null;
            }
            break;
        case Tab.APPROVAL:
            if (index < 1 || friendApprovalList.Count < index)
            {
                return null;
            }
            break;
        case Tab.LOG:
            if (index < 1 || friendLogBookList.Count < index)
            {
                return null;
            }
            break;
        }

        // Cells are spawned under the list's transform and named by their 1-based index; the data
        // index passed to the cell is zero-based.
        var vob = ResourceManager.Spawn("Prefabs/Friend/FriendCell", verticalListView.cachedTransform, Daughters.CategoryEnum.Friend, true);
        var vli = vob.GetComponent<VerticalListItem>();
        vli.Initialize(index, string.Format("FriendCell{0}", index), true);

        FriendCell cell = vli.GetComponent<FriendCell>();
        switch (selectedTab)
        {
        case Tab.FRIEND:
            cell.SetupFriend(index - 1, friendList[index - 1]);
            break;
        case Tab.REQUESTED:
            cell.SetupApply(index - 1, friendRequestList[index - 1]);
            break;
        case Tab.APPROVAL:
            cell.SetupApproval(index - 1, friendApprovalList[index - 1]);
            break;
        case Tab.LOG:
            cell.SetupLogBook(index - 1, friendLogBookList[index - 1]);
            break;
        }

        return vli;
    }

    /// <summary>
    /// Every tab handler keeps the same order: set selectedTab first, because Reset's GetItem call
    /// and the empty-notice key read it, then rebuild the list, highlight one tab sprite, refresh
    /// the count label and choose the bulk button.
    /// </summary>
    public void OnFriendTabClick()
    {
        selectedTab = Tab.FRIEND;
        Reset(friendList.Count);

        friendTabButton.normalSprite = "btn-tab-selected";
        requestedTabButton.normalSprite = "btn-tab";
        applovalTabButton.normalSprite = "btn-tab";
        logBookTabButton.normalSprite = "btn-tab";

        SetFriendNum();

        SetButtonType(ButtonType.None);
    }

    public void OnRequestedTabClick()
    {
        selectedTab = Tab.REQUESTED;
        Reset(friendRequestList.Count);

        friendTabButton.normalSprite = "btn-tab";
        requestedTabButton.normalSprite = "btn-tab-selected";
        applovalTabButton.normalSprite = "btn-tab";
        logBookTabButton.normalSprite = "btn-tab";

        SetFriendNum();

        // Withdraw-all is offered only when at least one sent request exists.
        if (0 < friendRequestList.Count)
        {
            SetButtonType(ButtonType.Withdraw);
        }
        else
        {
            SetButtonType(ButtonType.None);
        }
    }

    public void OnApprovalTabClick()
    {
        selectedTab = Tab.APPROVAL;
        Reset(friendApprovalList.Count);

        friendTabButton.normalSprite = "btn-tab";
        requestedTabButton.normalSprite = "btn-tab";
        applovalTabButton.normalSprite = "btn-tab-selected";
        logBookTabButton.normalSprite = "btn-tab";

        SetFriendNum();

        // Reject-all appears only while some incoming request is pending; after RejectAllRequest
        // clears the list, this same call hides the button.
        if (0 < friendApprovalList.Count)
        {
            SetButtonType(ButtonType.Reject);
        }
        else
        {
            SetButtonType(ButtonType.None);
        }
    }

    public void OnLogBookTabClick()
    {
        selectedTab = Tab.LOG;
        Reset(friendLogBookList.Count);

        friendTabButton.normalSprite = "btn-tab";
        requestedTabButton.normalSprite = "btn-tab";
        applovalTabButton.normalSprite = "btn-tab";
        logBookTabButton.normalSprite = "btn-tab-selected";

        SetFriendNum();

        SetButtonType(ButtonType.None);
    }

    /// <summary>
    /// The current count is always taken from friendList, whatever tab is selected.
    /// </summary>
    public void SetFriendNum()
    {
        int cur = friendList.Count;
        int max = 0;
        string str = string.Format("{0}/{1}", cur, max);
        friendNumLabel.text = str;
    }

    /// <summary>
    /// Rebuilds the list for the selected tab: removes any previous empty notice, retires all
    /// cells, seeds the list with cell 1 at the origin so GetItem can grow it from there, and, when
    /// cnt is zero, spawns a new notice whose key comes from GetEmptyNotificationKey. cnt is used
    /// only for this empty check; GetItem reads the list counts itself.
    /// </summary>
    public void Reset(int cnt = 0)
    {
        if (null != this.blankListWarning)
        {
            ResourceManager.Unspawn(this.blankListWarning);
            this.blankListWarning = null;
        }

        verticalListView.RetireAllItems();
        verticalListView.CleanUpLinks();
        // GetItem(1, 0) returns null for an empty list, so nothing is added then.
        var orgin = this.GetItem(1, 0);
        if (null != orgin)
        {
            verticalListView.AddFirstItem(orgin);
            orgin.MoveTo(Vector3.zero);
        }

        if (cnt == 0)
        {
            string key = this.GetEmptyNotificationKey();
            // depthBase is fetched from this object once and kept for later calls.
            if (this.depthBase == null)
            {
                this.depthBase = this.GetComponent<UIWidget>();
            }
            else
            {
                key = Model.Instance.D.UIDicMapping.Get(key);
            }

            this.blankListWarning = ResourceManager.Spawn("Prefabs/Common/UI/EmptyListNotification", this.transform, Daughters.CategoryEnum.Friend, true);
            this.blankListWarning.GetComponent<EmptyListNotification>().AdjustPositionAndDepth(this.depthBase, key, true);
        }
    }

    /// <summary>
    /// First step of reject-all: locks buttonState, then asks for confirmation. Positive goes on to
    /// RejectAllRequest, which keeps the lock until its completion dialog; Negative unlocks.
    /// </summary>
    private void OnAllRejectButtonClicked()
    {
        if (buttonState == ButtonState.Disable)
        {
            return;
        }
        buttonState = ButtonState.Disable;

        string message = Model.Instance.D.UIDicMapping.Get(RejectConfirmKey);
        string okLabel = Model.Instance.D.UIDicMapping.Get(RejectConfirmOkKey);
        string ngLabel = Model.Instance.D.UIDicMapping.Get(RejectConfirmNoKey);

        UICommonDialog.Show(
            message,
            okLabel,
            ngLabel,
            null,
            UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative,
            (t) =>
            {
                if (t == UICommonDialog.ButtonType.Positive)
                {
                    this.RejectAllRequest();
                }
                if (t == UICommonDialog.ButtonType.Negative)
                {
                    buttonState = ButtonState.Enable;
                }
            }
        );
    }

    /// <summary>
    /// Same flow as OnAllRejectButtonClicked, but for withdrawing every sent request; SetButtonType
    /// refers to this method by its name as a string.
    /// </summary>
    private void OnAllWithdwawButtonClicked()
    {
        if (buttonState == ButtonState.Disable)
        {
            return;
        }
        buttonState = ButtonState.Disable;

        string message = Model.Instance.D.UIDicMapping.Get(WithdrawConfirmKey);
        string okLabel = Model.Instance.D.UIDicMapping.Get(WithdrawConfirmOkKey);
        string ngLabel = Model.Instance.D.UIDicMapping.Get(WithdrawConfirmNoKey);

        UICommonDialog.Show(
            message,
            okLabel,
            ngLabel,
            null,
            UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative,
            (t) =>
            {
                if (t == UICommonDialog.ButtonType.Positive)
                {
                    this.WithdrawAllRequest();
                }
                if (t == UICommonDialog.ButtonType.Negative)
                {
                    buttonState = ButtonState.Enable;
                }
            }
        );
    }

    /// <summary>
    /// Sends every RequestID of the incoming list in one RejectFriendRequest call. On success the
    /// local list is cleared and OnApprovalTabClick runs again, which selects that tab, shows the
    /// empty notice and hides the button; buttonState returns to Enable only when the completion
    /// dialog's Positive button is pressed.
    /// </summary>
    private void RejectAllRequest()
    {
        List<long> reqIdList = new List<long>();
        foreach (Sisters.FriendRequestWithPersonInfo info in friendApprovalList)
        {
            reqIdList.Add(info.RequestID);
        }
        Model.Instance.D.FriendService.RejectFriendRequest(reqIdList, () =>
        {
            friendApprovalList.Clear();
            OnApprovalTabClick();

            string message = Model.Instance.D.UIDicMapping.Get(RejectCompleteKey);
            string okLabel = Model.Instance.D.UIDicMapping.Get(RejectCompleteOkKey);

            UICommonDialog.Show(
                message,
                okLabel,
                null,
                null,
                UICommonDialog.ButtonType.Positive,
                (t) =>
                {
                    if (t == UICommonDialog.ButtonType.Positive)
                    {
                        buttonState = ButtonState.Enable;
                    }
                }
            );
        });
    }

    /// <summary>
    /// Mirror of RejectAllRequest for friendRequestList through WithdrawFriendRequest; on success
    /// OnRequestedTabClick rebuilds the sent tab as empty.
    /// </summary>
    private void WithdrawAllRequest()
    {
        List<long> reqIdList = new List<long>();
        foreach (Sisters.FriendRequestWithPersonInfo info in friendRequestList)
        {
            reqIdList.Add(info.RequestID);
        }
        Model.Instance.D.FriendService.WithdrawFriendRequest(reqIdList, () =>
        {
            friendRequestList.Clear();
            OnRequestedTabClick();

            string message = Model.Instance.D.UIDicMapping.Get(WithdrawCompleteKey);
            string okLabel = Model.Instance.D.UIDicMapping.Get(WithdrawCompleteOkKey);
    
            UICommonDialog.Show(
                message,
                okLabel,
                null,
                null,
                UICommonDialog.ButtonType.Positive,
                (t) => {
                    if(t == UICommonDialog.ButtonType.Positive)
                    {   
                        buttonState = ButtonState.Enable;
                    }
                }
            );
        });
    }

    /// <summary>
    /// Clears onEffectFinished before adding, so the button carries at most one handler.
    /// EventDelegate binds the handler by its method name as a string, so renaming
    /// OnAllRejectButtonClicked or OnAllWithdwawButtonClicked breaks the binding without a compile
    /// error.
    /// </summary>
    private void SetButtonType(ButtonType type)
    {
        switch (type)
        {
            case ButtonType.None:
                this.button.onEffectFinished.Clear();
                this.buttonObj.SetActive(false);
                break;

            case ButtonType.Reject:
                this.button.onEffectFinished.Clear();
                this.button.onEffectFinished.Add(new EventDelegate(this, "OnAllRejectButtonClicked"));
                this.buttonObj.SetActive(true);
                this.buttonIcon.spriteName = RejectSpriteName;
                this.buttonLocalize.Key = RejectKey;
                break;

            case ButtonType.Withdraw:
                this.button.onEffectFinished.Clear();
                this.button.onEffectFinished.Add(new EventDelegate(this, "OnAllWithdwawButtonClicked"));
                this.buttonObj.SetActive(true);
                this.buttonIcon.spriteName = WithdrawSpriteName;
                this.buttonLocalize.Key = WithdrawKey;
                break;
        }
    }

    /// <summary>
    /// Maps the selected tab to the localization key of its empty-list message; string.Empty is
    /// returned only for a value outside the four tabs.
    /// </summary>
    private string GetEmptyNotificationKey()
    {
        switch (this.selectedTab)
        {
            case Tab.FRIEND:
                return "FRIEND_ERROR_BLANK_FRIEND_LIST_DES";
            case Tab.REQUESTED:
                return "FRIEND_ERROR_BLANK_APPLYING_LIST_DES";
            case Tab.APPROVAL:
                return "FRIEND_ERROR_BLANK_PENDING_LIST_DES";
            case Tab.LOG:
                return "FRIEND_ERROR_BLANK_TRACE_LIST_DES";
        }
        return string.Empty;
    }
}
