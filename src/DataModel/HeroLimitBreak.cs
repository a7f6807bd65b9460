using Sisters;

namespace DataModel
{
    /// <summary>
    /// The limit break of a hero the player got twice, as a reward reply tells it.
    /// </summary>
    public class HeroLimitBreak : IHeroLimitBreak
    {
        private readonly LimitBreakResult result;

        public HeroLimitBreak(LimitBreakResult result)
        {
            this.result = result;
        }

        public IHero Hero { get { return DataModelImplements.G.deckService.GetHeroByID(result.person_hero.id); } }

        public bool IsAlreadyMaxLimitBreak { get { return result.result_type == LimitBreakResultType.social_point; } }

        public int BeforeLevelCap { get { return result.hero_level_cap_changes.before; } }

        public int AfterLevelCap { get { return result.hero_level_cap_changes.after; } }

        public int GainedPoint { get { return result.sell_hero_price; } }
    }
}
