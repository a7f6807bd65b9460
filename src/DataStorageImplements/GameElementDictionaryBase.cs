/*
 * Resolves a game element's display name and graphic from its type and master id by asking the
 * repository for that type through G. Types without a case fall back to the abstract per-type
 * answers that a subclass supplies, and the master id is then ignored.
 */
using DataModelImplements;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// Names and graphics of game elements. A subclass answers for the element types as a whole;
    /// one element of a type comes from that type's master, and a type with no master of its own
    /// (a resource or a point) is answered as a whole.
    /// </summary>
    public abstract class GameElementDictionaryBase : IGameElementDictionary
    {
        /// <summary>
        /// The id-taking GetName falls back to this for any type not handled by a case.
        /// </summary>
        public abstract string GetName(GameElementType type);

        public abstract string GetDescription(GameElementType type);

        public abstract string GetGraphic(GameElementType type);

        public string GetName(GameElementType type, int element_m_id)
        {
            switch (type)
            {
                case GameElementType.item:
                    return G.itemMRepos.GetItemMaster(element_m_id).Name;
                case GameElementType.building:
                    // An unknown building id gives a null master from FirstOrDefault, and reading
                    // Name from it throws.
                    return G.buildingMRepos.GetBuildingClassMaster(element_m_id).Name;
                case GameElementType.hero:
                    return G.unitMRepos.GetHeroMaster(element_m_id).Name;
                case GameElementType.alliance_emblem:
                    return G.allianceMRepos.GetAllianceEmblemMaster(element_m_id).Name;
                case GameElementType.person_title:
                    return G.playerMRepos.GetPersonTitleMaster(element_m_id).Name;
                case GameElementType.technology:
                    return G.technologyMRepos.GetTechnologyMaster(element_m_id).Name;
                default:
                    // Here element_m_id plays no part, and the name of the type as a whole is
                    // returned.
                    return GetName(type);
            }
        }

        public string GetGraphic(GameElementType type, int element_m_id)
        {
            switch (type)
            {
                case GameElementType.item:
                    return G.itemMRepos.GetItemMaster(element_m_id).graphic;
                case GameElementType.building:
                    return G.buildingMRepos.GetBuildingClassMaster(element_m_id).graphic;
                case GameElementType.hero:
                    // A hero gives its sprite name rather than a graphic field.
                    return G.unitMRepos.GetHeroMaster(element_m_id).SpriteName;
                case GameElementType.alliance_emblem:
                    return G.allianceMRepos.GetAllianceEmblemMaster(element_m_id).graphic;
                case GameElementType.person_title:
                    // A title's icon is derived from its grade through DMUtility, not read from
                    // the master.
                    return DMUtility.TitleGradeToIconSpriteName(G.playerMRepos.GetPersonTitleMaster(element_m_id).grade);
                case GameElementType.technology:
                    return G.technologyMRepos.GetTechnologyMaster(element_m_id).graphic;
                default:
                    // Falls back to the graphic of the type as a whole.
                    return GetGraphic(type);
            }
        }
    }
}
