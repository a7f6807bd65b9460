using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// The items the player owns, the building items of the interior, and the items picked for a
    /// merge enchant, which the owned amounts are reduced by.
    /// </summary>
    public class ItemService : IItemService
    {
        private List<PersonItem> items;
        private readonly List<PersonBuildingItem> buildingItems;
        private readonly List<IMyItem> selected = new List<IMyItem>();

        public ItemService(List<PersonItem> items, List<PersonBuildingItem> building_items)
        {
            this.items = items ?? new List<PersonItem>();
            buildingItems = building_items ?? new List<PersonBuildingItem>();
        }

        public int Count
        {
            get { return items.Sum(i => i.Amount); }
        }

        public IList<IMyItemBase> GetItemsOwned()
        {
            return items.Where(i => i.Amount > 0).Cast<IMyItemBase>().ToList();
        }

        public IList<IMyItem> GetItemsFilterBy(ItemEffectType cat)
        {
            return items.Where(i => i.Amount > 0 && i.Type == cat).Cast<IMyItem>().ToList();
        }

        public IMyItem GetItemById(int itemMID)
        {
            return items.FirstOrDefault(i => i.ItemMID == itemMID);
        }

        public ItemMaster GetItemMasterById(int item_m_id)
        {
            return G.itemMRepos.GetItemMaster(item_m_id);
        }

        public MergeEnchantItems GetMergeEnchantItems()
        {
            var owned = new List<IMyItem>();
            foreach (var item in GetItemsFilterBy(ItemEffectType.hero_merge_rate_up))
            {
                int left = item.Amount - selected.Count(s => s.ItemMID == item.ItemMID);
                if (left > 0)
                {
                    owned.Add(new PersonItem(item.ItemMID, left));
                }
            }
            return new MergeEnchantItems(owned, new List<IMyItem>(selected));
        }

        /// <summary>
        /// Adds one of the item to the selection, if one is left to pick.
        /// </summary>
        public MergeEnchantItems AddMergeEnchantSelectedItems(IMyItem selectedItem)
        {
            var owned = GetItemById(selectedItem.ItemMID);
            if (owned != null && owned.Amount > selected.Count(s => s.ItemMID == selectedItem.ItemMID))
            {
                selected.Add(selectedItem);
            }
            return GetMergeEnchantItems();
        }

        public MergeEnchantItems DeleteMergeEnchantSelectedItems(IMyItem selectedItem)
        {
            int index = selected.FindIndex(s => s.ItemMID == selectedItem.ItemMID);
            if (index >= 0)
            {
                selected.RemoveAt(index);
            }
            return GetMergeEnchantItems();
        }

        /// <summary>
        /// Uses one of the item; the merge selection is over once an item is used.
        /// </summary>
        public void Consume(int itemMID)
        {
            int index = items.FindIndex(i => i.ItemMID == itemMID && i.Amount > 0);
            if (index >= 0)
            {
                items[index] = new PersonItem(itemMID, items[index].Amount - 1);
            }
            selected.Clear();
        }

        /// <summary>
        /// The server's item list replaces the held one; null keeps it.
        /// </summary>
        public void UpdateItems(List<PersonItem> newItems)
        {
            if (newItems != null)
            {
                items = new List<PersonItem>(newItems);
            }
        }

        public List<PersonBuildingItem> GetBuildingItemsData()
        {
            return buildingItems;
        }
    }
}
