namespace DataModel
{
    /// <summary>
    /// What one use of a secret box gave: the hero, its limit break if it was owned, and whether
    /// a bonus reward was sent as well.
    /// </summary>
    public class SecretBoxResult
    {
        public SecretBoxResult(ISecretBox secretBox, IHero gainHero, IHeroLimitBreak heroLimitBreak, bool bonusSendReward)
        {
            SecretBox = secretBox;
            GainHero = gainHero;
            HeroLimitBreak = heroLimitBreak;
            BonusSendReward = bonusSendReward;
        }

        public ISecretBox SecretBox { get; private set; }
        public IHero GainHero { get; private set; }
        public IHeroLimitBreak HeroLimitBreak { get; private set; }
        public bool BonusSendReward { get; private set; }
    }
}
