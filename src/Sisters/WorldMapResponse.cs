/*
 * Parses the world map response: lists of campaign statuses, rivals and treasures, each element
 * built from its own dictionary, plus the matching change cost and the player's possessions.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class WorldMapResponse : IDLiteBase
    {
        public List<CampaignStatus> campaign_status;
        public List<WorldMapRival> world_map_rivals;
        public List<PersonWorldMapTreasure> person_world_map_treasures;
        public int matching_change_cost;
        public PersonPossession possession;

        public WorldMapResponse(Dictionary<string, object> dict)
        {
            campaign_status = GetList(dict, "campaign_status", o => new CampaignStatus((Dictionary<string, object>)o));
            world_map_rivals = GetList(dict, "world_map_rivals", o => new WorldMapRival((Dictionary<string, object>)o));
            person_world_map_treasures = GetList(dict, "person_world_map_treasures", o => new PersonWorldMapTreasure((Dictionary<string, object>)o));
            // The cost is parsed from the matching_change_cost entry as an integer.
            matching_change_cost = ParseInt(GetItem(dict, "matching_change_cost"));
            // possession stays null when the entry is absent or null, rather than being built from
            // an empty dictionary.
            possession = GetItem(dict, "possession") == null ? null : new PersonPossession((Dictionary<string, object>)GetItem(dict, "possession"));
        }
    }
}
