/*
 * Lists the soldier types the player holds, with a sort column and a category filter, and lets the
 * player dismiss soldiers through a count spinner. GetSoldierList queries type data for the static
 * sort and filter state and keeps only types that have ready or not-ready soldiers. SetupListView
 * prunes an emptied entry before the base class builds the view. CellAt binds each cell and
 * records it in Lists, which OnSubButtonClick uses to switch every live cell between basic and
 * dismiss display. OnExecuteClick selects a cell, locks scrolling and the sort buttons, and opens
 * the spinner, whose callbacks refresh the list and undo the lock when it closes.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using DataModel;

public class OwnerSoldierListContent : SoldierListContentBase 
{

    #region Properties

    public override string Name { get { return "CITY_LIST_POOL_SOLDIER_TITLE"; } }

    /// <summary>
    /// Static sort and filter state shared by all instances; a filterIndex of 0 means no category
    /// filter.
    /// </summary>
    static int sortIndex   = 0;
    static SortDialog.SortOrder sortOrder = SortDialog.SortOrder.Desc;
    static int filterIndex = 0;

    private SoldierListContentBase.SoldierShowType ShowType { get; set; }

    /// <summary>
    /// Built on the first request in CreateSortDialogContents and reused after that.
    /// </summary>
    static MultipleSelectedColumn[] sortSetting;

    static string[] sortSprite = new string[]{ };
    public override string[] SortSelectedParam { 
        get {
            return OwnerSoldierListContent.sortSprite; 
        }
    }

    protected override string ListEmptyKey { get { return "CITY_ERROR_SOLDIER_LIST_BLANK"; } }

    #endregion

    private ISoldierCountSpinner spinner;

    /// <summary>
    /// Every setup starts in basic display, after the base class has wired up the list view.
    /// </summary>
    public override void SetupHomeHorizontalListContent(UIJITContent listView, UILabel informationValueLabel, UISmartGrid informationGrid, bool showResourceUI)
    {
        base.SetupHomeHorizontalListContent(listView, informationValueLabel, informationGrid, showResourceUI);
        this.ShowType = SoldierListContentBase.SoldierShowType.BasicInfo;
    }

    public override MultipleSelectedColumn[] CreateSortDialogContents()
    {
        if (OwnerSoldierListContent.sortSetting == null)
        {
            // Column 1 sorts by ID or by a stat. Column 2 is a single-choice category filter whose
            // row 0 shows all soldiers.
            OwnerSoldierListContent.sortSetting = new MultipleSelectedColumn[]
            {
                new SortColumn(
                    "SORT_TITLE_SOLDIER_STATUS",
                    new List<SortDialog.SortCellParam>()
                    { 
                        new SortDialog.SortCellParam("SORT_ID",                             SortDialog.IconType.None,                     false, SortDialog.SortOrder.Desc),
                        SortDialog.CreateParam("SORT_HEALTH",                             SortDialog.IconType.Hp,                       false),
                        SortDialog.CreateParam("SORT_ATTACK",                            SortDialog.IconType.Attack,                   false),
                        SortDialog.CreateParam("SORT_MELEE_RESISTANCE",                   SortDialog.IconType.MeleeResistance,          false),
                        SortDialog.CreateParam("SORT_RANGED_RESISTANCE",                  SortDialog.IconType.RangedResistance,         false),
                        SortDialog.CreateParam("SORT_MOBILITY",                          SortDialog.IconType.Mobility,                 false),
                        SortDialog.CreateParam("SORT_ATTACK_RANGE",                       SortDialog.IconType.AttackRange,              false),
                        SortDialog.CreateParam("SORT_ATTACK_SPEED",                       SortDialog.IconType.AttackSpeed,              false),
                    },
                    isLabelDicKey: true, startSelectIndex: 0
                ),
                new SingleSelectedColumn(
                    "SEARCH_TITLE_SOLDIER_CATEGORY",
                    new List<SortDialog.SortCellParam>()
                    { 
                        SortDialog.CreateParam("SEARCH_SOLDIER_ALL",                SortDialog.IconType.None,                     false),
                        SortDialog.CreateParam("SEARCH_SOLDIER_SWORDSMAN",          SortDialog.IconType.SoldierSwordsman,         false),
                        SortDialog.CreateParam("SEARCH_SOLDIER_SPEARMAN",           SortDialog.IconType.SoldierSpearman,          false),
                        SortDialog.CreateParam("SEARCH_SOLDIER_CAVALRY",            SortDialog.IconType.SoldierCavalry,           false),
                        SortDialog.CreateParam("SEARCH_SOLDIER_ARCHER",             SortDialog.IconType.SoldierArcher,            false),
                        SortDialog.CreateParam("SEARCH_SOLDIER_UNIQUE_UNIT",        SortDialog.IconType.SoldierUniqueUnit,        false),
                    },
                    isLabelDicKey: true, startSelectIndex: 0
                 ),
            };
        }
        return OwnerSoldierListContent.sortSetting;
    }

    public override void OnSortContentDecide(SortDialog.SelectedResult result)
    {
        OwnerSoldierListContent.sortSprite = new string[]{
            (result.Column1Icon != null && result.Column1Icon.Count > 0 ? result.Column1Icon[0] : string.Empty),
            (result.Column2Icon != null && result.Column2Icon.Count > 0 ? result.Column2Icon[0] : string.Empty),
            (result.Column3Icon != null && result.Column3Icon.Count > 0 ? result.Column3Icon[0] : string.Empty),
        };

        var index1  = result.Column1Indexes[0];
        var order   = result.Column1SortOrder;

        // Column 2 holds the selected filter row.
        var index2  = result.Column2Indexes[0];

        // Only a change in sort index, order or filter re-queries the list.
        if (index2 == OwnerSoldierListContent.filterIndex &&
            index1 == OwnerSoldierListContent.sortIndex &&
            order == OwnerSoldierListContent.sortOrder)
        {
            return;
        }

        OwnerSoldierListContent.sortIndex   = index1;
        OwnerSoldierListContent.sortOrder   = order;
        OwnerSoldierListContent.filterIndex = index2;

        this.SoldierList = this.GetSoldierList();
        this.CurrentStartIndex = 0;
        base.SetupListView();
    }

    /**
     *  簡易情報表示
     */
    public override void OnSubButtonClick()
    {
        // Toggles between basic and dismiss-select display and applies the result to every cell
        // that CellAt recorded.
        var type = this.ShowType == SoldierListContentBase.SoldierShowType.BasicInfo
                            ? SoldierListContentBase.SoldierShowType.SelectForDismissInfo 
                            : SoldierListContentBase.SoldierShowType.BasicInfo;
        this.ShowType = type;

        foreach(var cell in this.Lists.Values)
        {
            cell.CurrType = type;
        }
    }

    /// <summary>
    /// Closes the dismiss spinner, then removes the top screen.
    /// </summary>
    public override void OnLockAreaClick() {
        (this.GetSpinner() as SoldierForDismissSpinner).OnClosedClick();
        UISceneManager.Instance.RemoveScreen(false);
    }

    protected override void CellAt (int index, GameObject cell)
    {
        var model = this.SoldierList[index];
        var item = cell.GetComponent<SoldierListItem>();
        item.Setup(index, model.soldierID, SoldierListContentBase.SoldierListInfoType.OWNER
            , model.soldierTypeData
            , this.ShowType
            , model.building
        );
        item.OnExecuteCallback += this.OnExecuteClick;
        item.OnDetailCallback += this.OnDetailClick;
        // While a soldier is selected (SelectSoldierId above -1), every cell is drawn as selected
        // and all but the matching one are grayed out. With none selected, cells are neither
        // selected nor grayed out.
        var selected = false;
        var masked = false;
        if (this.SelectSoldierId > -1) {
            masked = (model.soldierID != this.SelectSoldierId);
            selected = true;
        }
        item.GrayoutImmediate(masked);
        item.Selected(selected);
        // Recorded so that OnSubButtonClick can reach the live cells.
        this.Lists[index] = item;
    }

    public override void SetupListView()
    {
        var city = Model.Instance.D.City;

        // Drops the first soldier type that has neither ready nor not-ready soldiers. Stopping
        // right after Remove keeps the foreach from continuing over the changed list, so at most
        // one entry goes per call.
        foreach(var solider in this.SoldierList)
        {
            if(city.GetNumberSoldiersNotReady(solider.soldierID) <= 0 &&
                city.GetSoldierCount(solider.soldierID) <= 0) {
                ((IList<SoldierListContentBase.SoldierData>)this.SoldierList).Remove(solider);
                break;
            }
        }

        base.SetupListView();
    }
    /// <summary>
    /// セルをタッチした時処理
    /// </summary>
    /// <param name="soldier">兵士データ.</param>
    protected override void OnExecuteClick (ISoldier soldier, Action onUpdate, Action onClose, DataModel.IProduceSoldierBuilding building)
    {
        // Scrolling is disabled while the spinner is open and re-enabled in its close callback.
        var scrollView = ListView.transform.parent.GetComponent<UIScrollViewMod>();
        this.SelectedCell(true, soldier.ID);
        scrollView.enabled = false;

        // The update callback refreshes the cell and then checks whether the type has run out. The
        // close callback undoes the lock area, the selection, the scroll lock and the button lock,
        // in that order.
        var spinner = this.GetSpinner();
        (spinner as SoldierForDismissSpinner).Setup(soldier.ID, 
            () => { onUpdate.Invoke(); this.CheckDissmissResult(soldier.ID); }
            , null, () => { 
                this.OnShowLockArea(false); 
                this.SelectedCell(false, soldier.ID); 
                onClose.Invoke(); 
                scrollView.enabled = true;
                this.OnCtrlSortAndSubBotton(true, true);
            }
        );
        // The sort and sub buttons are disabled before the spinner shows, and the lock area
        // appears once showing completes.
        this.OnCtrlSortAndSubBotton(false, false);
        spinner.Show(() => { this.OnShowLockArea(true); } );
    }

    protected override void OnDetailClick(ISoldier soldier)
    {
        // Keeps the row of the clicked soldier as the start index; if none matches, the previous
        // index stays.
        for(int i = 0, length = this.SoldierList.Count ; i < length ; i++)
        {
            if(this.SoldierList[i].soldierID == soldier.ID )
            {
                this.CurrentStartIndex = i;
                break;
            }
        }
        DetailDialog.ShowSoldier(soldier.ID, SoldierDetailDialogItem.Mode.Dismiss, false);
    }

    /**
     *  兵士一覧を取得
     *  いないかも
     */
    protected override List<SoldierData> GetSoldierList()
    {
        var list = new List<SoldierData>();
        IList<ISoldierTypeData> allSoldier;

        var c = Model.Instance.D.City;

        // Filter row 0 shows all types. Any other row n selects the group type with value n - 1,
        // so row 1 gives value 0.
        if (OwnerSoldierListContent.filterIndex == 0)
        {
            allSoldier = c.GetAvailableSoldierTypeData(this.GetSortType(OwnerSoldierListContent.sortIndex, OwnerSoldierListContent.sortOrder));
        }
        else
        {
            var soldierGroupType = (DataModel.TroopsClasses.SoldierGroupType)(OwnerSoldierListContent.filterIndex - 1);
            allSoldier = c.GetAvailableSoldierTypeData(this.GetSortType(OwnerSoldierListContent.sortIndex, OwnerSoldierListContent.sortOrder), soldierGroupType);
        }

        foreach (var soldier in allSoldier)
        {
            // Types with no soldiers and none that are not ready are skipped.
            if (soldier.SoldierCount <= 0
                && c.GetNumberSoldiersNotReady(soldier.SoldierTypeId) <= 0  ) { continue; }
            list.Add(new SoldierData() 
                {
                    soldierID       = soldier.SoldierTypeId,
                    soldierType     = soldier.Master.SoldierType,
                    soldierTypeData = soldier,
                }
            );
        }


        return list;
    }

    private ISoldierCountSpinner GetSpinner() 
    {
        // Reuses the cached spinner when it is a SoldierForDismissSpinner; otherwise it makes and
        // caches a new one, so OnExecuteClick and OnLockAreaClick act on the same instance.
        if (this.spinner != null && this.spinner is SoldierForDismissSpinner)
        {
            return this.spinner;
        }
        else
        {
            return (this.spinner = new SoldierForDismissSpinner());
        }
    }
    private void CheckDissmissResult(int soldierID) {

        // Rebuilds the view only when the dismissed type is still listed and its ready count is 0.
        // SetupListView then drops it if it also has no soldiers that are not ready.
        foreach (var solider in this.SoldierList) {
            if (solider.soldierID == soldierID &&
                Model.Instance.D.City.GetSoldierCount(soldierID) <= 0
            ) {
                this.SetupListView();
                break;
            }
        }
    }

    /// <summary>
    /// Linear search for the type data whose id is sid; returns the first match, or null when none
    /// matches.
    /// </summary>
    private DataModel.ISoldierTypeData GetCost(int sid, IList<DataModel.ISoldierTypeData> allSolider) {
        foreach (var soldierType in allSolider) {
            if (soldierType.SoldierTypeId == sid)
                return soldierType;
        }
        return null;
    }
}
