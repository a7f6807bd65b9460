/*
 * State of the merge enchant item select screen: base hero, item lists, a settable cost set, and
 * selected item master ids edited through the add and delete methods.
 */
using System.Collections.Generic;
using DataModel;
using DataModelImplements;
namespace DataModel
{
    public interface IMergeEnchantItemSelectScreenData
    {
        IHero Hero { get; }
        MergeEnchantItems MergeEnchantItems { get; }

        void SetCosts(ResourceSet costs);
        ResourceSet GetCosts();

        void AddItemMID(int item_m_id);
        void DeleteItemMID(int item_m_id);
        List<int> GetItemIDs();
    }
}
