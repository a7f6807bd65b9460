/*
 * Drives the player's own hero list screen in two modes, a normal overview and a sell mode, which
 * the left footer button switches between. Sort and filter choices sit in static fields, so they
 * outlast a single instance. GetHeroes reads those fields to choose a HeroSortType and, in sell
 * mode with filter index 1, narrows the list to the heroes selected for sale. On close, the
 * HeroSelectCtrl is kept in a static cache, which SetUp reuses only when in sell mode and which
 * Dispose clears. A sale runs from OnRightButtonClick through a confirmation dialog to
 * SellOutSelectedHeros, whose DeckService callback refreshes labels, sort icons and the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DataModel;
using DataModel.TroopsClasses;

public class PersonHeroListCtrl : HeroListCtrlBase {
    public UILabel totalSellPLabel;
    public delegate void SellFinished();
    public delegate void FilterModeChange();
    public SellFinished sellFinished;
    /// <summary>
    /// Although typed as SellFinished, this is raised by OnLeftButtonClick only when leaving sell
    /// mode forced the "selected only" filter back to "all".
    /// </summary>
    public SellFinished filterModeChange;
    /// <summary>
    /// Last result from OnSortContentDecide; OnLeftButtonClick and the sell callback write into its
    /// Column2 arrays when they reset the filter.
    /// </summary>
    private SortDialog.SelectedResult sortDialog;

    //--------------------------------------
    // 表示用データをキャッシュさせる
    //--------------------------------------
    // 編成済みヒーローリストデータ
    private HashSet<long> inDeckHeros;

    enum HeroListMode {
        NormalMode = 0,
        SellMode,
    }
    private HeroListMode mode;
    private UISprite[] sortSprites;

    /// <summary>
    /// Filter column for sell mode: index 0 lists every hero, index 1 only the heroes selected for
    /// sale, which GetHeroes tests as currentFilterIndex == 1.
    /// </summary>
    private readonly SingleSelectedColumn sellFilterParam = new SingleSelectedColumn("SORT_TITLE_HERO_SELECT_TYPE", new List<SortDialog.SortCellParam>(){
        SortDialog.CreateParam("SEARCH_HERO_SELL_ALL", SortDialog.IconType.None),
        SortDialog.CreateParam("SEARCH_HERO_SELL_SELECTED", SortDialog.IconType.Sell)
    }, true, 0);
    /// <summary>
    /// Index order matters: GetHeroes maps 1 to rarity, 2 to level, 3 to army sorting, and 0 (or
    /// anything else) to the Base_Army sort types.
    /// </summary>
    private readonly SortColumn sortParam = new SortColumn("SORT_TITLE_HERO_STATUS", new List<SortDialog.SortCellParam>(){
        SortDialog.CreateParam("SORT_HERO_NEW", SortDialog.IconType.None),
        SortDialog.CreateParam("SORT_RARITY_UP", SortDialog.IconType.Rarity),
        SortDialog.CreateParam("SORT_LV_UP", SortDialog.IconType.Lv),
        SortDialog.CreateParam("SORT_SOLDIER_NUMBER_UP", SortDialog.IconType.ArmyLimit),
    }, true, 0);

    /// <summary>
    /// Built once by CreateSortDialogContents from the columns of whichever instance calls it
    /// first, then shared by every later instance.
    /// </summary>
    private static MultipleSelectedColumn[] sellModeColumnInfo;
    private static MultipleSelectedColumn[] overviewModeColumnInfo;
    /// <summary>
    /// These statics keep the chosen filter, sort column, order and icons across instances of the
    /// screen.
    /// </summary>
    private static int currentFilterIndex = 0;
    private static int currentSortIndex = 0;
    private static string[] currentSortSprite = new string[]{};
    private static SortDialog.SortOrder currentSortOder = SortDialog.SortOrder.Desc;

    private static HeroSelectCtrl heroListInfoCache;

    public PersonHeroListCtrl(UISprite[] sortSprites) {
        this.sortSprites = sortSprites;
        this.mode = HeroListMode.NormalMode;
    }

    public override string Name {
        get {return (this.mode == HeroListMode.SellMode) ? "HERO_LIST_SELL_MODE_TITLE" : "HERO_LIST_MAIN_TITLE";}
    }

    public override bool IsStatusShow {
        get { return true; }
    }

    public override bool IsHeroCountShow {
        get { return true; }
    }

    public override bool IsSellSPShow {
        get {return mode == HeroListMode.SellMode;}
    }

    public override string LeftButtonKey {
        get {
            if (this.mode == HeroListMode.SellMode) {
                return "HERO_LIST_SELL_MODE_CHANGE_HERO_LIST";
            }
            return "HERO_LIST_CHANGE_SELL_MODE";
        }
    }

    public override string LeftButtonSpriteName {
        get {
            if (this.mode == HeroListMode.SellMode) {
                return "icon-footer-hero";
            }
            return "icon-footer-hero-sell";
        }
    }
    public override bool LeftButtonEnable {
        get { return true; }
    }
    public override HeroListScreen.AtlasType LeftButtonAtlas {
        get { return HeroListScreen.AtlasType.Deck; }
    }

    public override string RightButtonKey {
        get {
            if (this.mode == HeroListMode.SellMode) {
                return "HERO_LIST_SELL_MODE_SELL_OUT";
            }
            return base.RightButtonKey;
        }
    }

    public override string RightButtonSpriteName {
        get {
            if (this.mode == HeroListMode.SellMode) {
                return "icon-footer-sell";
            }
            return base.RightButtonSpriteName;
        }
    }

    public override bool RightButtonEnable {
        get { return (this.SelectInfo.IsAbleToSell) && (!this.SelectInfo.IsAllHeroInDeck); }
    }

    public override string[] SortSelectedParam {
        get {return currentSortSprite;}
    }

    public override bool HasDetailFooterButton {
        get { return (this.mode == HeroListMode.NormalMode); }
    }

    /// <summary>
    /// True only when the pending sale total exceeds the int range; UpdatePointLabel then turns the
    /// point label to the warning color.
    /// </summary>
    bool isPointOverLimit {
        get { return SelectInfo.TempSocialPoint > int.MaxValue; }
    }

    /// <summary>
    /// Resets a "selected only" filter back to "all" and puts this instance's filter column back at
    /// slot 1; sellModeColumnInfo is dereferenced, so CreateSortDialogContents must have run before
    /// this.
    /// </summary>
    public void InitializeSort () {
        if (PersonHeroListCtrl.currentFilterIndex == 1) {
            PersonHeroListCtrl.currentFilterIndex = 0;
            if(PersonHeroListCtrl.sellModeColumnInfo[1] != null)
                PersonHeroListCtrl.sellModeColumnInfo[1] = this.sellFilterParam;
        }
    }

    public override void SetUp(UILabel sellPLabel, EmptyListNotification emptyNotification, UIWidget emptyRoot) {
        base.SetUp(sellPLabel, emptyNotification, emptyRoot);

        // The cached selector keeps its selection state, and only its hero data is refreshed from
        // the current sort and filter.
        if (this.mode == HeroListMode.SellMode && heroListInfoCache != null) {
            heroListInfo = heroListInfoCache;
            heroListInfo.UpdateHeroData(this.GetHeroes());
        } else {
            heroListInfo = new HeroSelectCtrl(HeroSelectCtrl.SceneType.HeroList, this.GetHeroes(), this.GetBaseHero(), this.GetCurrentInDecksHeroes(), false);
        }
    }

    public override IList<IHero> GetHeroes() {
        // For example, currentSortIndex 2 with Asc gives Lv_Asc, while index 0 with Desc falls
        // through to Base_Army_Desc.
        var sortType = currentSortIndex == 1 ?
            (currentSortOder == SortDialog.SortOrder.Asc ? HeroSortType.Rarity_Asc : HeroSortType.Rarity_Desc) :
                currentSortIndex == 2 ? (currentSortOder == SortDialog.SortOrder.Asc ? HeroSortType.Lv_Asc : HeroSortType.Lv_Desc) :
                    currentSortIndex == 3 ? (currentSortOder == SortDialog.SortOrder.Asc ? HeroSortType.Army_Asc : HeroSortType.Army_Desc) :
                        (currentSortOder == SortDialog.SortOrder.Asc ? HeroSortType.Base_Army_Asc : HeroSortType.Base_Army_Desc);
        
        var heroes = Model.Instance.D.DeckService.GetOwnHeroes(sortType);
        // The filtered list keeps the order DeckService returned.
        if (this.mode == HeroListMode.SellMode && currentFilterIndex == 1) {
            // 売るヒーロー
            var selectedHeroes = new List<IHero>();
            foreach (var hero in heroes) {
                if (this.SelectInfo.SelectedHeros.Contains(hero.person_hero_id)) {
                    selectedHeroes.Add(hero);
                }
            }
            return selectedHeroes;
        }
        return heroes;
    }

    /// <summary>
    /// Uses the hero list at the time of the first call, skipping null entries, repeated ids and
    /// heroes not in a deck.
    /// </summary>
    public override HashSet<long> GetCurrentInDecksHeroes() {
        if (this.inDeckHeros == null) {
            this.inDeckHeros = new HashSet<long>();
            foreach (var hero in this.GetHeroes()) {
                if (hero == null || this.inDeckHeros.Contains(hero.person_hero_id) || !hero.IsInDeck) {
                    continue;
                }
                this.inDeckHeros.Add(hero.person_hero_id);
            }
        }
        return this.inDeckHeros;
    }

    /// <summary>
    /// Sell mode gets the sort and filter columns, the overview only the sort column, so the array
    /// length is 2 or 1 depending on mode.
    /// </summary>
    public override MultipleSelectedColumn[] CreateSortDialogContents() {
        if (sellModeColumnInfo == null) {
            sellModeColumnInfo = new MultipleSelectedColumn[] {
                this.sortParam,
                this.sellFilterParam,
            };
        }
        if (overviewModeColumnInfo == null)
        {
            overviewModeColumnInfo = new MultipleSelectedColumn[] {
                this.sortParam,
            };
        }
        return this.mode == HeroListMode.SellMode ? sellModeColumnInfo : overviewModeColumnInfo;
    }

    /// <summary>
    /// Each icon slot holds the first icon of its column, or an empty string when the column has
    /// none. Both branches store the same statics; the only difference is that sell mode takes the
    /// filter index from column 2, while the overview keeps the previous filter.
    /// </summary>
    public override void OnSortContentDecide(SortDialog.SelectedResult result) {
        sortDialog = result;
        int filterIndex = currentFilterIndex;
        int sortIndex = result.Column1Indexes[0];
        var sortOrder = result.Column1SortOrder;
        string[] sprite = new string[]{
            result.Column1Icon != null && result.Column1Icon.Count > 0 ? result.Column1Icon.ToArray()[0] : string.Empty,
            result.Column2Icon != null && result.Column2Icon.Count > 0 ? result.Column2Icon.ToArray()[0] : string.Empty,
            result.Column3Icon != null && result.Column3Icon.Count > 0 ? result.Column3Icon.ToArray()[0] : string.Empty,
        };
        if (this.mode == HeroListMode.SellMode) {
            filterIndex = result.Column2Indexes[0];

            currentFilterIndex = filterIndex;
            currentSortIndex = sortIndex;
            currentSortOder = sortOrder;
            currentSortSprite = sprite;
        } else {
            currentFilterIndex = filterIndex;
            currentSortIndex = sortIndex;
            currentSortOder = sortOrder;
            currentSortSprite = sprite;
        }
        // Reloads the selector's data; the list view itself is not redrawn here.
        SelectInfo.UpdateHeroData(this.GetHeroes());
    }

    public override void OpenHeroList() {
        this.UpdatePointLabel();
    }

    public override void CloseHeroList() {
        base.CloseHeroList();

        // Saved here so that a later SetUp in sell mode can reuse the same selection.
        heroListInfoCache = heroListInfo;
    }

    public override void Dispose () {
        heroListInfoCache = null;

        base.Dispose();
    }

    /// <summary>
    /// Acts only in sell mode, and heroes in a deck cannot be toggled; the data is fetched again
    /// after the toggle so the sell icon shows the new selection state.
    /// </summary>
    public override void OnCellClick (HeroListCell cellItem)
    {
        var data = this.SelectInfo.GetHeroData(cellItem.Index);
        if (this.mode == HeroListMode.SellMode) {
            if (data.IsInDeck) {
                return;
            }
            this.SelectInfo.ToggleSelect(cellItem.Index);
            this.UpdatePointLabel();
            data = this.SelectInfo.GetHeroData(cellItem.Index);
            cellItem.SellIconActive(data.IsSelectedHero);
        }
    }

    /// <summary>
    /// Toggles between the overview and sell mode; leaving sell mode also clears the selection and,
    /// if the filter was "selected only", resets it to "all".
    /// </summary>
    public override void OnLeftButtonClick() {
        bool isFilterModeChange = false;
        if (this.mode == HeroListMode.NormalMode) {
            this.mode = HeroListMode.SellMode;
            SelectInfo.UpdateSceneType(HeroSelectCtrl.SceneType.HeroListForSell);
            this.UpdatePointLabel();
        } else {
            this.mode = HeroListMode.NormalMode;
            if (currentFilterIndex == 1) {
                currentFilterIndex = 0;
                // The mode is already Normal here, so sort[0] is the status sort column, and its
                // StartSelectIndex is written into the stored result's column 2.
                var sort = this.CreateSortDialogContents();
                sortDialog.Column2Indexes[0] = sort[0].StartSelectIndex;
                sortDialog.Column2Icon[0] = string.Empty;
                isFilterModeChange = true;
            }
            SelectInfo.UpdateSceneType(HeroSelectCtrl.SceneType.HeroList);
            this.SelectInfo.ClearSelectedHero();
        }

        // Rebuilds the icon list from the new mode's columns: one entry in the overview, two in
        // sell mode.
        var contents = this.CreateSortDialogContents();
        currentSortSprite = new string[contents.Length];
        for (int i = contents.Length, j = 0; j < i; ++j) {
            var icons = contents[j].SelectedIcons;
            currentSortSprite.SetValue(icons != null && icons.Count > 0 ? icons.ToArray()[0] : string.Empty, j);
        }

        // Icons, header title, data and list are refreshed before the filter-change event fires,
        // so handlers see the new state.
        UpdateSortIcon(currentSortSprite);
        this.UpdateHeaderTitle();
        this.SelectInfo.UpdateHeroData(this.GetHeroes());
        this.UpdateHeroList();

        if (isFilterModeChange && filterModeChange != null) {
            filterModeChange();
        }
    }
    /// <summary>
    /// Two guards run first: all heroes being in a deck, or not being able to sell in sell mode,
    /// shows the same "cannot sell" dialog; otherwise a confirmation is built and its answer goes
    /// to SellOutSelectedHeros.
    /// </summary>
    public override void OnRightButtonClick() {
        if (this.SelectInfo.IsAllHeroInDeck) {
            UICommonDialog.Show(DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CANNOT_SELL_DESCRIPTION"),
                UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CANNOT_SELL_OK"));
            return;
        }

        if (this.mode != HeroListMode.SellMode || !this.SelectInfo.IsAbleToSell) {
            UICommonDialog.Show(DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CANNOT_SELL_DESCRIPTION"),
                                UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CANNOT_SELL_OK"));
            return;
        }

        var heros = this.SelectInfo.SelectedHeros;
        bool isHighRarityHeroIncludes = false;
        // Stops at the first high-rarity hero, which switches the dialog to its high-rare texts.
        foreach (var heroId in heros) {
            var heroData = Model.Instance.D.DeckService.GetHeroByID(heroId);
            if (DMUtility.IsHighRarityHero(heroData.Rarity)) {
                isHighRarityHeroIncludes = true;
                break;
            }
        }

        string message, okButtonText, cancelButtonText;

        // One hero formats the name with the point total; several format the count with the point
        // total.
        if (heros.Count == 1) {
            var hero = Model.Instance.D.DeckService.GetHeroByID(heros[0]);
            if (isHighRarityHeroIncludes) {
                message = string.Format(DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_SINGLE_DESCRIPTION_HIGH_RARE"),
                    hero.Name, SelectInfo.TempSocialPoint);
                okButtonText = DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_SINGLE_OK_HIGH_RARE");
                cancelButtonText = DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_SINGLE_NO_HIGH_RARE");
            } else {
                message = string.Format(DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_SINGLE_DESCRIPTION"),
                    hero.Name, SelectInfo.TempSocialPoint);
                okButtonText = DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_SINGLE_OK");
                cancelButtonText = DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_SINGLE_NO");
            }
        } else {
            if (isHighRarityHeroIncludes) {
                message = string.Format(DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_DESCRIPTION_HIGH_RARE"),
                    heros.Count, SelectInfo.TempSocialPoint);
                okButtonText = DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_OK_HIGH_RARE");
                cancelButtonText = DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_NO_HIGH_RARE");
            } else {
                message = string.Format(DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_DESCRIPTION"),
                    heros.Count, SelectInfo.TempSocialPoint);
                okButtonText = DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_OK");
                cancelButtonText = DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_NO");
            }
        }

        UICommonDialog.Show(message, okButtonText, cancelButtonText, null, UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative, SellOutSelectedHeros);
    }

    /// <summary>
    /// The header shows Name, which depends on the mode; nothing happens if the current scene has
    /// no HeaderUITitleCtrl.
    /// </summary>
    private void UpdateHeaderTitle() {
        var current = UISceneManager.Instance.Current;
        HeaderUITitleCtrl headerTitleCtrl = current.GetComponentInChildren<HeaderUITitleCtrl>();

        if (null == headerTitleCtrl) {
            return;
        }

        headerTitleCtrl.ChangeLabel(Name, false, false);
    }

    private void UpdatePointLabel() {
        // The label shows the points already held, while the total label shows the pending sale
        // value.
        sellPLabel.text = Model.Instance.D.PlayerService.SocialPoint.ToString();

        totalSellPLabel.text = string.Format(
            DMUtility.GetDicMappedString("HERO_LIST_SELL_PRICE_TOTAL"), SelectInfo.TempSocialPoint.ToString());

        if (this.isPointOverLimit) {
            this.sellPLabel.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.WarningLight;
        } else {
            this.sellPLabel.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.Default;
        }
    }
    /// <summary>
    /// Fills the header sprites in reverse column order: in sell mode (2 columns), sortSprites[0]
    /// shows select[1], the filter icon, sortSprites[1] shows select[0], and sortSprites[2] gets
    /// column -1 and is hidden, as is any slot whose icon is empty.
    /// </summary>
    private void UpdateSortIcon(string[] select) {
        var ordering = this.CreateSortDialogContents().Length;
        for (int i = 0, length = this.sortSprites.Length; i < length; ++i) {
            var column = ordering - i - 1;
            if (select.Length > column && column > -1 && !string.IsNullOrEmpty(select[column])) {
                this.sortSprites[i].gameObject.SetActive(true);
                this.sortSprites[i].spriteName = select[column];
            } else {
                this.sortSprites[i].gameObject.SetActive(false);
            }
        }
    }

    private void SellOutSelectedHeros(UICommonDialog.ButtonType buttonType) {
        // Any button other than Positive cancels the sale.
        if (buttonType != UICommonDialog.ButtonType.Positive) {
            return;
        }

        // 増える前をキャッシュ
        bool isOver = isPointOverLimit;
        Model.Instance.D.DeckService.SellHeroes(new List<long>(SelectInfo.SelectedHeros), () => {
            // A "selected only" filter is reset to "all", since the selection is cleared just
            // below and the filter would otherwise show an empty list.
            if (currentFilterIndex == 1) {
                currentFilterIndex = 0;
                var sort = this.CreateSortDialogContents();
                sortDialog.Column2Indexes[0] = sort[0].StartSelectIndex;
                sortDialog.Column2Icon[0] = string.Empty;
                currentSortSprite = new string[sort.Length];
                for (int i = sort.Length, j = 0; j < i; ++j) {
                    var icons = sort[j].SelectedIcons;
                    currentSortSprite.SetValue(icons != null && icons.Count > 0 ? icons.ToArray()[0] : string.Empty, j);
                }
                this.UpdateSortIcon(currentSortSprite);
            }
            SelectInfo.ClearSelectedHero();
            sellPLabel.text = Model.Instance.D.PlayerService.SocialPoint.ToString();
            // The pending total is shown as 0 because the selection has just been cleared.
            totalSellPLabel.text = string.Format(DMUtility.GetDicMappedString("HERO_LIST_SELL_PRICE_TOTAL"), 0);
            SelectInfo.UpdateHeroData(this.GetHeroes());
            this.UpdateHeroList();

            // Listeners are told before the completion banner shows.
            if (sellFinished != null) {
                sellFinished();
            }

            NotificationBanner.Show(DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_COMPLETE_DESCRIPTION"),
                ()=>{
                    if (isOver) {
                        UICommonDialog.Show(DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_REWARD_DES"),
                            UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_REWARD_OK"));
                    }
                },true);
        } );
    }
}
