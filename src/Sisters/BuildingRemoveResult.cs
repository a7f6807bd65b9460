/*
 * Describes a building removal: building id, a long remove_time and a ResourceSet, converted to
 * and from a dictionary with the ResourceSet nested under added_resource.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingRemoveResult : IDLiteBase
	{
		
		public int building_id;
		/// <summary>
		/// A 64-bit value read with ParseLong and kept unchanged by Serialize.
		/// </summary>
		public long remove_time;
		public ResourceSet added_resource;

		public BuildingRemoveResult(int building_id, long remove_time, ResourceSet added_resource)
		{
			this.building_id = building_id;
			this.remove_time = remove_time;
			this.added_resource = added_resource;
		}
		public BuildingRemoveResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.remove_time = ParseLong(GetItem(dict, "remove_time"));
			this.added_resource = new ResourceSet((Dictionary<string, object>) GetItem(dict, "added_resource"));
		}

		public override string ToString() { return "BuildingRemoveResult(building_id=" + building_id + ", remove_time=" + remove_time + ", added_resource=" + added_resource + ")"; }
		/// <summary>
		/// A null added_resource makes this throw NullReferenceException.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"remove_time", remove_time}, {"added_resource", added_resource.Serialize()}}; }
	}
}
