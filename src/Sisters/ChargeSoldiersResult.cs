/*
 * Reports the PersonSoldier entries added together with the money used, with each soldier parsed
 * from and serialized back to its own dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class ChargeSoldiersResult : IDLiteBase
	{
		
		public List<PersonSoldier> added_soldiers_list;
		public int used_money;

		public ChargeSoldiersResult(List<PersonSoldier> added_soldiers_list, int used_money)
		{
			this.added_soldiers_list = added_soldiers_list;
			this.used_money = used_money;
		}
		public ChargeSoldiersResult(Dictionary<string, object> dict)
		{
			// Each element must be a Dictionary<string, object>; it is handed to the PersonSoldier
			// dictionary constructor.
			this.added_soldiers_list = GetList(dict, "added_soldiers_list", (o) => { return new PersonSoldier((Dictionary<string, object>) o); });
			this.used_money = ParseInt(GetItem(dict, "used_money"));
		}

		public override string ToString() { return "ChargeSoldiersResult(added_soldiers_list=" + added_soldiers_list + ", used_money=" + used_money + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"added_soldiers_list", SerializeList(this.added_soldiers_list)}, {"used_money", used_money}}; }
	}
}
