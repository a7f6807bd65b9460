/*
 * Builds the home-screen list of battle buildings the player can deploy, and the sort dialog that
 * reorders it. Before the list opens, GetPrelaodCommand creates a PreloadCommand and keeps it in a
 * static field. That command fetches two UI atlases, one shared and one for the current
 * civilization, either from the resource cache or through asynchronous load requests. Setup then
 * copies those atlases and queries the sorted list, and CellAt gives each cell its model and the
 * atlas chosen by its CommonBundle flag. Sort choices live in static fields, so they carry over to
 * later instances, and a changed choice re-queries the list and rebuilds the view.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using DataModel;
using GameMasterType;

/// <summary>
/// 都市機能表示処理
/// </summary>
class HomeMilitaryListContent : HomeHorizontalListContentBase
{
    /// <summary>
    /// Loading-indicator step that reports isDone once every atlas it needs is available, and
    /// exposes the atlases through its two properties for Setup to read.
    /// </summary>
    public class PreloadCommand : ILoadingIndicatorCommand
    {
        #region Properties

        /// <summary>
        /// Bundle names are fixed in the constructor, and LoadComplete compares incoming names
        /// against them to decide which atlas each result fills.
        /// </summary>
        readonly string commonBuildingABName;
        readonly string civilizationABName;

        public UIAtlas CommonBuildingAtlas { get; private set; }

        public UIAtlas CivilizationAtlas { get; private set; }

        #endregion

        #region Members

        /// <summary>
        /// required starts at 1 to count Process itself and gains one for each bundle that must be
        /// loaded; done counts Process plus each matching LoadComplete. With both bundles missing,
        /// required ends at 3 and isDone turns true after Process and both callbacks. With both
        /// cached, required stays 1 and Process alone completes it.
        /// </summary>
        int done = 0;
        int required = 1;

        #endregion

        #region Constructor

        public PreloadCommand()
        {
            this.commonBuildingABName = Utility.ConvAssetBundleName("ui-civilization-common", "buildings-common", true);
            // The civilization bundle path comes from the player's current civilization at
            // construction and is stored readonly, so it does not follow a later change of
            // civilization.
            var civilizationID = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
            var abname         = DMUtility.GetBuildingAssetBundleName(civilizationID);
            var atlasname      = DMUtility.GetBuildingAtlasName(civilizationID);
            this.civilizationABName = DMUtility.AssetBundlePathOf(abname, atlasname);
        }

        #endregion

        #region Methods

        public bool isDone { get { return done == this.required; } }

        public void Process()
        {
            // A cached bundle is taken synchronously; otherwise one more completion is expected
            // and LoadComplete will set the atlas.
            if (ResourceManager.ReserveIfContains(this.commonBuildingABName))
            {
                this.CommonBuildingAtlas = ResourceManager.Get<GameObject>(this.commonBuildingABName, Daughters.CategoryEnum.Default).GetComponent<UIAtlas>();
            }
            else
            {
                ++this.required;
                ResourceManager.AddLoadRequest<GameObject>(this.commonBuildingABName, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, this.LoadComplete);
            }


            if (ResourceManager.ReserveIfContains(this.civilizationABName))
            {
                this.CivilizationAtlas = ResourceManager.Get<GameObject>(this.civilizationABName, Daughters.CategoryEnum.Default).GetComponent<UIAtlas>();
            }
            else
            {
                ++this.required;
                ResourceManager.AddLoadRequest<GameObject>(this.civilizationABName, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, this.LoadComplete);
            }

            // Counts Process itself, which matches the initial required value of 1.
            ++this.done;
        }

        void LoadComplete(Type type, string name)
        {
            // Callbacks for other bundles are ignored, so they neither set an atlas nor advance
            // done.
            if (name != this.commonBuildingABName && name != this.civilizationABName)
            {
                return;
            }

            var atlas = ResourceManager.Get<GameObject>(name, Daughters.CategoryEnum.Default).GetComponent<UIAtlas>();
            if (name == this.commonBuildingABName)
            {
                this.CommonBuildingAtlas = atlas;
            }
            else
            {
                this.CivilizationAtlas = atlas;
            }

            ++this.done;
        }

        #endregion

    }

    #region Propertyies

    /// <summary>
    /// Sprite names of the chosen sort icons, one per dialog column. The field is static, so the
    /// choice survives new instances of the list.
    /// </summary>
    static string[] currentSortSprite = new string[]{};
    /// <summary>
    /// A single sort column whose row order gives the indexes that GetSortType maps: row 0 is the
    /// ID sort and rows 1 to 6 are the stats.
    /// </summary>
    static MultipleSelectedColumn[] sortColumnSetting = new MultipleSelectedColumn[]
    { 
        new SortColumn(
            "SORT_TITLE_BATTLE_BUILDING_STATUS",
            new List<SortDialog.SortCellParam>()
            {
                new SortDialog.SortCellParam("SORT_ID",                             SortDialog.IconType.None,                 false, SortDialog.SortOrder.Desc),
                SortDialog.CreateParam("SORT_HEALTH",                             SortDialog.IconType.Hp,                   false),
                SortDialog.CreateParam("SORT_ATTACK",                            SortDialog.IconType.Attack,               false),
                SortDialog.CreateParam("SORT_MELEE_RESISTANCE",                   SortDialog.IconType.MeleeResistance,      false),
                SortDialog.CreateParam("SORT_RANGED_RESISTANCE",                  SortDialog.IconType.RangedResistance,     false),
                SortDialog.CreateParam("SORT_ATTACK_RANGE",                       SortDialog.IconType.AttackRange,          false),
                SortDialog.CreateParam("SORT_ATTACK_SPEED",                       SortDialog.IconType.AttackSpeed,          false),
            },
            isLabelDicKey: true, startSelectIndex: 0
        ),
    };

    public override string Name { get { return "CITY_BUILDING_CONFIRM_BATTLE_BUILDING_TITLE" ;} }

    public override string InformationLabelKey { get { return "CITY_LIST_BATTLE_BUILDING_NOT_BUILD"; } }
    
    public override string SortButtonKey { get { return "CITY_LIST_BUTTON_FILTER"; } }

    public override int Len { get { return this.battleBuildings.Count; } }

    public override string CellPrefabPath { get { return "Prefabs/SceneHome/UI/BattleBuildingListCell"; } }

    public override int StartIndex { get { return this.startIndex; } }

    public override string[] SortSelectedParam { 
        get { return HomeMilitaryListContent.currentSortSprite; } 
    }

    protected override string ListEmptyKey { get { return "CITY_ERROR_BUILDING_LIST_BLANK"; } }

    #endregion

    #region Members

	IList<BattleBuildingDeployable> battleBuildings;
    int startIndex;
    /// <summary>
    /// Static sort state shared across instances; OnSortContentDecide compares against it to skip
    /// re-queries that would change nothing.
    /// </summary>
    static int currentSortIndex = 0;
    static SortDialog.SortOrder currentSortOrder = SortDialog.SortOrder.Desc;

    UIAtlas commonBuildingAtlas;
    UIAtlas civilizationAtlas;

    /// <summary>
    /// Set by GetPrelaodCommand and read by Setup.
    /// </summary>
    static PreloadCommand preloadCommand;

    #endregion

    #region Methods

    /// <summary>
    /// Creates a fresh preload command and keeps it in the static field so the next Setup reads its
    /// atlases.
    /// </summary>
    public static PreloadCommand GetPrelaodCommand()
    {
        return preloadCommand = new PreloadCommand();
    }


    /// <summary>
    /// Requires GetPrelaodCommand to have run and its command to have reached isDone; otherwise
    /// preloadCommand may be null or its atlases still unset.
    /// </summary>
    public void Setup()
	{
		this.battleBuildings = this.GetMilitaryList();
        this.commonBuildingAtlas = preloadCommand.CommonBuildingAtlas;
        this.civilizationAtlas   = preloadCommand.CivilizationAtlas;
        this.startIndex = 0;
	}


	protected override void CellAt(int index, GameObject cell) {
		var model = this.battleBuildings[index];
		var item  = cell.GetComponent<BattleBuildingListItem>();
        // CommonBundle picks the shared atlas; otherwise the civilization atlas is used.
        item.Setup(model, (model.CommonBundle ? this.commonBuildingAtlas : this.civilizationAtlas) );
		// Subscribed here and removed in Retire, so a recycled cell drops the handler from its
		// earlier use.
		item.OnDetailCallback += this.OnDetailClick;
    }

    public override void Retire (UIWidget cell)
	{
		var item = cell.GetComponent<BattleBuildingListItem>();
        item.OnDetailCallback -= this.OnDetailClick;
       base.Retire(cell);
	}

    void OnDetailClick(DataModel.BattleBuildingDeployable model)
    {
        var id = model.BattleBuildingMId;
        // Remembers the clicked row as the start index; FindIndex yields -1 when no id matches.
        // The cast relies on the list being a List<T>.
        this.startIndex = (this.battleBuildings as List<BattleBuildingDeployable>).FindIndex(
            t => t.BattleBuildingMId == id
        );

        DetailDialog.ShowBattleBuilding(model);
    }

    public override MultipleSelectedColumn[] CreateSortDialogContents()
    {
        return HomeMilitaryListContent.sortColumnSetting;
    }

    public override void OnSortContentDecide(SortDialog.SelectedResult result)
    {
        // Takes the first icon of each of the three columns, with an empty string where a column
        // has none, so after a decision SortSelectedParam holds three entries.
        HomeMilitaryListContent.currentSortSprite = new string[]{
            (result.Column1Icon != null && result.Column1Icon.Count > 0 ? result.Column1Icon[0] : string.Empty),
            (result.Column2Icon != null && result.Column2Icon.Count > 0 ? result.Column2Icon[0] : string.Empty),
            (result.Column3Icon != null && result.Column3Icon.Count > 0 ? result.Column3Icon[0] : string.Empty),
        };

        var sortIndex = result.Column1Indexes[0];
        var sortOrder = result.Column1SortOrder;

		// An unchanged index and order leave the list as it is.
		if (sortIndex == HomeMilitaryListContent.currentSortIndex &&
			sortOrder == HomeMilitaryListContent.currentSortOrder)
		{
			return;
		}

		HomeMilitaryListContent.currentSortIndex = sortIndex;
        HomeMilitaryListContent.currentSortOrder = sortOrder;

        // Re-queries with the new static state and starts the rebuilt view from the first row.
        this.battleBuildings = this.GetMilitaryList();
        this.startIndex = 0;
        base.SetupListView();
    }

    IList<BattleBuildingDeployable> GetMilitaryList()
    {
        // When the ID sort is selected, the stored order is overwritten with Asc before the query,
        // so the ID sort is always requested ascending, whatever order the dialog returned.
        if (HomeMilitaryListContent.currentSortIndex == 0)
        {
            HomeMilitaryListContent.currentSortOrder = SortDialog.SortOrder.Asc;
        }

        // Passes the unlocked technologies, civilization ID and age, together with the mapped sort
        // type and order, to the battle service, which returns the list.
        var models = Model.Instance.D.BattleService.GetSortedAvailableBattleBuildings(
            Model.Instance.D.City.TechnologyTree.UnlockedTechnologies,
            Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID,
            Model.Instance.D.City.PlayerCivilization.CurrentCivilization.Age,
            this.GetSortType(HomeMilitaryListContent.currentSortIndex),
            this.GetOrderType(HomeMilitaryListContent.currentSortOrder)
        );


        return models;
    }

    BattleBuildingSortType GetSortType (int sortIndex)
    {
        // Maps a dialog row index to a service sort type, and unknown indexes fall back to the ID
        // sort. For example, index 3, the melee resistance row, maps to Defence.
        switch (sortIndex)
        {
            case 0: return BattleBuildingSortType.Sort;
            case 1: return BattleBuildingSortType.Hp;
            case 2: return BattleBuildingSortType.Attack;
            case 3: return BattleBuildingSortType.Defence;
            case 4: return BattleBuildingSortType.RangeDefence;
            case 5: return BattleBuildingSortType.MaxAttackRange;
            case 6: return BattleBuildingSortType.AttackSpeed;
            case 7: return BattleBuildingSortType.PeriodProduceSec;
            default: return BattleBuildingSortType.Sort;
        }
    }

    BattleBuildingOrderType GetOrderType (SortDialog.SortOrder sortOrder)
    {
        // Orders not listed here fall back to ascending.
        switch (sortOrder)
        {
            case SortDialog.SortOrder.Asc: return BattleBuildingOrderType.SortAsc;
            case SortDialog.SortOrder.Desc: return BattleBuildingOrderType.SortDesc;
            default: return BattleBuildingOrderType.SortAsc;
        }
    }

    #endregion
}
