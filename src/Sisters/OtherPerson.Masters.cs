/*
 * Adds getters that turn the id fields of OtherPerson into master data records and sprite names;
 * each getter does its lookup again on every read and keeps nothing between reads.
 */
using DataModelImplements;

namespace Sisters
{
    /// <summary>
    /// The parts of a profile that are looked up in the master data.
    /// </summary>
    public partial class OtherPerson
    {
        public string IconGraphic { get { return G.unitMRepos.GetHeroMaster(icon_hero_m_id).SpriteName; } }

        public CivilizationMaster Civilization { get { return G.technologyMRepos.GetCivilizationMaster(main_civilization_id); } }

        public PersonTitleMaster Title { get { return G.playerMRepos.GetPersonTitleMaster(title_m_id); } }

        public string TitleIconSpriteName { get { return Title.grade.ToSpriteName(false); } }

        public string TitleBackgroundSpriteName { get { return Title.grade.ToBGSpriteName(); } }

        public TierClassesMaster TireClassMaster { get { return G.tireMRepos.GetTireClassesMaster(tier_class_m_id); } }

        /// <summary>
        /// TierText and the two sprite getters below each read TireClassMaster again, so every read
        /// of them repeats the lookup by tier_class_m_id; the same holds for the two Title sprite
        /// getters and Title.
        /// </summary>
        public string TierText { get { return TireClassMaster.Title; } }

        public string TierLargeSpriteName { get { return TireClassMaster.tier_type.ToSpriteName(true); } }

        public string TierLargeIconSpriteName { get { return TireClassMaster.tier_type.ToTierIconSpriteName(true); } }
    }
}
