/*
 * Reports a change of a building's exterior: the building id, a civilization_m_id and the
 * ResourceSet used, converted to and from a dictionary with the ResourceSet nested under
 * used_resource.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class ChangeBuildingExteriorResult : IDLiteBase
	{
		
		public int building_id;
		public int civilization_m_id;
		public ResourceSet used_resource;

		public ChangeBuildingExteriorResult(int building_id, int civilization_m_id, ResourceSet used_resource)
		{
			this.building_id = building_id;
			this.civilization_m_id = civilization_m_id;
			this.used_resource = used_resource;
		}
		public ChangeBuildingExteriorResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.civilization_m_id = ParseInt(GetItem(dict, "civilization_m_id"));
			// The nested entry is cast to Dictionary<string, object>; a value of another type
			// throws InvalidCastException before ResourceSet is built.
			this.used_resource = new ResourceSet((Dictionary<string, object>) GetItem(dict, "used_resource"));
		}

		public override string ToString() { return "ChangeBuildingExteriorResult(building_id=" + building_id + ", civilization_m_id=" + civilization_m_id + ", used_resource=" + used_resource + ")"; }
		/// <summary>
		/// Serialize calls used_resource.Serialize(), so the field must not be null.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"civilization_m_id", civilization_m_id}, {"used_resource", used_resource.Serialize()}}; }
	}
}
