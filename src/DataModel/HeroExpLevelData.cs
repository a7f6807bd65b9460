namespace DataModel
{
    /// <summary>
    /// Level and experience of a hero before and after an enchant, for the preview.
    /// </summary>
    public class HeroExpLevelData
    {
        public HeroExpLevelData(int baseLevel, int heroExp, int heroNextExp, int heroNextLevel, int getExp)
        {
            BaseLevel = baseLevel;
            HeroExp = heroExp;
            HeroNextExp = heroNextExp;
            HeroNextLevel = heroNextLevel;
            GetExp = getExp;
        }

        public int BaseLevel { get; set; }
        public int HeroExp { get; set; }
        public int HeroNextExp { get; set; }
        public int HeroNextLevel { get; set; }
        public int GetExp { get; set; }
    }
}
