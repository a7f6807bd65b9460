/*
 * Item inventory access: owned items, filtering by ItemEffectType, lookup by master id, and the
 * selection used for merge enchant. The add and delete selection calls each return a new
 * MergeEnchantItems value instead of changing one in place.
 */
using System.Collections.Generic;
using Sisters;
using DataModelImplements;

namespace DataModel
{
    public interface IItemService
    {
        /// <summary>
        /// Returns IMyItemBase, the base of both IMyItem and IMyBuildingItem, so the list can hold
        /// either kind.
        /// </summary>
        IList<IMyItemBase> GetItemsOwned();
        IList<IMyItem> GetItemsFilterBy(ItemEffectType cat);
        int Count { get; }
        /// <summary>
        /// Looks up an item by its master id, the value of IMyItem.ItemMID.
        /// </summary>
        IMyItem GetItemById(int itemMID);
        /// <summary>
        /// 最新の MergeEnchantItems を返す
        /// </summary>
        MergeEnchantItems GetMergeEnchantItems();
        /// <summary>
        /// 新しい MergeEnchantItems を返す
        /// 今後、指定したもの以外の item は使用できなくなる
        /// </summary>
        MergeEnchantItems AddMergeEnchantSelectedItems(IMyItem selectedItem);
        MergeEnchantItems DeleteMergeEnchantSelectedItems(IMyItem selectedItem);

        Sisters.ItemMaster GetItemMasterById(int item_m_id);
    }
}
