/*
 * Reports a harvest: the building id, a remaining time as a 64-bit value, and the ResourceSet
 * gained, each mapped to a same-named dictionary key in both directions.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingHarvestResult : IDLiteBase
	{
		
		public int building_id;
		/// <summary>
		/// Parsed with ParseLong and stored as long, so values beyond the int range are kept.
		/// </summary>
		public long harvest_remaining_time;
		public ResourceSet added_resource;

		public BuildingHarvestResult(int building_id, long harvest_remaining_time, ResourceSet added_resource)
		{
			this.building_id = building_id;
			this.harvest_remaining_time = harvest_remaining_time;
			this.added_resource = added_resource;
		}
		public BuildingHarvestResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.harvest_remaining_time = ParseLong(GetItem(dict, "harvest_remaining_time"));
			this.added_resource = new ResourceSet((Dictionary<string, object>) GetItem(dict, "added_resource"));
		}

		public override string ToString() { return "BuildingHarvestResult(building_id=" + building_id + ", harvest_remaining_time=" + harvest_remaining_time + ", added_resource=" + added_resource + ")"; }
		/// <summary>
		/// Key order matches the field order; the nested ResourceSet is emitted through its own
		/// Serialize, and a null one throws NullReferenceException.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"harvest_remaining_time", harvest_remaining_time}, {"added_resource", added_resource.Serialize()}}; }
	}
}
