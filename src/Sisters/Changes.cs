/*
 * Stores a before and after integer pair and derives from it a signed difference and three change
 * flags, each computed on every read rather than stored.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class Changes : IDLiteBase
	{
		
		public int before;
		public int after;

		public Changes(int before, int after)
		{
			this.before = before;
			this.after = after;
		}
		public Changes(Dictionary<string, object> dict)
		{
			this.before = ParseInt(GetItem(dict, "before"));
			this.after = ParseInt(GetItem(dict, "after"));
		}

		public override string ToString() { return "Changes(before=" + before + ", after=" + after + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"before", before}, {"after", after}}; }
		/// <summary>
		/// after minus before: for before 10 and after 7 the delta is -3, and didDecrease is true.
		/// </summary>
		public int delta
		{
			get
			{
				return after - before;
			}
		}
        public bool didChange
		{
			get
			{
				return after != before;
			}
		}
        public bool didIncrease
		{
			get
			{
				return before < after;
			}
		}
        public bool didDecrease
		{
			get
			{
				return after < before;
			}
		}
	}
}
