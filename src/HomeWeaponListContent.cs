/*
 * Builds the home-screen list of deployable siege weapons and its sort dialog, following the same
 * pattern as the battle building list but without atlases. Setup queries the sorted list from the
 * battle service. CellAt binds each cell and subscribes its detail callback, which Retire removes
 * again. A detail click records the row and opens a detail dialog screen. The chosen sort index
 * and order live in static fields, so they persist across instances, and a changed choice
 * re-queries the list and rebuilds the view.
 */
using UnityEngine;

using System.Collections.Generic;

using DataModel;
using GameMasterType;

/// <summary>
/// 都市機能表示処理
/// </summary>
class HomeWeaponListContent : HomeHorizontalListContentBase
{
    /// <summary>
    /// No assets are needed here. required and done both stay 0, so isDone is true at once and
    /// Process does nothing.
    /// </summary>
    public class PreloadCommand : ILoadingIndicatorCommand {

        int required;
        int done;

        public PreloadCommand() { }

        public bool isDone { get { return done == required; } }

        public void Process() { }
    }

    #region Propertyies

    /// <summary>
    /// Chosen sort icon sprites, one per dialog column, kept in a static field across instances.
    /// </summary>
    static string[] currentSortSprite = new string[] { };
    /// <summary>
    /// Row order defines the indexes that GetSortType maps: 0 is the ID sort and 1 to 7 are the
    /// stats, with mobility at 5.
    /// </summary>
    static MultipleSelectedColumn[] sortColumnSetting = new MultipleSelectedColumn[]
    { 
        new SortColumn(
            "SORT_TITLE_ARMS_STATUS",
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
    };

    public override string Name { get { return "CITY_BUILDING_CONFIRM_WEAPON_TITLE" ;} }

    public override string InformationLabelKey { get { return "CITY_LIST_ARMS_NOT_PRODUCE"; } }

    public override string SortButtonKey { get { return "CITY_LIST_BUTTON_FILTER"; } }

    public override string[] SortSelectedParam { 
        get { return HomeWeaponListContent.currentSortSprite; } 
    }

    protected override string ListEmptyKey { get { return "CITY_ERROR_WEAPON_LIST_BLANK"; } }

    public override string CellPrefabPath { get { return "Prefabs/SceneHome/UI/WeaponListCell"; } }

    public override int Len { get { return this.weapons.Count; } }

    public override int StartIndex { get { return this.startIndex; } }

    #endregion

    #region Members

	IList<WeaponSiegeDeployable> weapons;
    int startIndex;

    /// <summary>
    /// Static sort state that OnSortContentDecide compares against to skip choices that have not
    /// changed.
    /// </summary>
    static int currentSortIndex = 0;
    static SortDialog.SortOrder currentSortOrder = SortDialog.SortOrder.Desc;
    static PreloadCommand preloadCommand = null;

    #endregion

    #region Methods

    /// <summary>
    /// Returns a new command with nothing to load and keeps it in the static field.
    /// </summary>
    public static PreloadCommand GetPrelaodCommand() {
        return preloadCommand = new PreloadCommand();
    }

    /// <summary>
    /// Fetches the list using the current static sort state and starts at the first row.
    /// </summary>
    public void Setup()
    {
		this.weapons = this.GetWeaponSiegeList();
        this.startIndex = 0;
    }

    void OnDetailClick(WeaponSiegeDeployable model)
    {
        var id = model.BattleWeaponSiegeMId;
        // Keeps the clicked row as the start index, or -1 if no id matches. The cast relies on the
        // list being a List<T>.
        this.startIndex = (this.weapons as List<WeaponSiegeDeployable>).FindIndex(
            t => t.BattleWeaponSiegeMId == id
        );

        // Opens the detail dialog with a bottom transition. Once its GameObject exists, the
        // callback builds a WeaponDetailDialogItem and fills it with the clicked model.
        UISceneManager.Instance.AddScreen(
            "Prefabs/SceneHome/UI/DetailDialog/DetailDialog",
            new TransitionBottom(),
            go => {
                var item = go.GetComponent<DetailDialog>().Setup<WeaponDetailDialogItem>(true);
                item.Setup(model);
            }
        );
    }

    public override MultipleSelectedColumn[] CreateSortDialogContents()
    {
        return HomeWeaponListContent.sortColumnSetting;
    }

    public override void OnSortContentDecide(SortDialog.SelectedResult result)
    {
        // Takes the first icon of each column, or an empty string, which gives three entries.
        HomeWeaponListContent.currentSortSprite = new string[]{
            (result.Column1Icon != null && result.Column1Icon.Count > 0 ? result.Column1Icon[0] : string.Empty),
            (result.Column2Icon != null && result.Column2Icon.Count > 0 ? result.Column2Icon[0] : string.Empty),
            (result.Column3Icon != null && result.Column3Icon.Count > 0 ? result.Column3Icon[0] : string.Empty),
        };

        var sortIndex = result.Column1Indexes[0];
        var sortOrder = result.Column1SortOrder;

		// An unchanged index and order keep the current list.
		if (sortIndex == HomeWeaponListContent.currentSortIndex &&
			sortOrder == HomeWeaponListContent.currentSortOrder)
		{
			return;
		}

		HomeWeaponListContent.currentSortIndex = sortIndex;
        HomeWeaponListContent.currentSortOrder = sortOrder;

        this.weapons = this.GetWeaponSiegeList();
        this.startIndex = 0;
        base.SetupListView();
    }

    IList<WeaponSiegeDeployable> GetWeaponSiegeList()
    {
        // The ID sort is forced to ascending, and the stored order is overwritten before the
        // query.
        if (HomeWeaponListContent.currentSortIndex == 0)
        {
            HomeWeaponListContent.currentSortOrder = SortDialog.SortOrder.Asc;
        }

        var models = Model.Instance.D.BattleService.GetSortedAvailableWeaponSieges(
            Model.Instance.D.City.TechnologyTree.UnlockedTechnologies,
            Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID,
            Model.Instance.D.City.PlayerCivilization.CurrentCivilization.Age,
            this.GetSortType(HomeWeaponListContent.currentSortIndex),
            this.GetOrderType(HomeWeaponListContent.currentSortOrder)
        );

        return models;
    }

    /// <summary>
    /// Unknown indexes fall back to the ID sort. Index 5 maps to MoveSpeed, which matches the
    /// mobility row.
    /// </summary>
    WeaponSiegeSortType GetSortType (int sortIndex)
    {
        switch (sortIndex)
        {
            case 0: return WeaponSiegeSortType.Sort;
            case 1: return WeaponSiegeSortType.Hp;
            case 2: return WeaponSiegeSortType.Attack;
            case 3: return WeaponSiegeSortType.Defence;
            case 4: return WeaponSiegeSortType.RangeDefence;
            case 5: return WeaponSiegeSortType.MoveSpeed;
            case 6: return WeaponSiegeSortType.MaxAttackRange;
            case 7: return WeaponSiegeSortType.AttackSpeed;
            case 8: return WeaponSiegeSortType.PeriodProduceSec;
            default: return WeaponSiegeSortType.Sort;
        }
    }

    /// <summary>
    /// Orders not listed here fall back to ascending.
    /// </summary>
    WeaponSiegeOrderType GetOrderType (SortDialog.SortOrder sortOrder)
    {
        switch (sortOrder)
        {
            case SortDialog.SortOrder.Asc: return WeaponSiegeOrderType.SortAsc;
            case SortDialog.SortOrder.Desc: return WeaponSiegeOrderType.SortDesc;
            default: return WeaponSiegeOrderType.SortAsc;
        }
    }

	protected override void CellAt(int index, GameObject cell) {
		var model = this.weapons[index];
		var item  = cell.GetComponent<WeaponListItem>();
		item.Setup(model);
		// Removed again in Retire, so a recycled cell drops the handler from its earlier use.
		item.OnDetailCallback += this.OnDetailClick;
    }

    public override void Retire (UIWidget cell)
	{
		var item = cell.GetComponent<WeaponListItem>();
        item.OnDetailCallback -= this.OnDetailClick;
		base.Retire(cell);
	}

    #endregion
}
