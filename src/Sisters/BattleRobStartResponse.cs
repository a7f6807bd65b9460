/*
 * Carries a battle start reply made of a list of BattleDecreaseSoldier entries, built either
 * directly or from a parsed key-value dictionary and turned back into one by Serialize.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BattleRobStartResponse : IDLiteBase
	{
		
		public List<BattleDecreaseSoldier> decrease_soldiers;

		public BattleRobStartResponse(List<BattleDecreaseSoldier> decrease_soldiers)
		{
			this.decrease_soldiers = decrease_soldiers;
		}
		public BattleRobStartResponse(Dictionary<string, object> dict)
		{
			// Each list element must be a Dictionary<string, object>; the cast throws
			// InvalidCastException otherwise.
			this.decrease_soldiers = GetList(dict, "decrease_soldiers", (o) => { return new BattleDecreaseSoldier((Dictionary<string, object>) o); });
		}

		public override string ToString() { return "BattleRobStartResponse(decrease_soldiers=" + decrease_soldiers + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"decrease_soldiers", SerializeList(this.decrease_soldiers)}}; }
	}
}
