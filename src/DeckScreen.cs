/*
 * Shows the player's decks as horizontally paged panels in a scroll view, where the player can
 * rename a deck, fill it with a recommended lineup, switch the display mode and buy extra deck
 * slots. Show first runs a LoadingCommand that preloads the background, hero textures, unit
 * assets, the panel prefab and, in the organize scenario, tutorial data. Only then does it add the
 * screen and call Setup. Setup spawns one panel per enabled deck, plus a locked purchase panel
 * when buyable, and scrolls to the favorite deck. While the screen is shown, Update watches the
 * centered child and calls OnMoveFinishedInDeckDirect to keep the page, DeckService's favorite
 * index, labels and button states in sync. Page is 1-based, while panel indices and FavoriteIndex
 * are 0-based.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Daughters;

public class DeckScreen : UISceneNode, IGuideObjectiveNode
{
    /// <summary>
    /// Starting render queue for the scroll panel, applied only in the organize scenario at the end
    /// of Setup.
    /// </summary>
    private const int renderQueue = 3007;

    [SerializeField]
    GameObject ctrlArea;
    [SerializeField]
    GameObject partsArea;
    [SerializeField]
    UIScrollViewMod scrollView;
    [SerializeField]
    UIScrollViewSetPage scrollViewSetPage;
    [SerializeField]
    GameObject eventList;
    [SerializeField]
    UITexture background;
    [SerializeField]
    GameObject deckNameObject;
    [SerializeField]
    UIButtonAOE nameEditButton;
    [SerializeField]
    UIInputAOE nameEditInput;
    [SerializeField]
    UILabel pageLabel;
    [SerializeField]
    UIButtonAOE batchTrainingButton;
    [SerializeField]
    UIButtonAOE recommendedButton;
    [SerializeField]
    UIButtonAOE leftArrowButton;
    [SerializeField]
    UIButtonAOE rightArrowButton;
    [SerializeField]
    UIButtonAOE switchButton;
    [SerializeField]
    UIButtonAOE detailButton;

    [SerializeField]
    bool enableSwipeSE = true;

    [SerializeField]
    string pageSwipeEventName = "Play_UI_SWIPE";


    /// <summary>
    /// 1-based number of the centered page, so the panel index is page - 1. SpawnDeckPanel names
    /// each panel by its 1-based count so that Update can parse the centered object's name straight
    /// into this value.
    /// </summary>
    int page;
    DeckScenarioType deckScenario;
    DeckDisplayType displayType;

    /// <summary>
    /// Panels in scroll order, where the list index equals the deck index. When the screen is
    /// buyable and below the maximum, the last entry is the locked purchase panel.
    /// </summary>
    IList<DeckPanelCtrl> deckPanels;
    System.Action onCloseCallback;

    /// <summary>
    /// Set at the end of Setup so that the first OnShowing recenters the view instead of refreshing
    /// the active panel.
    /// </summary>
    bool isInit;
    /// <summary>
    /// Gates Update. It is true from OnShowing until OnHiding.
    /// </summary>
    bool isUpdate;
    /// <summary>
    /// True while the recommend confirmation is open, so OnCheckExistDialog can close it if the
    /// view scrolls onto a locked page.
    /// </summary>
    bool isShowDialog;

    public int Page { get { return page; } }

    private UICenterOnChild centerOnChild;

    /// <summary>
    /// True for both organize scenarios and false only for Select.
    /// </summary>
    bool Editable
    {
        get
        {
            return DeckScenarioType.Select != deckScenario;
        }
    }

    /// <summary>
    /// Only the full organize scenario lets the player buy extra deck slots.
    /// </summary>
    bool Buyable
    {
        get
        {
            return DeckScenarioType.Orgnize == deckScenario;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The close button goes through OnCloseOverride, so the caller's callback runs after the
        // screen is removed.
        buttonCloseOverride = OnCloseOverride;
    }

    private void OnEnable()
    {
        // Each enable adds the handlers once and each disable removes them, so they are never
        // attached twice when the object is reused.
        scrollView.onMomentumMove += OnCheckExistDialog;
        scrollView.onStoppedMoving += OnCheckExistDialog;

    }

    private void OnDisable()
    {
        scrollView.onMomentumMove -= OnCheckExistDialog;
        scrollView.onStoppedMoving -= OnCheckExistDialog;
    }

    private void Update()
    {
        if (!isUpdate) return;

        // Acts only after Setup has cached the centering component and a child is actually
        // centered.
        if (null != centerOnChild && null != scrollView.centerOnChild.centeredObject)
        {
            // Relies on the naming in SpawnDeckPanel; for example, the third panel is named "3",
            // which gives page 3. A non-numeric name would make int.Parse throw.
            int centeredChildObjectNo = int.Parse(centerOnChild.centeredObject.name);
            if (centeredChildObjectNo != page)
            {
                page = centeredChildObjectNo;

                if (enableSwipeSE)
                {
                    SoundManager.Instance.PlaySE(pageSwipeEventName);
                }
                // Passes false because page was already taken from the panel name, so it is not
                // recomputed from the scroll position.
                OnMoveFinishedInDeckDirect(false);
            }
        }
    }

    #region implements UISceneNodeBasic

    public override string Name { get { return (deckScenario == DeckScenarioType.Orgnize) ? "DECK_ORGANIZE_ARMY_MAIN_TITLE" : "DECK_CHOICE_HEADLINE"; } }
    public override UISceneAttributes Attributes { get { return (deckScenario == DeckScenarioType.Orgnize) ? UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame | UISceneAttributes.SubRoot : UISceneAttributes.ButtonClose | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; } }

    public override void OnUnspawn()
    {

        base.OnUnspawn();

        //デッキに変更があれば保存
        if (Model.Instance.D.DeckService.IsChanged)
        {
            // The save completion does nothing, so panels are released below without waiting for
            // the save to finish.
            Model.Instance.D.DeckService.SaveDeck(
                ()=>
                {
                    //何もしない
                }
            );
        }

        // Every panel is disposed and returned to ResourceManager, and the list is emptied so no
        // stale references remain.
        foreach (var pnl in deckPanels)
        {
            pnl.OnDispose();
            ResourceManager.Unspawn(pnl.gameObject);
        }

        deckPanels.Clear();

        // Both areas are hidden here and switched on again by the next Setup.
        ctrlArea.SetActive(false);
        partsArea.SetActive(false);
    }

    #region Event
    public void OnClickEditName()
    {
        // Sound stays muted while the input is active and is turned back on in OnSubmitEditName.
        SoundManager.CanPlaySound = false;
        // The input's collider is on only during editing, so taps elsewhere on the panel do not
        // focus it.
        nameEditInput.collider.enabled = true;
        nameEditInput.isSelected = true;
    }

    public void OnSubmitEditName()
    {
        SoundManager.CanPlaySound = true;
        nameEditInput.collider.enabled = false;
        string input = nameEditInput.value;

        // An empty name is rejected; after the dialog, the field goes back to the active deck's
        // current name and nothing is saved.
        if (string.IsNullOrEmpty(input))
        {

            UICommonDialog.Show(
                DMUtility.GetDicMappedString("INPUT_DIALOG_SHORTAGE_DES"),
                UICommonDialog.ButtonStyle.Positive,
                DMUtility.GetDicMappedString("INPUT_DIALOG_SHORTAGE_OK"),
                (index) =>
                {
                    nameEditInput.value = Model.Instance.D.DeckService.ActiveDeck.Name;
                },
                true);

            return;
        }

        // On overflow, the rename is applied only after the dialog is confirmed, using the label's
        // processed text as the new name.
        if (nameEditInput.IsOverflow)
        {
            UICommonDialog.Show(
                DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS"),
                UICommonDialog.ButtonStyle.Positive,
                DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS_OK"),
                (index) =>
                {
                    input = nameEditInput.label.processedText;
                    nameEditInput.value = input;

                    Model.Instance.D.DeckService.ChangeActiveDeckName(input);

                    NotificationBanner.Show(
                        DMUtility.GetDicMappedString("DECK_DIALOG_DECK_NAME_CHANGED")
                        );
                },
                true);

            return;
        }
        Model.Instance.D.DeckService.ChangeActiveDeckName(input);

        NotificationBanner.Show(
            DMUtility.GetDicMappedString("DECK_DIALOG_DECK_NAME_CHANGED")
            );
    }

    public void OnSwitchInfoClick()
    {
        // Flips between the two defined display types; any other value is left as it is.
        switch (displayType)
        {
        case DeckDisplayType.Basic:
            displayType = DeckDisplayType.Status;
            break;

        case DeckDisplayType.Status:
            displayType = DeckDisplayType.Basic;
            break;
        }

        // The choice is stored in DeckService, so the next Setup restores the same mode.
        Model.Instance.D.DeckService.DisplayStatus = (int)displayType;

        foreach (var pnl in deckPanels)
        {
            pnl.SwitchDisplay(displayType);
        }
    }

    public void OnEffectDetailInfoClick()
    {
        DeckPassiveEffectDetail.Show();
    }

    /// <summary>
    /// ドラッグ終了時に実行される処理
    /// 変更後ページ数に応じて表示物を更新する
    /// パネル上の部隊は変更しない
    /// </summary>
    void OnMoveFinishedInDeckDirect(bool needUpdatePageNo = true)
    {
        // Recomputes the 1-based page from the scroll position; the helper returns a 0-based
        // index, hence the + 1.
        if (needUpdatePageNo)
        {
            page = NGUIToolsAOE.CalculateScrollViewCurrentIndex(scrollView, scrollView.transform.GetChild(0)) + 1;
        }

        // focusPage is the denominator of the page label. In organize it counts the purchase panel
        // too; for example, 3 enabled decks with a maximum of 5 gives 4. In other scenarios it is
        // just the enabled count.
        int focusPage = 0;
        if (deckScenario == DeckScenarioType.Orgnize)
        {
            focusPage = Mathf.Clamp(Model.Instance.D.DeckService.DeckEnablePage + 1, 1, Model.Instance.D.Constant.MAX_DECK_ENABLE_PAGE);
        }
        else
        {
            focusPage = Model.Instance.D.DeckService.DeckEnablePage;
        }

        // An unlocked page becomes the favorite (0-based) and enables the buttons. The locked
        // purchase page blanks the name, shows a label such as 4/4, disables the buttons and
        // closes any open common dialog.
        if (page <= Model.Instance.D.DeckService.DeckEnablePage)
        {
            Model.Instance.D.DeckService.SetFavoriteIndex(page - 1);

            pageLabel.text = Utility.FormatPageIndex(page, focusPage);
            nameEditInput.value = Model.Instance.D.DeckService.ActiveDeck.Name;

            SetActiveButton(true);
        }
        else
        {
            nameEditInput.value = string.Empty;
            pageLabel.text = Utility.FormatPageIndex(focusPage, focusPage);

            SetActiveButton(false);

            if (UISceneManager.Instance.Current is UICommonDialog)
            {
                UISceneManager.Instance.RemoveScreen();
            }
        }

        // Keeps the page setter's target aligned with page, so the arrow states match the current
        // panel.
        scrollViewSetPage.CenterAt = page - 1;
        UpdateArrowButton();
    }

    void OnCheckExistDialog()
    {
        // Closes the recommend confirmation only when it is the current, active scene and the view
        // has moved onto a locked page.
        if (isShowDialog && page > Model.Instance.D.DeckService.DeckEnablePage)
        {
            if (UISceneManager.Instance.Current is UICommonDialog && UISceneManager.Instance.Current.Status == BasicUIState.Active)
            {
                UISceneManager.Instance.RemoveScreen();
                isShowDialog = false;
            }
        }
    }

    public void OnClickRecommended()
    {
        isShowDialog = true;

        UICommonDialog.Show(
            DMUtility.GetDicMappedString("DECK_DIALOG_CONFIRM_RECOMMEND"),
            UICommonDialog.ButtonStyle.Negative, DMUtility.GetDicMappedString("DECK_DIALOG_CONFIRM_RECOMMEND_NO"),
            UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("DECK_DIALOG_CONFIRM_RECOMMEND_OK"),
            (index) =>
            {

                // Index 0 is the negative (No) button.
                if (0 == index)
                {
                    isShowDialog = false;
                    return;
                }

                var deckItem = Model.Instance.D.DeckService;

                // Guards against the page having moved beyond the enabled decks while the dialog
                // was open.
                if (page < 0 || deckItem.DeckEnablePage < page)
                {
                    isShowDialog = false;
                    return;
                }

                // デッキ情報を更新
                deckItem.SetFavoriteIndex(page - 1);
                // Operates on the active deck, which the line above has just switched to this
                // page's deck.
                deckItem.SetRecommendedDeck();

                var deck = deckItem.ActiveDeck;
                // The deck and index are captured before any async load, so the completion updates
                // the same panel even if the view scrolls meanwhile.
                var deckIndex = deckItem.FavoriteIndex;

                // 別AssetBundleのキャラクターの場合、ロードする
                var loadTexturePath = new List<string>();
                var heroes = deck.GetHeroes();
                if (null != heroes && heroes.Length > 0)
                {
                    for (int i = 0, imax = heroes.Length; i < imax; ++i)
                    {
                        var hero = heroes[i];
                        if (null == hero) continue;

                        // The key takes the form "bundle|sprite". A path is queued for loading
                        // only when ReserveIfContains returns false.
                        var path = string.Format("{0}|{1}", DMUtility.HeroSpriteToAssetBundle(hero.SpriteName), hero.SpriteName);
                        if (!ResourceManager.ReserveIfContains(path)) loadTexturePath.Add(path);
                    }
                }

                // Rebuilds this deck's panel and shows the completion banner, either at once or
                // after the textures load.
                var onCompleted = new System.Action(
                    ()=>
                    {
                        deckPanels[deckIndex].Setup(
                            deck,
                            deckIndex,
                            OnHeroClick, OnSoldierClick,
                            Editable);

                        NotificationBanner.Show(
                            DMUtility.GetDicMappedString("DECK_DIALOG_RECOMMEND_DECK_COMPLETED_DESCRIPTION")
                            );
                    }
                );

                // ロードが必要なものがあればロードしてからパネル更新、そうでなければ即パネル更新
                if (0 < loadTexturePath.Count)
                {
                    UISceneManager.Instance.ProcessLoadingIndicatorCommand(new HeroTextureLoadCommand(loadTexturePath), onCompleted);
                }
                else
                {
                    onCompleted();
                }

                // Cleared straight away, even while a texture load is still running.
                isShowDialog = false;
            },
            true);

    }

    public void OnPurchaseDeckClicked(DeckPanelCtrl panel, int cost)
    {
        // Only OK and NOT_ENOUGH_MONEY are handled; any other status leaves the screen unchanged.
        switch (Model.Instance.D.DeckService.GetBuyDeckStatus())
        {
        case DataModel.TroopsClasses.BuyDeckStatus.OK:

            UICommonDialog.Show(
                string.Format(
                    DMUtility.GetDicMappedString("DECK_DIALOG_CONFIRM_ADD_EXTRA_DECK_DESCRIPTION"),
                    Model.Instance.D.DeckService.ReleaseCost
                )
                , UICommonDialog.ButtonStyle.Negative, DMUtility.GetDicMappedString("DECK_DIALOG_CONFIRM_ADD_EXTRA_DECK_NO")
                , UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("DECK_DIALOG_CONFIRM_ADD_EXTRA_DECK_OK")
                , (index) =>
                {
                    // Index 1 is the positive (OK) button.
                    if (1 == index)
                    {
                        AddDeck();
                    }
                },
                true);

            break;

        case DataModel.TroopsClasses.BuyDeckStatus.NOT_ENOUGH_MONEY:

            // After the virtual-money purchase flow, the panel's money label is refreshed with the
            // new balance.
            SimpleBuyingDialog.ShowVirtualMoney(
                cost
                , () =>
                {
                    panel.UpdateCurrentLabel(Model.Instance.D.PlayerService.VirtualMoney);
                },
                null);

            break;
        }
    }

    /// <summary>
    /// <para>
    /// Left arrow clicked.
    /// </para>
    /// </summary>
    public void LeftArrowButtonClick()
    {
        // Stops at the first panel. The clamp also keeps the target within 0 .. deckPanels.Count -
        // 1.
        if (scrollViewSetPage.CenterAt <= 0)
            return;

        scrollViewSetPage.CenterAt = Mathf.Clamp(
            scrollViewSetPage.CenterAt - 1,
            0,
            deckPanels.Count - 1
        );

        UpdateArrowButton();
    }

    /// <summary>
    /// <para>
    /// Right arrow clicked.
    /// </para>
    /// </summary>
    public void RightArrowButtonClick()
    {
        // Stops at the last panel, which can be the purchase panel.
        if (scrollViewSetPage.CenterAt >= deckPanels.Count - 1)
            return;

        scrollViewSetPage.CenterAt = Mathf.Clamp(
            scrollViewSetPage.CenterAt + 1,
            0,
            deckPanels.Count - 1
        );

        UpdateArrowButton();
    }

    /// <summary>
    /// <para>
    /// On batch soldier training clicked.
    /// </para>
    /// </summary>
    public void OnBatchTrainingSoldierClick()
    {
        BatchTrainingSoldierDialog.Show(null);
    }
    #endregion

    #endregion

    #region public static functions

    /// <summary>
    /// Setup the specified params.
    /// </summary>
    void Setup(DataModel.IDeck[] decks, DeckScenarioType deckSenario, System.Action callback)
    {
        // Called from Show's AddScreen callback, after LoadingCommand has preloaded the assets
        // used here.
        deckScenario = deckSenario;
        onCloseCallback = callback;

        background.mainTexture = ResourceManager.Get<Texture2D>("ui-background.unity3d|bg-window-hero", CategoryEnum.Deck);

        // The stored display status may be invalid; for example, 0 is not a defined
        // DeckDisplayType (Basic = 1, Status = 2), so it falls back to Basic and writes that back.
        int favoriteIndex = Model.Instance.D.DeckService.DisplayStatus;

        if (Enum.IsDefined(typeof(DeckDisplayType), (int)favoriteIndex))
        {
            displayType = (DeckDisplayType)favoriteIndex;
        }
        else
        {
            displayType = DeckDisplayType.Basic;
            Model.Instance.D.DeckService.DisplayStatus = (int)displayType;
        }

        // This local shadows the field and holds the enabled deck count. The loop expects decks to
        // have at least that many entries.
        var page = Model.Instance.D.DeckService.DeckEnablePage;

        deckPanels = new List<DeckPanelCtrl>();

        for (int i = 0; i < page; i++)
        {
            SpawnDeckPanel(decks[i]);
        }

        // A null deck gives the locked purchase panel, added only while the player can still buy
        // and is below the maximum.
        if (Buyable && page < Model.Instance.D.Constant.MAX_DECK_ENABLE_PAGE)
        {
            SpawnDeckPanel(null);
        }

        var grid = eventList.GetComponent<UIGrid>();

        var uiPanel = scrollView.GetComponent<UIPanelMod>();
        var windowSize = uiPanel.GetWindowSize();

        // Each grid cell matches the panel's window size, rounded to whole units, so one deck
        // fills the view per page.
        grid.cellWidth = Mathf.Round(windowSize.x);
        grid.cellHeight = Mathf.Round(windowSize.y);

        centerOnChild = eventList.GetComponent<UICenterOnChild>();

        nameEditButton.gameObject.SetActive(Editable);
        recommendedButton.gameObject.SetActive(Editable);
        batchTrainingButton.gameObject.SetActive(Editable);

        ctrlArea.SetActive(true);
        partsArea.SetActive(true);

        RepositionPanels();

        // EnsureInit runs before buttonEvent is read. The arrows' click sound is turned off, so
        // paging does not play a click sound.
        leftArrowButton.EnsureInit();
        if (leftArrowButton.buttonEvent != null) leftArrowButton.buttonEvent.isEnabledSound = false;
        rightArrowButton.EnsureInit();
        if (rightArrowButton.buttonEvent != null) rightArrowButton.buttonEvent.isEnabledSound = false;

        UpdateArrowButton();

        // Jumps straight to the favorite deck. For example, FavoriteIndex 2 with cellWidth 960
        // gives x = -1920 and clipOffset.x = 1920; moving both together keeps the content and the
        // clip region aligned.
        var localPosition = scrollView.transform.localPosition;
        var focusPosition = Model.Instance.D.DeckService.FavoriteIndex * grid.cellWidth;

        localPosition.x = -focusPosition;

        scrollView.transform.localPosition = localPosition;

        var clipOffset = uiPanel.clipOffset;
        clipOffset.x = focusPosition;
        uiPanel.clipOffset = clipOffset;

        // Passes true so page is computed from the position just set.
        OnMoveFinishedInDeckDirect(true);

        isInit = true;

        var basePanel = GetComponent<UIPanel>();

        // Organize pins the scroll panel's render queue to a fixed start; the other scenarios use
        // the automatic order.
        if (deckScenario == DeckScenarioType.Orgnize)
        {
            uiPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            uiPanel.startingRenderQueue = renderQueue;
        }
        else
        {
            uiPanel.renderQueue = UIPanel.RenderQueue.Automatic;
        }
    }

    protected override void OnShowing()
    {
        base.OnShowing();

        // The first show after Setup recenters the view. Later shows, such as returning from the
        // hero or soldier list, re-setup the active panel so edits made there appear.
        if (isInit)
        {
            isInit = false;
            centerOnChild.Recenter();
        }
        else
        {
            RefreshActivePanel();
        }

        isUpdate = true;
    }

    protected override void OnActive()
    {
        base.OnActive();

        // The deck tutorial appears only in the organize scenario, which is also the only scenario
        // whose data LoadingCommand preloads.
        if (deckScenario == DeckScenarioType.Orgnize)
        {
            EasyTutorialUI.ShowDeck();
        }
    }

    protected override void OnHiding()
    {
        base.OnHiding();
        isUpdate = false;
    }

    #endregion

    #region private function
    void OnCloseOverride()
    {
        // The screen is removed before the caller's callback runs.
        UISceneManager.Instance.RemoveScreen();

        if (null != onCloseCallback)
        {
            onCloseCallback();
        }
    }

    private void OnHeroClick(int deckIndex, int memberIndex)
    {
        // deckIndex is 0-based and DeckEnablePage is a count, so clicks on the locked purchase
        // panel are ignored.
        if (deckIndex >= Model.Instance.D.DeckService.DeckEnablePage)
        {
            return;
        }

        // Centers and selects the clicked deck before opening the hero list, so the list edits
        // that deck.
        scrollViewSetPage.CenterAt = deckIndex;
        Model.Instance.D.DeckService.SetFavoriteIndex(deckIndex);

        HeroListScreen.ShowDeckHeroList(deckIndex, memberIndex, Buyable);
    }

    private void OnSoldierClick(int deckIndex, int memberIndex)
    {
        if (deckIndex >= Model.Instance.D.DeckService.DeckEnablePage)
        {
            return;
        }

        // Centers and selects the clicked deck before opening the soldier list.
        scrollViewSetPage.CenterAt = deckIndex;
        Model.Instance.D.DeckService.SetFavoriteIndex(deckIndex);

        HomeHorizontalListUI.ShowDeckSoldierList(deckIndex, memberIndex, Buyable);
    }

    private void UpdateArrowButton()
    {
        // With a single panel, both arrows are disabled.
        bool canLeftScroll = scrollViewSetPage.CenterAt > 0;
        bool canRightScroll = scrollViewSetPage.CenterAt < deckPanels.Count - 1;

        leftArrowButton.isEnabled = canLeftScroll;
        leftArrowButton.SetBrightnessImmediate(canLeftScroll);

        rightArrowButton.isEnabled = canRightScroll;
        rightArrowButton.SetBrightnessImmediate(canRightScroll);
    }

    private void SetActiveButton(bool isActive)
    {
        // Dims and disables the four deck-action buttons together; OnMoveFinishedInDeckDirect
        // turns them back on for unlocked pages.
        switchButton.SetBrightnessImmediate(isActive);
        nameEditButton.SetBrightnessImmediate(isActive);
        recommendedButton.SetBrightnessImmediate(isActive);
        batchTrainingButton.SetBrightnessImmediate(isActive);

        switchButton.isEnabled = isActive;
        nameEditButton.isEnabled = isActive;
        recommendedButton.isEnabled = isActive;
        batchTrainingButton.isEnabled = isActive;
    }

    private void SpawnDeckPanel(DataModel.IDeck deck)
    {
        var go = ResourceManager.Spawn("Prefabs/Deck/DeckPanel", eventList.transform, CategoryEnum.Deck, true);
        var pnl = go.GetComponent<DeckPanelCtrl>();

        // The index is the count before adding, which is this panel's 0-based position.
        pnl.Setup(deck, deckPanels.Count,
            OnHeroClick, OnSoldierClick,
            Editable);
        pnl.SwitchDisplay(displayType);

        deckPanels.Add(pnl);

        // The 1-based name that Update parses into page.
        go.name = deckPanels.Count.ToString();

        // A panel past the enabled count is locked. In Setup, the null panel gets count = enabled
        // + 1, so it is locked.
        bool isLock = deckPanels.Count > Model.Instance.D.DeckService.DeckEnablePage;
        var cost = Model.Instance.D.DeckService.ReleaseCost;

        // 課金
        var playerMoney = Model.Instance.D.PlayerService.VirtualMoney;
        pnl.AddDeckComponentsSetup(isLock,
            cost,
            playerMoney,
            OnPurchaseDeckClicked
            );

    }

    /// <summary>
    /// The local page is the 0-based FavoriteIndex, which is used directly as the panel index.
    /// </summary>
    private void RefreshActivePanel()
    {
        var page = Model.Instance.D.DeckService.FavoriteIndex;
        var deck = Model.Instance.D.DeckService.ActiveDeck;

        deckPanels[page].Setup(deck, page, OnHeroClick, OnSoldierClick, Editable);
    }

    /// <summary>
    /// Lays out the grid, resets the scroll, then targets the favorite deck and refreshes the
    /// arrows.
    /// </summary>
    private void RepositionPanels()
    {
        eventList.GetComponent<UIGrid>().Reposition();

        scrollView.ResetPosition();

        scrollViewSetPage.CenterAt = Model.Instance.D.DeckService.FavoriteIndex;

        UpdateArrowButton();
    }

    /// <summary>
    /// Dims and disables the deck buttons for the duration of a drag.
    /// </summary>
    private void OnDragStarted()
    {
        SetActiveButton(false);
    }

    #region API

    private void AddDeck()
    {
        // The indicator stays up until BuyDeck calls back, where it is stopped first.
        UISceneManager.StartIndicator(true);

        Model.Instance.D.DeckService.BuyDeck(
            () =>
            {
                UISceneManager.StopIndicator();

                //ダイヤ残数更新
                UISceneManager.Instance.ResourcesUI.RefreshLabels();

                // At this point the last panel is the purchase panel that was just bought, so it
                // becomes the favorite and its lock components are cleared.
                Model.Instance.D.DeckService.SetFavoriteIndex(deckPanels.Count - 1);

                deckPanels[deckPanels.Count - 1].AddDeckComponentsSetup(false, 0, 0, null);
                RefreshActivePanel();

                // A new locked purchase panel is added only below the maximum; for example, with a
                // maximum of 5 and 4 panels, a fifth is spawned.
                if (deckPanels.Count < Model.Instance.D.Constant.MAX_DECK_ENABLE_PAGE)
                {
                    SpawnDeckPanel(null);
                }

                eventList.GetComponent<UIGrid>().Reposition();

                // Passes false, keeping the current page while the labels and buttons refresh.
                OnMoveFinishedInDeckDirect(false);

                UpdateArrowButton();

                NotificationBanner.Show(
                    DMUtility.GetDicMappedString("DECK_DIALOG_ADD_EXTRA_DECK_COMPLETED_DESCRIPTION")
                    );
            }
        );
    }

    #endregion
    #endregion

    /// <summary>
    /// Preloads the screen's assets. Each request adds to required and its completion callback
    /// increments count, so isDone holds once every request has called back.
    /// </summary>
    class LoadingCommand : ILoadingIndicatorCommand
    {
        int required = 0;
        int count = 0;

        DataModel.IDeck[] decks;

        DeckScenarioType scenario;

        public LoadingCommand(DataModel.IDeck[] decks, DeckScenarioType deckScenario)
        {
            this.decks = decks;
            this.scenario = deckScenario;
        }

        /// <summary>
        /// Both counters start at 0, so this reads true until Process queues a request.
        /// </summary>
        public bool isDone { get { return required == count; } }

        public void Process()
        {
            // 表示に必要なアセットをビルド毎にまとめ先加載
            // 背景
            if (!ResourceManager.ReserveIfContains("ui-background.unity3d|bg-window-hero"))
            {
                // The background is loaded only if ResourceManager does not already hold it.
                ++required;
                ResourceManager.AddLoadRequest<Texture2D>("ui-background.unity3d|bg-window-hero", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) =>
                {
                    ++count;
                });
            }

            // ヒーロー
            var heroToSpriteList = new List<string>();
            // Collects unique sprite names across all decks, skipping empty hero slots, so each
            // texture is requested once.
            foreach (var deck in decks)
            {
                foreach (var hero in deck.GetHeroes())
                {
                    if (null == hero || heroToSpriteList.Contains(hero.SpriteName)) continue;
                    heroToSpriteList.Add(hero.SpriteName);
                }
            }

            // isDone waits for as many callbacks as there are unique sprite names.
            required += heroToSpriteList.Count;
            var path = DMUtility.HeroSpriteListToAssetBundlePathList(heroToSpriteList);
            ResourceManager.AddLoadRequest<Texture2D>(path, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) => { ++count; });

            // 兵士
            if (!ResourceManager.ReserveIfContains("ui-units.unity3d|units"))
            {
                ++required;
                ResourceManager.AddLoadRequest<GameObject>("ui-units.unity3d|units", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) =>
                {
                    ++count;
                });
            }

            // パネルプレハブ
            if (!ResourceManager.ReserveIfContains("Prefabs/Deck/DeckPanel"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/Deck/DeckPanel", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) =>
                {
                    ++count;
                });
            }

            // The tutorial preload is counted only in organize, matching OnActive.
            if (scenario == DeckScenarioType.Orgnize)
            {
                ++required;
                EasyTutorialUI.PreloadDeck(() => { ++count; });
            }
        }
    }

    /// <summary>
    /// Loads a fixed list of hero textures. required is set to the list size at construction, and
    /// each completion callback adds one to count.
    /// </summary>
    class HeroTextureLoadCommand : ILoadingIndicatorCommand
    {
        int required = 0;
        int count = 0;

        List<string> textureList;

        public HeroTextureLoadCommand(List<string> textureList)
        {
            required = textureList.Count;
            this.textureList = textureList;
        }

        public bool isDone { get { return required == count; } }

        public void Process()
        {
            ResourceManager.AddLoadRequest<Texture2D>(
                textureList
                , PriorityEnum.Asynchronous
                , LifeTimeEnum.OnLevelChange
                , (type, name) => { ++count; });
        }
    }

    /// <summary>
    /// The same decks array feeds the preload and Setup, so the loaded textures match the panels
    /// being built.
    /// </summary>
    public static void Show(Transition transition, DeckScenarioType deckSenario = DeckScenarioType.Orgnize, Action callback = null)
    {
        var decks = Model.Instance.D.DeckService.GetDecks();

        UISceneManager.Instance.ProcessLoadingIndicatorCommand(new LoadingCommand(decks, deckSenario), () =>
        {
            UISceneManager.Instance.AddScreen("Prefabs/Deck/DeckScreen", transition, CategoryEnum.Deck, (obj) => obj.GetComponent<DeckScreen>().Setup(decks, deckSenario, callback));
        }, true);
    }

    /// <summary>
    /// Starts at 1, so a stored 0 is undefined and triggers Setup's fallback.
    /// </summary>
    public enum DeckDisplayType
    {
        Basic = 1,
        Status = 2,
    }

    public enum DeckScenarioType
    {
        Orgnize,            // オルガナイズ
        Select,             // 選択
        SimpleOrgnize       // オルガナイズ：シンプル
    }

    /// <summary>
    /// Uses the 1-based page, whereas GetTarget uses the 0-based FavoriteIndex; both resolve to the
    /// same panel while the two stay in sync.
    /// </summary>
    public object GetGuideTarget()
    {
        return deckPanels[page - 1].GetGuideTarget();
    }

    public override object GetTarget()
    {
        var page = Model.Instance.D.DeckService.FavoriteIndex;

        return deckPanels[page].GetTarget();
    }
}
