/*
 * Records shortening the time of a removal: building id, a long shorten_time and an int
 * used_money, with the dictionary constructor and Serialize using the same three keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingShortenTimeRemoveResult : IDLiteBase
	{
		
		public int building_id;
		/// <summary>
		/// Held as long and read with ParseLong, so it is not narrowed to int.
		/// </summary>
		public long shorten_time;
		public int used_money;

		public BuildingShortenTimeRemoveResult(int building_id, long shorten_time, int used_money)
		{
			this.building_id = building_id;
			this.shorten_time = shorten_time;
			this.used_money = used_money;
		}
		public BuildingShortenTimeRemoveResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.shorten_time = ParseLong(GetItem(dict, "shorten_time"));
			this.used_money = ParseInt(GetItem(dict, "used_money"));
		}

		public override string ToString() { return "BuildingShortenTimeRemoveResult(building_id=" + building_id + ", shorten_time=" + shorten_time + ", used_money=" + used_money + ")"; }
		/// <summary>
		/// All three values are boxed directly; nothing is nested.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"shorten_time", shorten_time}, {"used_money", used_money}}; }
	}
}
