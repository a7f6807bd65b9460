using System.Collections.Generic;

namespace DataModel
{
    /// <summary>
    /// The rewards of a battle other than resources and experience: gems, heroes, technologies,
    /// social and civilization points, and items.
    /// </summary>
    public class OtherRewardResults
    {
        public class RewardItem
        {
            public RewardItem(int id, int amount)
            {
                this.Id = id;
                this.Amount = amount;
            }

            public int Id { get; private set; }
            public int Amount { get; private set; }
        }

        public OtherRewardResults(int gem, List<int> heroIds, List<int> technologyIds, int socialPoint, int civilizationPoint, List<RewardItem> rewardItems)
        {
            this.Gem = gem;
            this.HeroIds = heroIds ?? new List<int>();
            this.TechnologyIds = technologyIds ?? new List<int>();
            this.SocialPoint = socialPoint;
            this.CivilizationPoint = civilizationPoint;
            this.RewardItems = rewardItems ?? new List<RewardItem>();
        }

        public int Gem { get; private set; }
        public List<int> HeroIds { get; private set; }
        public List<int> TechnologyIds { get; private set; }
        public int SocialPoint { get; private set; }
        public int CivilizationPoint { get; private set; }
        public List<RewardItem> RewardItems { get; private set; }
    }
}
