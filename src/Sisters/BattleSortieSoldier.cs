/*
 * Holds one person_id and converts it to and from a dictionary under the key person_id, so the two
 * constructors and Serialize round-trip the same value.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BattleSortieSoldier : IDLiteBase
	{
		
		public int person_id;

		public BattleSortieSoldier(int person_id)
		{
			this.person_id = person_id;
		}
		public BattleSortieSoldier(Dictionary<string, object> dict)
		{
			this.person_id = ParseInt(GetItem(dict, "person_id"));
		}

		public override string ToString() { return "BattleSortieSoldier(person_id=" + person_id + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"person_id", person_id}}; }
	}
}
