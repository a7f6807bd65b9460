/*
 * Records which building had its removal cancelled, as a single building_id carried between a
 * dictionary and this object; unlike the other cancel results, no ResourceSet accompanies it.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingCancelRemoveResult : IDLiteBase
	{
		
		public int building_id;

		public BuildingCancelRemoveResult(int building_id)
		{
			this.building_id = building_id;
		}
		public BuildingCancelRemoveResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
		}

		public override string ToString() { return "BuildingCancelRemoveResult(building_id=" + building_id + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}}; }
	}
}
