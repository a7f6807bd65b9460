/*
 * Supplies the town's building list to the horizontal list base. Setup loads the buildings for the
 * saved filter, and the base calls CellAt for each cell it shows. CellAt hooks the execute and
 * detail handlers, and Retire unhooks them when a cell is recycled. Execute on a building that can
 * be built now runs Build. Any other execute, and every thumbnail click, opens the category's
 * detail panel with Build as its action. The filter is static and survives reopening, and a new
 * filter reloads the list from its start.
 */
using System;
using System.Collections.Generic;
using DataModel;
using Sisters;
using UnityEngine;

/// <summary>
/// The buildings of the player's civilization: a cell's execute starts placing the building on the
/// town, and its thumbnail opens the building's detail, whose build button does the same.
/// </summary>
public class BuildingListContent : HomeHorizontalListContentBase
{
    /// <summary>
    /// The campaign badge effect every cell receives through the effect loader.
    /// </summary>
    public const string CampaignBadgePath = "Tmp/effect/ValueAnim/CampaignBelt";

    private readonly UIEffectLoader effectLoader;

    private IList<IBuildingClassData> buildings;

    /// <summary>
    /// Reported through StartIndex. It is zero after a filter change and is set to a building's
    /// position when that building's detail opens.
    /// </summary>
    private int startIndex;

    /// <summary>
    /// Static so the filter survives reopening the list. The rows follow BuildingFilterType, so the
    /// chosen row is the filter's value.
    /// </summary>
    private static int filterIndex = 0;

    /// <summary>
    /// One column of six rows. Each row's index is cast straight to BuildingFilterType, so the rows
    /// must stay in that enum's order.
    /// </summary>
    private static readonly MultipleSelectedColumn[] filterSetting = new MultipleSelectedColumn[]
    {
        new SingleSelectedColumn(
            "SEARCH_TITLE_BUILDING_CATEGORY",
            new List<SortDialog.SortCellParam>()
            {
                SortDialog.CreateParam("SEARCH_BUILDING_ALL",           SortDialog.IconType.None,          false),
                SortDialog.CreateParam("SEARCH_BUILDING_BUILDABLE_ALL", SortDialog.IconType.BuildableAll,  false),
                SortDialog.CreateParam("SEARCH_BUILDING_RESOURCE",      SortDialog.IconType.Resource,      false),
                SortDialog.CreateParam("SEARCH_BUILDING_SOLDIER",       SortDialog.IconType.Soldier,       false),
                SortDialog.CreateParam("SEARCH_BUILDING_DECORATION",    SortDialog.IconType.Decoration,    false),
                SortDialog.CreateParam("SEARCH_BUILDING_OTHER",         SortDialog.IconType.CityOther,     false),
            },
            isLabelDicKey: true, startSelectIndex: 0
        ),
    };

    public BuildingListContent(UIEffectLoader effectLoader)
    {
        this.effectLoader = effectLoader;
    }

    public override string Name { get { return string.Empty; } }

    public override string CellPrefabPath { get { return ResType.HOME_BUILDING_LIST_CELL; } }

    public override string SortButtonKey { get { return "CITY_LIST_BUTTON_FILTER"; } }

    /// <summary>
    /// Zero until setup has loaded the buildings.
    /// </summary>
    public override int Len { get { return buildings == null ? 0 : buildings.Count; } }

    public override int StartIndex { get { return startIndex; } }

    protected override string ListEmptyKey { get { return "CITY_ERROR_BUILDING_LIST_BLANK"; } }

    public override void SetupHomeHorizontalListContent(UIJITContent listView, UILabel informationValueLabel, UISmartGrid informationGrid, bool showResourceUI)
    {
        base.SetupHomeHorizontalListContent(listView, informationValueLabel, informationGrid, showResourceUI);
        // Reloaded from the static filter on every setup, so a filter chosen earlier still
        // applies.
        buildings = Model.Instance.D.City.GetAvailableFilteringBuildingClassData((BuildingFilterType)filterIndex);
    }

    public override MultipleSelectedColumn[] CreateSortDialogContents()
    {
        return filterSetting;
    }

    /// <summary>
    /// An unchanged filter skips the rebuild and keeps the scroll position.
    /// </summary>
    public override void OnSortContentDecide(SortDialog.SelectedResult result)
    {
        // Column1Indexes[0] is the row chosen in the only column, which is the filter's value.
        if (result.Column1Indexes[0] == filterIndex)
        {
            return;
        }
        filterIndex = result.Column1Indexes[0];
        buildings = Model.Instance.D.City.GetAvailableFilteringBuildingClassData((BuildingFilterType)filterIndex);
        startIndex = 0;
        // The reset startIndex makes the rebuilt list begin at its first building.
        base.SetupListView();
    }

    /// <summary>
    /// The guide's target: the list's cells, by the master id of the building each shows.
    /// </summary>
    public override object GetGuideTarget()
    {
        // Only the cells the list view currently holds are included. A building id shown by two
        // cells keeps the later cell.
        var cells = new Dictionary<int, BuildingListCell>();
        foreach (var cell in ListView.Cells)
        {
            var item = cell.GetComponent<BuildingListCell>();
            // item.Index, set in CellAt, maps each cell back to its building in the current list.
            cells[buildings[item.Index].BuildingClassID] = item;
        }
        return cells;
    }

    public override void HiddenScreen()
    {
        // Disposes the effect loader that supplied the cells' campaign badges.
        effectLoader.Dispose();
    }

    protected override void CellAt(int index, GameObject cell)
    {
        IBuildingClassData data = buildings[index];
        var item = cell.GetComponent<BuildingListCell>();
        item.Index = index;
        item.SetBuildingList(data, GetAtlas(data), effectLoader.GetResource(CampaignBadgePath));
        // Retire removes these same handlers when the cell is recycled, so each use of a cell
        // holds one subscription.
        item.OnExecuteCallback += OnExecuteClick;
        item.OnDetailCallback += OnDetailClick;
    }

    public override void Retire(UIWidget cell)
    {
        var item = cell.GetComponent<BuildingListCell>();
        item.OnExecuteCallback -= OnExecuteClick;
        item.OnDetailCallback -= OnDetailClick;
        item.Retire();
        base.Retire(cell);
    }

    /// <summary>
    /// A building that cannot be built now opens its detail, whose build button tells the player why.
    /// </summary>
    private void OnExecuteClick(IBuildingClassData data, bool isDiscounted, Action onDone)
    {
        // The build status is read at click time rather than when the cell was filled.
        if (Model.Instance.D.City.GetStatusBuild(data.BuildingClassID) != DataModel.BuildingClasses.BuildStatus.AVAILABLE)
        {
            OnDetailClick(data);
            return;
        }
        Build(data, isDiscounted, onDone);
    }

    private void OnDetailClick(IBuildingClassData data)
    {
        // Remembers where the chosen building sits, so the list can report it through StartIndex.
        startIndex = buildings.IndexOf(data);
        // Build is passed as the detail panel's action, so its build button goes through the same
        // path as a cell's execute.
        ShowDetail(data, Build);
    }

    /// <summary>
    /// Closes the screens back to the town and starts placing the building there.
    /// </summary>
    private static void Build(IBuildingClassData data, bool isDiscounted, Action onDone)
    {
        // A caller's onDone runs in place of the default unwinding; with no onDone, every screen
        // above the root is removed.
        if (onDone != null)
        {
            onDone();
        }
        else
        {
            UISceneManager.Instance.RemoveUntilRoot(true, false);
        }
        // A building still marked new is marked read in the list before placement starts.
        if (data.IsNew)
        {
            data.MarkAsReadBuildingList();
        }
        // The town's construction callback receives the building wrapped in a list of objects.
        Home.HomeCtrl.Instance.OnConstructionCallback(new List<object> { data });
    }

    /// <summary>
    /// The detail panel made for the building's category.
    /// </summary>
    public static void ShowDetail(IBuildingClassData data, Action<IBuildingClassData, bool, Action> onExecute)
    {
        // The four soldier producers share one panel and the four resource producers another. Any
        // category not listed falls back to the decoration panel.
        switch (data.BuildingCategory)
        {
            case BuildingCategory.town_center:
                DetailDialog.ShowBuilding<HomeTownCenterDetailParts>(data, onExecute);
                break;
            case BuildingCategory.pool_resource:
                DetailDialog.ShowBuilding<HomeStoreHouseDetailParts>(data, onExecute);
                break;
            case BuildingCategory.pool_soldier:
                DetailDialog.ShowBuilding<HomeArmyHouseDetailParts>(data, onExecute);
                break;
            case BuildingCategory.produce_soldier_militia:
            case BuildingCategory.produce_soldier_spearman:
            case BuildingCategory.produce_soldier_archer:
            case BuildingCategory.produce_soldier_cavalry:
                DetailDialog.ShowBuilding<HomeSoldierTrainDetailParts>(data, onExecute);
                break;
            case BuildingCategory.produce_resource_food:
            case BuildingCategory.produce_resource_wood:
            case BuildingCategory.produce_resource_stone:
            case BuildingCategory.produce_resource_gold:
                DetailDialog.ShowBuilding<HomeResourceDetailParts>(data, onExecute);
                break;
            default:
                DetailDialog.ShowBuilding<HomeDecorationDetailParts>(data, onExecute);
                break;
        }
    }

    /// <summary>
    /// The atlas holding the building's picture in the player's civilization and age.
    /// </summary>
    private static UIAtlas GetAtlas(IBuildingClassData data)
    {
        // The atlas depends on the player's current civilization and its age: the bundle and atlas
        // names are built from the building id, the age and the civilization id.
        ICivilization civilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
        string path = DMUtility.AssetBundlePathOf(
            DMUtility.GetBuildingAssetBundleName(data.BuildingClassID, civilization.Age, civilization.CivilizationID),
            DMUtility.GetBuildingAtlasName(data.BuildingClassID, civilization.Age, civilization.CivilizationID));
        // Loaded in the Home category, and the atlas is taken from the loaded object's UIAtlas
        // component.
        return ResourceManager.Get<GameObject>(path, Daughters.CategoryEnum.Home).GetComponent<UIAtlas>();
    }
}
