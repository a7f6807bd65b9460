/*
 * Holds a soldier type id with its cost and period, all fixed at construction. The master, the
 * current soldier count and the name are fetched from G services on every read.
 */
using Sisters;
using DataModel;
using ResourceSet = DataModel.ResourceSet;

namespace DataModelImplements
{
	public class SoldierTypeData : ISoldierTypeData
	{
        public SoldierTypeData(int soldierTypeId, ResourceSet cost, int period)
        {
            this.SoldierTypeId = soldierTypeId;
            this.Cost = cost;
            this.Period = period;
        }

        public int SoldierTypeId { get; private set; }
        public ResourceSet Cost { get; private set; }
        public int Period { get; private set; }

        public ISoldier Master { get { return G.deckService.GetSoldier(SoldierTypeId); } }

        public int SoldierCount { get { return G.city.GetSoldierCount(SoldierTypeId); } }

        public string Name { get { return G.unitMRepos.GetBattleSoldierMaster(SoldierTypeId).Name; } }
    }
}
