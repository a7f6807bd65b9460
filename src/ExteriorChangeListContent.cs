using System.Collections.Generic;
using DataModel;
using UnityEngine;

/// <summary>
/// The civilizations whose exterior a placed building can take; clicking a cell changes the
/// building's exterior to it, after the checks the cell makes.
/// </summary>
public class ExteriorChangeListContent : HomeHorizontalListContentBase
{
    private readonly IBuilding building;

    private IList<ICivilization> civilizations;

    public ExteriorChangeListContent(IBuilding building)
    {
        this.building = building;
    }

    public override string Name { get { return string.Empty; } }

    public override string CellPrefabPath { get { return ResType.HOME_EXTERIOR_CHANGE_LIST_CELL; } }

    public override int Len { get { return civilizations == null ? 0 : civilizations.Count; } }

    public override void SetupHomeHorizontalListContent(UIJITContent listView, UILabel informationValueLabel, UISmartGrid informationGrid, bool showResourceUI)
    {
        base.SetupHomeHorizontalListContent(listView, informationValueLabel, informationGrid, showResourceUI);
        civilizations = building.ExteriorChangeCivilizations;
    }

    protected override void CellAt(int index, GameObject cell)
    {
        ICivilization civilization = civilizations[index];
        string path = DMUtility.AssetBundlePathOf(
            DMUtility.GetBuildingAssetBundleName(building.BuildingClassId, civilization.Age, civilization.CivilizationID),
            DMUtility.GetBuildingAtlasName(building.BuildingClassId, civilization.Age, civilization.CivilizationID));
        UIAtlas atlas = ResourceManager.Get<GameObject>(path, Daughters.CategoryEnum.Home).GetComponent<UIAtlas>();
        // The light shows the level of the technology that limits the building, 1 when none does.
        ITechnology technology = building.LevelLimitTechnology;
        string lightName = string.Format("bg-tech-thumb-light-lv{0}", technology == null ? 1 : technology.Level);
        cell.GetComponent<ExteriorChangeListCell>().Setup(civilization, building, atlas, lightName);
    }
}
