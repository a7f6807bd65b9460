/*
 * Shows one of four views of the player's shop records: the gem purchase log, the gem usage log,
 * the current gem balance, or the shop purchase log. Tab handlers call ChangeCategory, which
 * switches the visible objects, re-anchors the scroll area, starts the loading indicator and asks
 * the purchase or shop service for data. The reply callback stores the list, then either fills the
 * just-in-time list or shows an empty-list notice, and stops the indicator. The nested protocol
 * builds rows from displayType and the stored list, so rows follow the current category.
 */
using System;
using System.Collections.Generic;
using DataModel;
using UnityEngine;

public class ShopBuyHistory : UISceneNode {
    [SerializeField]
    private UIJITContent cellList;
    [SerializeField]
    private UIPanelMod scrollWidget;
    [SerializeField]
    private GameObject goButton;
    [SerializeField]
    private GameObject container;
    [SerializeField]
    private UIRect balanceArea;
    [SerializeField]
    private UIWidget baseDepth;
    [SerializeField]
    private Transform parentTab;
    [SerializeField]
    private UITab gainTab;
    [SerializeField]
    private UITab usageTab;
    [SerializeField]
    private UITab holdingsTab;
    /// <summary>
    /// Current view. Callers set it through DisplayType before showing to choose the first
    /// category, and ChangeCategory compares against it to skip reloading the same view.
    /// </summary>
    private ShopBuyHistory.DisplayCategory displayType;
    /// <summary>
    /// Balance panel. It is spawned lazily on the first category change, reused after that, and
    /// returned to the pool in OnUnspawn.
    /// </summary>
    private GameObject holdingsObject;
    /// <summary>
    /// Last reply for each request. These lists stay across tab switches and are replaced only when
    /// their own category is fetched again.
    /// </summary>
    private IList<IGainMoneyLog> iGainMoneyLogs;
    private IList<IConsumeMoneyLog> iConsumeMoneyLogs;
    private IList<IShopBuyingLog> iShopBuyingLogs;
    /// <summary>
    /// Empty-list notice. It is spawned on demand and unspawned by ChangeCategory before each load.
    /// </summary>
    private GameObject blankListWarning;

    public ShopBuyHistory.DisplayCategory DisplayType {
      get {
        return this.displayType;
      }
      set {
        this.displayType = value;
      }
    }

    /// <summary>
    /// Row count for the list view. It uses the stored list that matches displayType, and gives 0
    /// before that list arrives or for Holdings and Undefined, which have no rows.
    /// </summary>
    public int CategoryListcount {
      get {
        if (this.displayType == ShopBuyHistory.DisplayCategory.GemPurchase && this.iGainMoneyLogs != null)
          return this.iGainMoneyLogs.Count;
        if (this.displayType == ShopBuyHistory.DisplayCategory.GemUsage && this.iConsumeMoneyLogs != null)
          return this.iConsumeMoneyLogs.Count;
        if (this.displayType == ShopBuyHistory.DisplayCategory.ShopHistory && this.iShopBuyingLogs != null)
          return this.iShopBuyingLogs.Count;
        return 0;
      }
    }

    public IList<IGainMoneyLog> IGainMoneyLogs {
      get {
        return this.iGainMoneyLogs;
      }
    }

    public IList<IConsumeMoneyLog> IConsumeMoneyLogs {
      get {
        return this.iConsumeMoneyLogs;
      }
    }

    public IList<IShopBuyingLog> IShopBuyingLogs {
      get {
        return this.iShopBuyingLogs;
      }
    }

    protected override void Awake() {
      base.Awake();
      // The protocol must be installed before any Populate call, because the list view asks it for
      // Len and for cells.
      this.cellList.proto = (JITContentProtocol) new ShopBuyHistory.ShopBuyHistoryProtocol(this, this.cellList);
    }

    public override string Name {
      get {
        // Title localization key. Shop history has its own title, and every other value, including
        // Undefined, uses the gem history title.
        return this.displayType == ShopBuyHistory.DisplayCategory.ShopHistory ? "BUY_HISTORY_SHOP_HISTORY_TITLE" : "BUY_HISTORY_GEM_HISTORY_TITLE";
      }
    }

    public override UISceneAttributes Attributes {
      get {
        return UISceneAttributes.ButtonBack | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
      }
    }

    public void OnReceiptHistoryClick() {
      this.ChangeCategory(ShopBuyHistory.DisplayCategory.GemPurchase);
    }

    public void OnUseHistoryClick() {
      this.ChangeCategory(ShopBuyHistory.DisplayCategory.GemUsage);
    }

    public void OnHoldingsClick() {
      this.ChangeCategory(ShopBuyHistory.DisplayCategory.Holdings);
    }

    /// <summary>
    /// Leaves this scene by removing the top screen instead of switching category.
    /// </summary>
    public void OnShopClick() {
      UISceneManager.Instance.RemoveScreen(false);
    }

    protected override void OnShowing() {
      base.OnShowing();
      this.ShowScreen();
    }

    protected override void OnHidden() {
      base.OnHidden();
      this.HideScreen();
    }

    public override void OnUnspawn() {
      base.OnUnspawn();
      // The balance panel goes back to the pool and the reference is cleared, so a reused scene
      // spawns a new one in ChangeCategory.
      if ((UnityEngine.Object) this.holdingsObject != (UnityEngine.Object) null)
        ResourceManager.Unspawn(this.holdingsObject);
      this.holdingsObject = (GameObject) null;
    }

    private void ShowScreen() {
      // displayType may already hold the wanted category, either set through DisplayType or left
      // over from the last show. Resetting it to Undefined first gets past ChangeCategory's
      // equality check, so the data is fetched on every show.
      ShopBuyHistory.DisplayCategory category = this.displayType;
      this.displayType = ShopBuyHistory.DisplayCategory.Undefined;
      this.ChangeCategory(category);
    }

    private void HideScreen() {
      // Clears every tab and hides all views and rows, so the next show starts from a blank state.
      this.gainTab.Value = false;
      this.usageTab.Value = false;
      this.holdingsTab.Value = false;
      this.holdingsObject.SetActive(false);
      this.cellList.gameObject.SetActive(false);
      this.goButton.SetActive(false);
      this.container.SetActive(false);
      this.cellList.Empty();
    }

    private void ChangeCategory(ShopBuyHistory.DisplayCategory category) {
      // Selecting the current category again does nothing: no request is sent and the rows are not
      // rebuilt.
      if (this.displayType == category)
        return;
      this.displayType = category;
      // Spawned once and anchored to balanceArea with zero offsets, so it fills that area.
      if ((UnityEngine.Object) this.holdingsObject == (UnityEngine.Object) null) {
        this.holdingsObject = ResourceManager.Spawn("Prefabs/Shop/ShopHistoryHoldings", this.transform, Daughters.CategoryEnum.Shop, true);
        this.holdingsObject.GetComponent<UIWidget>().SetAnchor(this.balanceArea.gameObject, 0, 0, 0, 0);
      }
      // The old notice and rows are removed before the request, because the callback fills them
      // again or shows the notice again.
      this.ClearBlankNortification();
      this.cellList.Empty();
      // Holdings shows only the balance panel, and every other category shows the list and its
      // container. goButton is hidden only for shop history.
      this.holdingsObject.SetActive(category == ShopBuyHistory.DisplayCategory.Holdings);
      this.cellList.gameObject.SetActive(category != ShopBuyHistory.DisplayCategory.Holdings);
      this.goButton.SetActive(category != ShopBuyHistory.DisplayCategory.ShopHistory);
      this.container.SetActive(category != ShopBuyHistory.DisplayCategory.Holdings);
      // Only the selected tab is set true here; the others are not set false in this method.
      // ShopHistory has no tab.
      switch (this.displayType) {
        case ShopBuyHistory.DisplayCategory.GemPurchase:
          this.gainTab.Value = true;
          break;
        case ShopBuyHistory.DisplayCategory.GemUsage:
          this.usageTab.Value = true;
          break;
        case ShopBuyHistory.DisplayCategory.Holdings:
          this.holdingsTab.Value = true;
          break;
      }
      // With no tab row for ShopHistory, the scroll top is anchored 56 units below the top of
      // baseDepth (relative 1). The other categories anchor 16 units below the bottom of parentTab
      // (relative 0).
      UIRect.AnchorPoint topAnchor = this.scrollWidget.topAnchor;
      if (category == ShopBuyHistory.DisplayCategory.ShopHistory) {
        topAnchor.target = this.baseDepth.transform;
        topAnchor.relative = 1f;
        topAnchor.absolute = -56;
      }
      else {
        topAnchor.target = this.parentTab;
        topAnchor.relative = 0.0f;
        topAnchor.absolute = -16;
      }
      // The indicator stays up until the callback for the chosen request calls StopIndicator.
      UISceneManager.StartIndicator(true);
      // Each service call answers through its own callback. Because each callback writes only its
      // own list, a late reply cannot overwrite another category's data.
      switch (category) {
        case ShopBuyHistory.DisplayCategory.GemPurchase:
          Model.Instance.D.PurchaseService.GetGainLogs(new System.Action<IList<IGainMoneyLog>>(this.GetGemPurchaseLog));
          break;
        case ShopBuyHistory.DisplayCategory.GemUsage:
          Model.Instance.D.PurchaseService.GetConsumeLogs(new System.Action<IList<IConsumeMoneyLog>>(this.GetGemUsageLog));
          break;
        case ShopBuyHistory.DisplayCategory.Holdings:
          Model.Instance.D.PurchaseService.GetMoneyBalance(new System.Action<IMoneyBalance>(this.GetHoldingsLog));
          break;
        case ShopBuyHistory.DisplayCategory.ShopHistory:
          Model.Instance.D.ShopService.GetLogs(new System.Action<IList<IShopBuyingLog>>(this.GetShopUsageLog));
          break;
      }
    }

    /// <summary>
    /// Stores the gem purchase log, then builds rows from index 0, or shows the purchase-specific
    /// empty notice when the list has no entries.
    /// </summary>
    private void GetGemPurchaseLog(IList<IGainMoneyLog> list) {
      this.iGainMoneyLogs = list;
      if (list.Count > 0)
        this.cellList.Populate(0, 0.0f, 0.0f);
      else
        this.ShowBlankNortification("SHOP_ERROR_BLANK_BUY_GEM_LOG");
      UISceneManager.StopIndicator();
    }

    /// <summary>
    /// Stores the gem usage log, then builds rows or shows the usage-specific empty notice.
    /// </summary>
    private void GetGemUsageLog(IList<IConsumeMoneyLog> list) {
      this.iConsumeMoneyLogs = list;
      if (list.Count > 0)
        this.cellList.Populate(0, 0.0f, 0.0f);
      else
        this.ShowBlankNortification("SHOP_ERROR_BLANK_USE_GEM_LOG");
      UISceneManager.StopIndicator();
    }

    /// <summary>
    /// Stores the shop log, then builds rows or shows the shop-specific empty notice.
    /// </summary>
    private void GetShopUsageLog(IList<IShopBuyingLog> list) {
      this.iShopBuyingLogs = list;
      if (list.Count > 0)
        this.cellList.Populate(0, 0.0f, 0.0f);
      else
        this.ShowBlankNortification("SHOP_ERROR_BLANK_SHOP_LOG");
      UISceneManager.StopIndicator();
    }

    private void GetHoldingsLog(IMoneyBalance balance) {
      // The balance goes straight to the panel component; no list rows are used for this category.
      this.holdingsObject.GetComponent<ShopHistoryHoldings>().Setup(balance);
      UISceneManager.StopIndicator();
    }

    private void ShowBlankNortification(string DicKey) {
      // Spawned only when absent. Each call then positions it relative to baseDepth and sets its
      // text from the given localization key.
      if (null == (UnityEngine.Object) this.blankListWarning)
        this.blankListWarning = ResourceManager.Spawn("Prefabs/Common/UI/EmptyListNotification", this.transform, Daughters.CategoryEnum.Shop, true);
      this.blankListWarning.GetComponent<EmptyListNotification>().AdjustPositionAndDepth((UIWidget) this.baseDepth, DicKey, true);
    }

    private void ClearBlankNortification() {
      // Returns early when no notice exists; otherwise the notice is unspawned and the reference
      // cleared so the next notice is spawned fresh.
      if (!((UnityEngine.Object) this.blankListWarning != (UnityEngine.Object) null))
        return;
      ResourceManager.Unspawn(this.blankListWarning);
      this.blankListWarning = (GameObject) null;
    }

    /// <summary>
    /// Adapter the just-in-time list uses to count, build and retire rows. It reads the owner's
    /// current category and lists each time it is asked.
    /// </summary>
    private class ShopBuyHistoryProtocol : JITContentProtocol {
      private ShopBuyHistory parent;
      private UIJITContent listView;

      public ShopBuyHistoryProtocol(ShopBuyHistory parent, UIJITContent listView) {
        this.parent = parent;
        this.listView = listView;
      }

      public override int Len {
        get {
          return this.parent.CategoryListcount;
        }
      }

      public override UIWidget CellAt(int index) {
        // An out-of-range index returns null. When Len is 0, every index is out of range.
        if (index < 0 || this.Len <= index)
          return (UIWidget) null;
        // Each row is a new pooled spawn under the list view; Retire returns it to the pool.
        GameObject gameObject = ResourceManager.Spawn("Prefabs/Shop/ShopHistoryCell", this.listView.transform, Daughters.CategoryEnum.Shop, true);
        ShopHistoryCell component = gameObject.GetComponent<ShopHistoryCell>();
        // The source list is chosen by the current category. For any other category the cell is
        // returned without Setup.
        if (this.parent.displayType == ShopBuyHistory.DisplayCategory.GemPurchase)
          component.Setup(this.parent.IGainMoneyLogs[index]);
        else if (this.parent.displayType == ShopBuyHistory.DisplayCategory.GemUsage)
          component.Setup(this.parent.IConsumeMoneyLogs[index]);
        else if (this.parent.displayType == ShopBuyHistory.DisplayCategory.ShopHistory)
          component.Setup(this.parent.IShopBuyingLogs[index]);
        return gameObject.GetComponent<UIWidget>();
      }

      public override void Retire(UIWidget cell) {
        ResourceManager.Unspawn(cell.gameObject);
      }
    }

    /// <summary>
    /// Undefined is the reset value ShowScreen uses to force a reload; the other four values each
    /// pick a view.
    /// </summary>
    public enum DisplayCategory {
      Undefined,
      GemPurchase,
      GemUsage,
      Holdings,
      ShopHistory,
    }
}
