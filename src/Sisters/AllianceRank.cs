/*
 * Pairs an alliance's rank with an offset and copies both ints to and from a string-keyed
 * dictionary under rank and offset.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AllianceRank : IDLiteBase
    {
        public int rank;
        public int offset;

        /// <summary>
        /// The arguments come as rank, then offset; both are int, so swapping them compiles without
        /// error.
        /// </summary>
        public AllianceRank(int rank, int offset)
        {
            this.rank = rank;
            this.offset = offset;
        }

        public AllianceRank(Dictionary<string, object> dict)
        {
            rank = ParseInt(GetItem(dict, "rank"));
            offset = ParseInt(GetItem(dict, "offset"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "rank", rank },
                { "offset", offset }
            };
        }

        public int Rank { get { return rank; } }

        /// <summary>
        /// The alliance's position in the whole ranking list, which the ranking pages are counted from.
        /// </summary>
        public int Offset { get { return offset; } }
    }
}
