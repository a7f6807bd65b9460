/*
 * Describes the outcome of cancelling a build as a building id and a ResourceSet, read from or
 * written to a dictionary whose added_resource entry is itself a nested dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingCancelBuildResult : IDLiteBase
	{
		
		public int building_id;
		public ResourceSet added_resource;

		public BuildingCancelBuildResult(int building_id, ResourceSet added_resource)
		{
			this.building_id = building_id;
			this.added_resource = added_resource;
		}
		public BuildingCancelBuildResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			// The added_resource value must be a Dictionary<string, object> or null; any other
			// type makes the cast throw.
			this.added_resource = new ResourceSet((Dictionary<string, object>) GetItem(dict, "added_resource"));
		}

		public override string ToString() { return "BuildingCancelBuildResult(building_id=" + building_id + ", added_resource=" + added_resource + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"added_resource", added_resource.Serialize()}}; }
	}
}
