using System;
using System.Collections.Generic;
using DataModel;
using UnityEngine;

/// <summary>
/// The soldier types one training building can train: a cell's execute opens the count spinner,
/// which starts the training, and its detail shows the soldier with the train button.
/// </summary>
public class TrainingSoldierListContent : SoldierListContentBase
{
    private readonly IProduceSoldierBuilding building;

    private SoldierForTrainSpinner spinner;

    public TrainingSoldierListContent(IProduceSoldierBuilding building)
    {
        this.building = building;
    }

    public override string Name
    {
        get { return "CITY_BUILDING_CONFIRM_TRAINING_POSSIBLE_MILITARY_UNIT_TITLE"; }
    }

    protected override string ListEmptyKey
    {
        get { return "CITY_ERROR_SOLDIER_LIST_BLANK"; }
    }

    protected override void CellAt(int index, GameObject cell)
    {
        SoldierData data = SoldierList[index];
        SoldierListItem item = cell.GetComponent<SoldierListItem>();
        item.Setup(index, data.soldierID, SoldierListInfoType.TRANING, data.soldierTypeData, SoldierShowType.BasicInfo, data.building);
        item.OnExecuteCallback += OnExecuteClick;
        item.OnDetailCallback += OnDetailClick;
        // While a spinner is open, the other cells stay greyed out as they scroll in.
        bool selected = SelectSoldierId > -1;
        item.GrayoutImmediate(selected && data.soldierID != SelectSoldierId);
        item.Selected(selected);
        Lists[index] = item;
    }

    /// <summary>
    /// The list stays locked while the spinner is open; closing the spinner unlocks it again.
    /// </summary>
    protected override void OnExecuteClick(ISoldier soldier, Action onUpdate, Action onClose, IProduceSoldierBuilding building)
    {
        SelectedCell(true, soldier.ID);
        if (spinner == null)
        {
            spinner = new SoldierForTrainSpinner();
        }
        spinner.Setup(building, soldier.ID, onUpdate, () =>
        {
            OnShowLockArea(false);
            SelectedCell(false, soldier.ID);
            onClose();
            OnCtrlSortAndSubBotton(true, true);
        });
        OnCtrlSortAndSubBotton(false, false);
        spinner.Show(() => { OnShowLockArea(true); });
    }

    protected override void OnDetailClick(ISoldier soldier)
    {
        for (int i = 0; i < SoldierList.Count; i++)
        {
            if (SoldierList[i].soldierID == soldier.ID)
            {
                CurrentStartIndex = i;
                break;
            }
        }
        DetailDialog.ShowSoldier(building, soldier.ID, SoldierDetailDialogItem.Mode.Train);
    }

    /// <summary>
    /// The available soldier types in the city's order, kept to those this building trains.
    /// </summary>
    protected override List<SoldierData> GetSoldierList()
    {
        var list = new List<SoldierData>();
        List<int> classIds = building.GetAvailableSoldierClassIds();
        foreach (ISoldierTypeData soldier in Model.Instance.D.City.GetAvailableSoldierTypeData())
        {
            if (!classIds.Contains(soldier.SoldierTypeId))
            {
                continue;
            }
            list.Add(new SoldierData
            {
                soldierID = soldier.SoldierTypeId,
                soldierType = soldier.Master.SoldierType,
                soldierTypeData = soldier,
                building = building,
            });
        }
        return list;
    }
}
