using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AllianceRank : IDLiteBase
    {
        public int rank;

        public AllianceRank(int rank)
        {
            this.rank = rank;
        }

        public AllianceRank(Dictionary<string, object> dict)
        {
            rank = ParseInt(GetItem(dict, "rank"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "rank", rank }
            };
        }

        public int Rank { get { return rank; } }
    }
}
