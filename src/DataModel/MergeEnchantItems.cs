using System.Collections.Generic;

namespace DataModel
{
    /// <summary>
    /// The items the player owns for enchanting and those picked for the next merge.
    /// </summary>
    public class MergeEnchantItems : IMergeEnchanetItems
    {
        public MergeEnchantItems(IList<IMyItem> ownedItems, IList<IMyItem> selectedItems)
        {
            OwnedItems = ownedItems;
            SelectedItems = selectedItems;
        }

        public IList<IMyItem> OwnedItems { get; private set; }
        public IList<IMyItem> SelectedItems { get; private set; }
    }
}
