/*
 * Reports money spent to shorten a build: building id, a long shorten_time and an int used_money,
 * each copied between fields and same-named dictionary keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingShortenTimeBuildResult : IDLiteBase
	{
		
		public int building_id;
		/// <summary>
		/// shorten_time is a long while used_money is an int; each is parsed with the matching
		/// helper.
		/// </summary>
		public long shorten_time;
		public int used_money;

		public BuildingShortenTimeBuildResult(int building_id, long shorten_time, int used_money)
		{
			this.building_id = building_id;
			this.shorten_time = shorten_time;
			this.used_money = used_money;
		}
		public BuildingShortenTimeBuildResult(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.shorten_time = ParseLong(GetItem(dict, "shorten_time"));
			this.used_money = ParseInt(GetItem(dict, "used_money"));
		}

		public override string ToString() { return "BuildingShortenTimeBuildResult(building_id=" + building_id + ", shorten_time=" + shorten_time + ", used_money=" + used_money + ")"; }
		/// <summary>
		/// Values are boxed as they are, so a reader gets a long and an int back.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"shorten_time", shorten_time}, {"used_money", used_money}}; }
	}
}
