using System.Collections.Generic;

namespace DataModel
{
    /// <summary>
    /// A page of the honor ranking.
    /// </summary>
    public class HonorRanksResponse
    {
        public HonorRanksResponse(List<HonorRank> honor_ranks)
        {
            this.honor_ranks = honor_ranks;
        }

        public List<HonorRank> honor_ranks { get; private set; }
    }

    /// <summary>
    /// The part of the honor ranking around the player.
    /// </summary>
    public class HonorMyRanksResponse
    {
        public HonorMyRanksResponse(List<HonorRank> honor_ranks)
        {
            this.honor_ranks = honor_ranks;
        }

        public List<HonorRank> honor_ranks { get; private set; }
    }
}
