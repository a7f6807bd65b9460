/*
 * Caches the merge cost and enchant cost tables at construction, then returns the first row
 * matching a hero rarity or hero level.
 */
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

public class DeckServiceRepositorySqlite : IDeckServiceMasterRepository
{
	IDbConnection conn;
	MergeCostMaster[] costMasters;
	MergeCostEnchantMaster[] costEnchantMasters;

	public DeckServiceRepositorySqlite (IDbConnection conn)
	{
		this.conn = conn;

		costMasters = MergeCostMaster
            .LoadAll (conn, string.Empty)
			.ToArray ();
		
		costEnchantMasters = MergeCostEnchantMaster
			.LoadAll (conn, string.Empty)
			.ToArray ();
	}

	public MergeCostMaster GetMergeCostMaster (int heroRarity)
	{
		// Returns null when no row has this rarity.
		return costMasters
			.FirstOrDefault (t => t.hero_rarity == heroRarity);
	}

	public MergeCostEnchantMaster GetMergeCostEnchantMaster (int heroLevel)
	{
		// Returns null when no row has this level.
		return costEnchantMasters
			.FirstOrDefault (t => t.hero_level == heroLevel);
	}
}
