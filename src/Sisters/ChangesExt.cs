/*
 * Extends the before and after pair with a thrown count: delta and the three change flags use only
 * before and after, while didThrown looks only at thrown.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class ChangesExt : IDLiteBase
	{
		
		public int before;
		public int after;
		public int thrown;

		public ChangesExt(int before, int after, int thrown)
		{
			this.before = before;
			this.after = after;
			this.thrown = thrown;
		}
		public ChangesExt(Dictionary<string, object> dict)
		{
			this.before = ParseInt(GetItem(dict, "before"));
			this.after = ParseInt(GetItem(dict, "after"));
			this.thrown = ParseInt(GetItem(dict, "thrown"));
		}

		public override string ToString() { return "ChangesExt(before=" + before + ", after=" + after + ", thrown=" + thrown + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"before", before}, {"after", after}, {"thrown", thrown}}; }
		/// <summary>
		/// thrown takes no part here: before 5, after 8, thrown 2 gives a delta of 3.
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
        /// <summary>
        /// True only for a positive thrown; zero or negative values give false.
        /// </summary>
        public bool didThrown
		{
			get
			{
				return thrown > 0;
			}
		}
	}
}
