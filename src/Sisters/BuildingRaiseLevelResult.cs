/*
 * Reports a level raise for one building: its id, a long raise_level_time, and two ResourceSet
 * values, one added and one used. Both constructors fill all four fields; Serialize nests each
 * ResourceSet as its own dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingRaiseLevelResult : IDLiteBase
	{
		
		public int building_id;
		public long raise_level_time;
		/// <summary>
		/// added_resource and used_resource are read from different keys, and neither is derived
		/// from the other.
		/// </summary>
		public ResourceSet added_resource;
		public ResourceSet used_resource;

		public BuildingRaiseLevelResult(int building_id, long raise_level_time, ResourceSet added_resource, ResourceSet used_resource)
		{
			this.building_id = building_id;
			this.raise_level_time = raise_level_time;
			this.added_resource = added_resource;
			this.used_resource = used_resource;
		}
		public BuildingRaiseLevelResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.raise_level_time = ParseLong(GetItem(dict, "raise_level_time"));
			this.added_resource = new ResourceSet((Dictionary<string, object>) GetItem(dict, "added_resource"));
			this.used_resource = new ResourceSet((Dictionary<string, object>) GetItem(dict, "used_resource"));
		}

		public override string ToString() { return "BuildingRaiseLevelResult(building_id=" + building_id + ", raise_level_time=" + raise_level_time + ", added_resource=" + added_resource + ", used_resource=" + used_resource + ")"; }
		/// <summary>
		/// Both ResourceSet fields are dereferenced, so either being null throws
		/// NullReferenceException.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"raise_level_time", raise_level_time}, {"added_resource", added_resource.Serialize()}, {"used_resource", used_resource.Serialize()}}; }
	}
}
