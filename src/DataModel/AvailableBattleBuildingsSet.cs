/*
 * Pairs deployable battle buildings keyed by int id with a list of buildable ids. The public
 * fields and the read-only properties return the same references, so callers can replace or edit
 * either collection directly.
 */
using System.Collections.Generic;

namespace DataModel
{
    public class AvailableBattleBuildingsSet
    {
        public Dictionary<int, BattleBuildingDeployable> availableBattleBuildings;
        public List<int> buildableBuildings;

        public AvailableBattleBuildingsSet(Dictionary<int, BattleBuildingDeployable> availableBattleBuildings, List<int> buildableBuildings)
        {
            this.availableBattleBuildings = availableBattleBuildings;
            this.buildableBuildings = buildableBuildings;
        }

        public Dictionary<int, BattleBuildingDeployable> AvailableBattleBuildings
        {
            get { return availableBattleBuildings; }
        }

        public List<int> BuildableBuildings
        {
            get { return buildableBuildings; }
        }

    }
}
