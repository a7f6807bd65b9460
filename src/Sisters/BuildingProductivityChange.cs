/*
 * Pairs a building id with a harvested_at value that is read as a 64-bit integer from the
 * dictionary and written back unchanged under the same key, so the constructors and Serialize
 * round-trip both fields.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingProductivityChange : IDLiteBase
	{
		
		public int building_id;
		public long harvested_at;

		public BuildingProductivityChange(int building_id, long harvested_at)
		{
			this.building_id = building_id;
			this.harvested_at = harvested_at;
		}
		public BuildingProductivityChange(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.harvested_at = ParseLong(GetItem(dict, "harvested_at"));
		}

		public override string ToString() { return "BuildingProductivityChange(building_id=" + building_id + ", harvested_at=" + harvested_at + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"harvested_at", harvested_at}}; }
	}
}
