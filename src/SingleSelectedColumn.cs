/*
 * Variant of the column where exactly one condition is chosen: a new selection replaces both lists
 * and visually clears the other live cells, while deselect reports are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleSelectedColumn : MultipleSelectedColumn
{
    public SingleSelectedColumn(string categoryTitleKey, IList<SortDialog.SortCellParam> paramemters, bool isLabelDicKey = false, int startSelectIndex = 0)
        : base(categoryTitleKey, paramemters, isLabelDicKey, startSelectIndex)
    { }

    protected override bool IsSingleSelected { get { return true; } }
    protected override void OnSelected(int index, bool isSelected)
    {
        if (!isSelected) return;

        // 既に選択されていたらスキップ
        if (SelectedIndexes[0] == index) return;
        SelectedIndexes = new List<int>{index};
        SelectedIcons = new List<string>();
        if (index != StartSelectIndex)
        {
            SelectedIcons.Add(Conditions[index].SpriteName);
        }

        UnSelectedWithoutSelected(index);
    }
}
