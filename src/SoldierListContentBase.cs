using System;
using System.Collections.Generic;
using DataModel;
using DataModel.TroopsClasses;
using Sisters;
using UnityEngine;

/// <summary>
/// Shared list content for soldier types: keeps the soldier list and the cells on screen, and hands
/// each cell's execute and detail clicks to the subclass.
/// </summary>
public abstract class SoldierListContentBase : HomeHorizontalListContentBase
{
    public enum SoldierShowType
    {
        BasicInfo,
        SpecializedInfo,
        SelectForDismissInfo,
    }

    public enum SoldierListInfoType
    {
        ALL,
        TRANING,
        OWNER,
    }

    public class SoldierData
    {
        public int soldierID;
        public SoldierType soldierType;
        public ISoldierTypeData soldierTypeData;
        public IProduceSoldierBuilding building;
    }

    protected IList<SoldierData> SoldierList { get; set; }
    protected int CurrentStartIndex { get; set; }
    protected Dictionary<int, SoldierListItem> Lists = new Dictionary<int, SoldierListItem>();
    protected int SelectSoldierId = -1;

    public override string CellPrefabPath { get { return "Prefabs/SceneHome/UI/SoldierListCell"; } }
    public override int Len { get { return SoldierList == null ? 0 : SoldierList.Count; } }
    public override int StartIndex { get { return CurrentStartIndex; } }

    public override void SetupHomeHorizontalListContent(UIJITContent listView, UILabel informationValueLabel, UISmartGrid informationGrid, bool showResourceUI)
    {
        base.SetupHomeHorizontalListContent(listView, informationValueLabel, informationGrid, showResourceUI);
        SoldierList = GetSoldierList();
    }

    public override void Retire(UIWidget cell)
    {
        var item = cell.GetComponent<SoldierListItem>();
        item.OnExecuteCallback -= OnExecuteClick;
        item.OnDetailCallback -= OnDetailClick;
        Lists.Remove(item.CellIndex);
        base.Retire(cell);
    }

    /// <summary>
    /// Marks the soldier with the given id as selected and greys out every other cell on screen;
    /// deselecting brings them all back.
    /// </summary>
    protected void SelectedCell(bool isSelected, int soldierId)
    {
        SelectSoldierId = isSelected ? soldierId : -1;
        foreach (var item in Lists.Values)
        {
            if (isSelected)
            {
                item.GrayoutImmediate(item.SoliderID != soldierId);
                item.Selected(true);
            }
            else
            {
                item.Retire();
            }
        }
    }

    /// <summary>
    /// The sort columns are ID, health, attack, melee and ranged resistance, mobility, attack range
    /// and attack speed, in the order of SoldierSortType's Asc/Desc pairs.
    /// </summary>
    protected SoldierSortType GetSortType(int sortIndex, SortDialog.SortOrder order)
    {
        return (SoldierSortType)(sortIndex * 2 + (order == SortDialog.SortOrder.Desc ? 1 : 0));
    }

    protected abstract List<SoldierData> GetSoldierList();

    protected abstract void OnExecuteClick(ISoldier soldier, Action onUpdate, Action onClose, IProduceSoldierBuilding building);

    protected abstract void OnDetailClick(ISoldier soldier);
}
