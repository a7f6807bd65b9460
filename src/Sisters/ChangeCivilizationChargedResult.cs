/*
 * Carries a civilization id together with the money used, each stored as an int and mapped to a
 * same-named dictionary key in both directions.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class ChangeCivilizationChargedResult : IDLiteBase
	{
		
		public int civilization_id;
		/// <summary>
		/// Both fields are plain ints, so Serialize needs no nested conversion.
		/// </summary>
		public int used_money;

		public ChangeCivilizationChargedResult(int civilization_id, int used_money)
		{
			this.civilization_id = civilization_id;
			this.used_money = used_money;
		}
		public ChangeCivilizationChargedResult(Dictionary<string, object> dict)
		{
			this.civilization_id = ParseInt(GetItem(dict, "civilization_id"));
			this.used_money = ParseInt(GetItem(dict, "used_money"));
		}

		public override string ToString() { return "ChangeCivilizationChargedResult(civilization_id=" + civilization_id + ", used_money=" + used_money + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"civilization_id", civilization_id}, {"used_money", used_money}}; }
	}
}
