/*
 * Records a building move as the building id and its new x and y, each read with ParseInt from a
 * same-named key and written back under that key.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingMoveResult : IDLiteBase
	{
		
		public int building_id;
		/// <summary>
		/// x and y are stored exactly as given; no bounds are checked here.
		/// </summary>
		public int x;
		public int y;

		public BuildingMoveResult(int building_id, int x, int y)
		{
			this.building_id = building_id;
			this.x = x;
			this.y = y;
		}
		public BuildingMoveResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.x = ParseInt(GetItem(dict, "x"));
			this.y = ParseInt(GetItem(dict, "y"));
		}

		public override string ToString() { return "BuildingMoveResult(building_id=" + building_id + ", x=" + x + ", y=" + y + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"x", x}, {"y", y}}; }
	}
}
