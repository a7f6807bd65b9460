/*
 * Supplies one column of a sort dialog's just-in-time list and tracks which of its conditions are
 * selected. Setup hands the column to the list view, which calls CellAt to build cells as they
 * appear and Retire as they leave; cells report clicks back through OnSelected, which keeps
 * SelectedIndexes and SelectedIcons in step with the live cells in cellList. Conditions marked as
 * reset are exclusive: choosing one clears the rest, and choosing anything else clears a selected
 * reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Daughters;

public class MultipleSelectedColumn : JITContentProtocol
{
    public readonly string CategoryKey;
    public readonly IList<SortDialog.SortCellParam> Conditions;
    public readonly int StartSelectIndex;
    public readonly string StartSelectedIcon;

    protected readonly List<RefineCell> cellList;

    private readonly bool isLabelDicKey;
    private Transform listTarnsform;
    private bool isInitialize;

    private int columnNo; // 列番号　0スタート
    private readonly bool isExistReset;

    /// <summary>
    /// ソート項目作成
    /// </summary>
    /// <param name="categoryTitleKey">項目名</param>
    /// <param name="paramemters">生成したい項目</param>
    /// <param name="isLabelDicKey">項目名をDMUtility.GetDicMappedStringから取るならTrue。 true 取る false 取らない</param>
    /// <param name="startSelectIndex">初期選択</param>
    public MultipleSelectedColumn(string categoryTitleKey, IList<SortDialog.SortCellParam> paramemters, bool isLabelDicKey = false, int startSelectIndex = 0)
    {
        SelectedIndexes = new List<int>(); ;
        SelectedIcons = new List<string>(); ;
        CategoryKey = categoryTitleKey;
        Conditions = paramemters;
        isInitialize = false;
        StartSelectIndex = startSelectIndex;
        // Empty when the start index is past the end of the parameters.
        StartSelectedIcon = paramemters != null && paramemters.Count > startSelectIndex ? paramemters[startSelectIndex].SpriteName : string.Empty;
        this.isLabelDicKey = isLabelDicKey;
        cellList = new List<RefineCell>();
        SortOrder = SortDialog.SortOrder.None;

        // Records whether any condition is a reset; OnSelected scans for selected reset cells only
        // when one exists.
        foreach (var param in paramemters)
        {
            if (param.IsReset)
            {
                isExistReset = true;
                break;
            }
        }
    }

    protected virtual string CellPefabsPath { get { return "Prefabs/Common/UI/SortDialog/RefineCell"; } }

    public List<int> SelectedIndexes { get; protected set; }

    public List<string> SelectedIcons { get; protected set; }

    public SortDialog.SortOrder SortOrder { get; protected set; }

    protected virtual bool IsSingleSelected { get { return false; } }

    /// <summary>
    /// Raised for each cell right after its Setup, letting subclasses adjust new cells.
    /// </summary>
    protected event Action<RefineCell> cellSetUpEvent;

    public void Setup(int columnNo, UIJITContent listView)
    {
        this.columnNo = columnNo;
        listTarnsform = listView.transform;

        listView.Empty();
        listView.proto = this;
        listView.Populate(StartSelectIndex, listView.CenterOnStartIndexOffset, 0.01f);
    }

    public override UIWidget CellAt(int index)
    {
        // Indexes of -1 or less, or of Len and above, yield no cell.
        if (index <= - 1 || Len <= index) return null;

        // セルの表示
        GameObject go = ResourceManager.Spawn(CellPefabsPath, listTarnsform, CategoryEnum.Default, true);
        RefineCell cell = go.GetComponent<RefineCell>();

        bool isSelected = false;
        // Only the first build of the start cell selects it by default; later rebuilds, e.g. after
        // it scrolls out and back, go by SelectedIndexes, so a deselected start cell stays
        // deselected.
        if (!isInitialize && index == StartSelectIndex)
        {
            isSelected = true;
            isInitialize = true;
        }
        else if (SelectedIndexes.Contains(index))
        {
            isSelected = true;
        }

        // 存在しなければ、初期選択リストに追加
        if (isSelected && !SelectedIndexes.Contains(index))
        {
            SelectedIndexes.Add(index);

            // SelectedIcons omits the start condition's icon: with start 0 and index 2 chosen,
            // SelectedIndexes is [0, 2] and SelectedIcons holds only index 2's sprite.
            if (StartSelectIndex != index)
            {
                SelectedIcons.Add(Conditions[index].SpriteName);
            }
        }
        
        cell.Setup(index, Conditions[index], OnSelected, isSelected, isLabelDicKey, IsSingleSelected);
        if (cellSetUpEvent != null) cellSetUpEvent(cell);

        // リストに追加
        cellList.Add(cell);

        return go.GetComponent<UIWidget>();
    }

    public override int Len { get { return Conditions.Count; } }

    public override void Retire(UIWidget cell)
    {
        var child = cell.gameObject.GetComponent<RefineCell>();

        // リストから削除
        cellList.Remove(child);
        child.UnSelected();

        ResourceManager.Unspawn(cell.gameObject);
    }

    #region Event

    protected virtual void OnSelected(int index, bool isSelected)
    {
        // Reports from cells no longer in cellList are ignored.
        var child = cellList.Find(c => c.Index == index);
        if (child == null) return;

        if (isSelected)
        {
            // Choosing a reset deselects every other live cell, each of which calls back here with
            // false, then leaves the reset as the sole selection.
            if (child.IsReset)
            {
                foreach (RefineCell c in cellList)
                {
                    if (index != c.Index)
                    {
                        c.UnSelected();
                    }
                }
                SelectedIndexes = new List<int> { index };
                SelectedIcons = new List<string>();
                if (StartSelectIndex != index)
                {
                    SelectedIcons.Add(Conditions[index].SpriteName);
                }
            }
            else
            {
                // 選択されていたResetが存在していた場合、選択解除
                if (isExistReset)
                {
                    foreach (var c in cellList)
                    {
                        if (c.IsReset && SelectedIndexes.Contains(c.Index))
                        {
                            c.UnSelected();
                            SelectedIndexes.Remove(c.Index);
                            var icon = Conditions[index].SpriteName;
                            if (StartSelectedIcon.Contains(icon))
                            {
                                SelectedIcons.Remove(icon);
                            }
                        }
                    }
                }

                if (!SelectedIndexes.Contains(index))
                {
                    SelectedIndexes.Add(index);

                    if (StartSelectIndex != index)
                    {
                        SelectedIcons.Add(Conditions[index].SpriteName);
                    }
                }
            }
        }
        else
        {
            // Deselecting removes the index and, if present, its icon; an absent index or icon
            // changes nothing.
            if (SelectedIndexes.Contains(index))
            {
                SelectedIndexes.Remove(index);
            }

            // アイコンを削除
            var icon = Conditions[index].SpriteName;
            if (SelectedIcons.Contains(icon))
            {
                SelectedIcons.Remove(icon);
            }
        }
    }

    /// <summary>
    /// 指定のindex以外の要素を未選択
    /// </summary>
    protected void UnSelectedWithoutSelected(int selectedIndex)
    {
        // In single-select mode a cell's deselect stops before its callback, so only cell visuals
        // and flags change here.
        foreach (RefineCell c in cellList)
        {
            if (selectedIndex != c.Index)
            {
                c.UnSelected();
            }
        }
    }

    #endregion

}
