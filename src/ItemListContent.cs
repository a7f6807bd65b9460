/*
 * Feeds the horizontal home list with the owned items. Setup fetches the items and the item atlas
 * once. CellAt fills a reused cell for a row and hooks its click, and Retire unhooks it before the
 * cell is handed back.
 */
using System.Collections.Generic;
using DataModel;
using UnityEngine;

/// <summary>
/// The items the player owns; clicking a cell opens the item's detail, from which a building item
/// is built.
/// </summary>
public class ItemListContent : HomeHorizontalListContentBase
{
    private IList<IMyItemBase> items;

    private UIAtlas atlas;

    private int startIndex;

    public override string Name { get { return string.Empty; } }

    public override string CellPrefabPath { get { return ResType.ITEM_CELL; } }

    public override int Len { get { return items == null ? 0 : items.Count; } }

    public override int StartIndex { get { return startIndex; } }

    public override void SetupHomeHorizontalListContent(UIJITContent listView, UILabel informationValueLabel, UISmartGrid informationGrid, bool showResourceUI)
    {
        base.SetupHomeHorizontalListContent(listView, informationValueLabel, informationGrid, showResourceUI);
        items = Model.Instance.D.ItemService.GetItemsOwned();
        atlas = ResourceManager.Get<GameObject>(ResType.ITEM_ATLAS, Daughters.CategoryEnum.Item).GetComponent<UIAtlas>();
    }

    protected override void CellAt(int index, GameObject cell)
    {
        var item = cell.GetComponent<ItemCell>();
        item.Index = index;
        item.Setup(items[index], atlas);
        // Cells are reused, so without the unsubscribe in Retire one cell would gather several
        // handlers and open the detail more than once per click.
        item.OnDetailCallback += OnDetailClick;
    }

    public override void Retire(UIWidget cell)
    {
        cell.GetComponent<ItemCell>().OnDetailCallback -= OnDetailClick;
        base.Retire(cell);
    }

    private void OnDetailClick(IMyItemBase item)
    {
        // Remembers the clicked item's row for StartIndex; IndexOf gives -1 if the item is no
        // longer in the list.
        startIndex = items.IndexOf(item);
        DetailDialog.ShowItem(item);
    }
}
