/*
 * Holds the same three fields as the build and remove shorten-time results, here for a level
 * raise: building id, long shorten_time and int used_money, mapped to and from a dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingShortenTimeRaiseLevelResult : IDLiteBase
	{
		
		public int building_id;
		public long shorten_time;
		public int used_money;

		public BuildingShortenTimeRaiseLevelResult(int building_id, long shorten_time, int used_money)
		{
			this.building_id = building_id;
			this.shorten_time = shorten_time;
			this.used_money = used_money;
		}
		public BuildingShortenTimeRaiseLevelResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.shorten_time = ParseLong(GetItem(dict, "shorten_time"));
			// used_money goes through ParseInt, so it stays a 32-bit value.
			this.used_money = ParseInt(GetItem(dict, "used_money"));
		}

		public override string ToString() { return "BuildingShortenTimeRaiseLevelResult(building_id=" + building_id + ", shorten_time=" + shorten_time + ", used_money=" + used_money + ")"; }
		/// <summary>
		/// The keys written here are the ones the dictionary constructor reads, so this output
		/// rebuilds an object with the same field values.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"shorten_time", shorten_time}, {"used_money", used_money}}; }
	}
}
