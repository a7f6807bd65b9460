/*
 * Single-select column of SortCell prefabs that also tracks the order of its selected cell. It
 * copies the order from the cell on selection and pushes it back into the cell when cells are set
 * up.
 */
using System.Collections.Generic;
using UnityEngine;


public class SortColumn : SingleSelectedColumn
{
    protected override string CellPefabsPath
    {
        get { return "Prefabs/Common/UI/SortDialog/SortCell"; }
    }

    public SortColumn(string categoryTitleKey, IList<SortDialog.SortCellParam> paramemters, bool isLabelDicKey = false, int startSelectIndex = 0)
        : base(categoryTitleKey, paramemters, isLabelDicKey, startSelectIndex)
    {
        // None marks that no order has been taken from a cell yet; CellSetUpEvent fills it in from
        // the first matching cell.
        SortOrder = SortDialog.SortOrder.None;
        cellSetUpEvent += CellSetUpEvent;
    }

    protected override void OnSelected(int index, bool isSelected)
    {
        if (!isSelected)
        {
            return;
        }

        // Clicking the index that is already selected skips base.OnSelected and only rereads that
        // cell's order, which SortCell may just have flipped.
        if (SelectedIndexes[0] != index)
        {
            base.OnSelected(index, isSelected);
        }

        var cell = cellList.Find(c => c.Index == index) as SortCell;
        SortOrder = cell.SortOrder;
    }

    private void CellSetUpEvent(RefineCell cell)
    {
        if (SelectedIndexes.Count != 1 || cell.Index != SelectedIndexes[0])
        {
            return;
        }

        var c = cell as SortCell;
        if (SortOrder == SortDialog.SortOrder.None)
        {
            SortOrder = c.SortOrder;
        }
        c.SetPrevSortOrder(SortOrder);
    }
}
