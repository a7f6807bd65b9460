/*
 * Wraps a list of integer technology ids, parsed element by element from the technologies entry of
 * a dictionary and written back by Serialize.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BattleTechnologies : IDLiteBase
	{
		
		public List<int> technologies;

		public BattleTechnologies(List<int> technologies)
		{
			this.technologies = technologies;
		}
		public BattleTechnologies(Dictionary<string, object> dict)
		{
			this.technologies = GetList(dict, "technologies", (o) => { return ParseInt(o); });
		}

		public override string ToString() { return "BattleTechnologies(technologies=" + technologies + ")"; }
		/// <summary>
		/// The list goes into the result as the same reference, not a copy.
		/// </summary>
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"technologies", technologies}}; }
	}
}
