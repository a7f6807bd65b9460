using DataModel;

namespace LevelUp
{
    /// <summary>What a level-up changes on a hero.</summary>
    public enum LevelUpType
    {
        Level
    }

    /// <summary>A hero before and after a change.</summary>
    public class HeroPair
    {
        public HeroPair(IHero before, IHero after)
        {
            Before = before;
            After = after;
        }

        public IHero Before { get; private set; }

        public IHero After { get; private set; }
    }

    /// <summary>The pictures the hero level-up screen shows of a hero.</summary>
    public class HeroGraphics
    {
        public HeroGraphics(IHero hero)
        {
            SpriteName = hero.SpriteName;
            Rarity = hero.Rarity;
        }

        public string SpriteName { get; private set; }

        public int Rarity { get; private set; }
    }

    /// <summary>What the hero level-up screen shows: the hero before and after, and its picture.</summary>
    public class HeroLevelUpParam
    {
        public LevelUpType Type { get; protected set; }

        public HeroPair Heroes { get; protected set; }

        public HeroGraphics Graphics { get; protected set; }

        public static HeroLevelUpParam Of(IHero before, IHero after)
        {
            return new HeroLevelUpParam
            {
                Type = LevelUpType.Level,
                Heroes = new HeroPair(before, after),
                Graphics = new HeroGraphics(before),
            };
        }
    }
}
