/*
 * Caches item masters at construction and serves item lookups and merge-enchant filtering from
 * that array. Reward reason rows are queried from the connection on each call.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

public class ItemMasterRepositorySqlite : IItemMasterRepository
{

    IDbConnection conn;
    ItemMaster[] itemMasters;

    public ItemMasterRepositorySqlite(IDbConnection conn)
    {
        this.conn = conn;

        itemMasters = ItemMaster
            .LoadAll(conn, string.Empty)
            .ToArray();
    }

    public ItemMaster GetItemMaster(int m_id)
    {
        // Matches on item_m_id and returns null when no cached item has that id.
        var itemMaster = itemMasters
            .FirstOrDefault(t => t.item_m_id == m_id);

        return itemMaster;
    }

    public IEnumerable<ItemMaster> GetAllMergeEnchantItemMasters()
    {
        // Keeps only items whose effect_type is hero_merge_rate_up. ToArray builds a new array on
        // every call.
        return itemMasters
            .Where(t =>
            {
                if (t.effect_type == ItemEffectType.hero_merge_rate_up)
                {
                    return true;
                }
                return false;
            })
            .ToArray();
    }

    public RewardReasonMaster GetRewardReasonMaster(int id)
    {
        // Returns the first row for this id, or null.
        foreach (var row in RewardReasonMaster.LoadAll(conn, string.Format("id = {0}", id))) {
            return row;
        }
        return null;
    }
}
