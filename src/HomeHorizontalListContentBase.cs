/*
 * Base for the contents of the horizontal list screen. The screen sets Owner and calls
 * SetupHomeHorizontalListContent to hand over its list view and information widgets. SetupListView
 * then points the list view's prototype at this object and populates it. The list view asks CellAt
 * for each visible index and Retire for cells leaving view. This class spawns and unspawns the
 * cell prefab, while subclasses fill each cell through the protected CellAt and may override the
 * button, sort and label hooks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Content shown in the home horizontal list: spawns cells from CellPrefabPath into the list view and
/// lets subclasses fill them, sort them and react to the list's buttons.
/// </summary>
public abstract class HomeHorizontalListContentBase : JITContentProtocol
{
    public abstract string Name { get; }
    public abstract string CellPrefabPath { get; }
    public virtual string InformationLabelKey { get { return string.Empty; } }
    public virtual string SortButtonKey { get { return "CITY_LIST_BUTTON_SORT"; } }
    public virtual HomeHorizontalListUI.ButtonSize SortButtonSize { get { return HomeHorizontalListUI.ButtonSize.Normal; } }
    public virtual int StartIndex { get { return 0; } }
    public virtual string[] SortSelectedParam { get { return new string[0]; } }
    public virtual string SubButtonKey { get { return string.Empty; } }
    public virtual string SubButtonIconName { get { return string.Empty; } }
    public virtual HomeHorizontalListUI.ButtonSize SubButtonSize { get { return HomeHorizontalListUI.ButtonSize.Normal; } }
    public virtual HomeHorizontalListUI.ButtonType SubButtonType { get { return HomeHorizontalListUI.ButtonType.Normal; } }
    protected virtual string ListEmptyKey { get { return string.Empty; } }

    /// <summary>
    /// These four are set only by SetupHomeHorizontalListContent and hold their defaults before it
    /// runs.
    /// </summary>
    protected UIJITContent ListView { get; private set; }
    protected UILabel InformationValueLabel { get; private set; }
    protected UISmartGrid InformationGrid { get; private set; }
    protected bool ShowResourceUI { get; private set; }
    public HomeHorizontalListUI Owner { get; set; }

    public virtual void SetupHomeHorizontalListContent(UIJITContent listView, UILabel informationValueLabel, UISmartGrid informationGrid, bool showResourceUI)
    {
        ListView = listView;
        InformationValueLabel = informationValueLabel;
        InformationGrid = informationGrid;
        ShowResourceUI = showResourceUI;
    }

    public virtual MultipleSelectedColumn[] CreateSortDialogContents()
    {
        return null;
    }

    public virtual void OnSortContentDecide(SortDialog.SelectedResult result)
    {
    }

    public virtual void OnSubButtonClick()
    {
    }

    public virtual void OnLockAreaClick()
    {
    }

    public virtual void HiddenScreen()
    {
    }

    public virtual object GetGuideTarget()
    {
        return null;
    }

    public virtual void SetupListView()
    {
        // An empty list shows the content's empty message key, while a non-empty one passes null,
        // which hides the label.
        Owner.SetEmptyMessage(Len == 0 ? ListEmptyKey : null);
        ListView.proto = this;
        // Population starts at StartIndex, which is 0 unless a subclass overrides it.
        ListView.Populate(StartIndex);
    }

    protected void OnShowLockArea(bool show)
    {
        Owner.ShowLockArea(show);
    }

    protected void OnCtrlSortAndSubBotton(bool sortEnabled, bool subEnabled)
    {
        Owner.CtrlSortAndSubButton(sortEnabled, subEnabled);
    }

    public override void Retire(UIWidget cell)
    {
        ResourceManager.Unspawn(cell.gameObject);
    }

    public override UIWidget CellAt(int index)
    {
        // An index out of range, including any index when Len is 0, returns null without spawning
        // anything.
        if (index < 0 || Len <= index) return null;

        // Each cell is spawned under the list view and filled by the subclass before its widget is
        // returned, and Retire later unspawns it.
        var cell = ResourceManager.Spawn(CellPrefabPath, ListView.transform, Daughters.CategoryEnum.Home);
        CellAt(index, cell);
        return cell.GetComponent<UIWidget>();
    }

    protected abstract void CellAt(int index, GameObject cell);
}
