/*
 * Reports a resource purchase as the money spent and the ResourceSet received, built from or
 * written to a dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuyResourceResult : IDLiteBase
	{
		
		public int used_money;
		public ResourceSet added_resource;

		public BuyResourceResult(int used_money, ResourceSet added_resource)
		{
			this.used_money = used_money;
			this.added_resource = added_resource;
		}
		public BuyResourceResult(Dictionary<string, object> dict)
		{
			this.used_money = ParseInt(GetItem(dict, "used_money"));
			// added_resource must hold a nested Dictionary<string, object>; it is wrapped in a new
			// ResourceSet rather than kept as a dictionary.
			this.added_resource = new ResourceSet((Dictionary<string, object>) GetItem(dict, "added_resource"));
		}

		public override string ToString() { return "BuyResourceResult(used_money=" + used_money + ", added_resource=" + added_resource + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"used_money", used_money}, {"added_resource", added_resource.Serialize()}}; }
	}
}
