/*
 * Holds a building id and a ResourceSet for a cancelled level raise, mapped to and from a
 * dictionary in which the ResourceSet sits as a nested dictionary under added_resource.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingCancelRaiseLevelResult : IDLiteBase
	{
		
		public int building_id;
		public ResourceSet added_resource;

		public BuildingCancelRaiseLevelResult(int building_id, ResourceSet added_resource)
		{
			this.building_id = building_id;
			this.added_resource = added_resource;
		}
		public BuildingCancelRaiseLevelResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.added_resource = new ResourceSet((Dictionary<string, object>) GetItem(dict, "added_resource"));
		}

		public override string ToString() { return "BuildingCancelRaiseLevelResult(building_id=" + building_id + ", added_resource=" + added_resource + ")"; }
		/// <summary>
		/// added_resource is serialized as a nested dictionary; a null field throws
		/// NullReferenceException here.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"added_resource", added_resource.Serialize()}}; }
	}
}
