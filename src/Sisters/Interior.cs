using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// The town of the player, as the login reply carries it and as it is sent back.
    /// </summary>
    [Serializable]
    public class Interior : InteriorSavedData
    {
        public Interior(long last_command_id, int max_building_id, Dictionary<string, object> setting_data, List<PersonSoldier> soldiers, PersonPossession possession, List<PersonSoldierProduce> producing_soldiers, List<PersonBuildingItem> building_items, List<PersonBuilding> buildings, List<PersonResourceBonus> resource_bonuses, List<int> unlocked_technologies, PersonCivilizationState civilization)
            : base(last_command_id, max_building_id, setting_data, soldiers, possession, producing_soldiers, building_items, buildings, resource_bonuses, unlocked_technologies, civilization)
        {
        }

        public Interior(Dictionary<string, object> dict) : base(dict)
        {
        }
    }
}
