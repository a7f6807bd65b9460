/*
 * Owned items alongside the ones selected for merge enchant.
 */
using System.Collections.Generic;

namespace DataModel
{
    public interface IMergeEnchanetItems
    {
        IList<IMyItem> OwnedItems { get; }
        IList<IMyItem> SelectedItems { get; }
    }
}
