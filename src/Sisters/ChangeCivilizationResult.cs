/*
 * Holds only a civilization id, read with ParseInt from the civilization_id key and written back
 * under the same key; unlike the charged variant it carries no money field.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class ChangeCivilizationResult : IDLiteBase
	{
		
		public int civilization_id;

		public ChangeCivilizationResult(int civilization_id)
		{
			this.civilization_id = civilization_id;
		}
		public ChangeCivilizationResult(Dictionary<string, object> dict)
		{
			this.civilization_id = ParseInt(GetItem(dict, "civilization_id"));
		}

		public override string ToString() { return "ChangeCivilizationResult(civilization_id=" + civilization_id + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"civilization_id", civilization_id}}; }
	}
}
