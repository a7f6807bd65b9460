namespace Sisters
{
    /// <summary>
    /// The part of HeroLevelMaster that needs the data model.
    /// </summary>
    public partial class HeroLevelMaster
    {
        public HeroMaster HeroMaster { get { return DataModelImplements.G.unitMRepos.GetHeroMaster(this.hero_m_id); } }
    }
}
