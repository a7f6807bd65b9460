/*
 * Answers level-related lookups by reading master tables through G: build limits, civilization
 * points and experience thresholds for the player, heroes, the current civilization and the
 * alliance. Each Accum method returns the cumulative experience stored for one level. The matching
 * Need method gets the experience for one level step as the difference of two consecutive
 * cumulative values. A missing master row is signalled with -1 rather than an exception, so
 * callers must check for negative results. Overloads without a civilization id first resolve the
 * player's current civilization.
 */
using Sisters;

namespace DataModelImplements
{
    public class LevelUpService : DataModel.ILevelUpService
    {
        /// <summary>
        /// Returns -1 when the person level master has no row for this level.
        /// </summary>
        public int GetMultiBuildLimit(int level)
        {
            PersonLevelMaster personLevelMaster = G.playerMRepos.GetPersonLevelMaster(level);
            if (personLevelMaster == null)
            {
                return -1;
            }
            return personLevelMaster.multi_build_limit;
        }

        /// <summary>
        /// Limits are looked up per building class and level; -1 when that pair has no row.
        /// </summary>
        public int GetBuildLimit(int classId, int level)
        {
            BuildingLimitMaster buildingLimitMaster = G.buildingMRepos.GetBuildingLimitMaster(classId, level);
            if (buildingLimitMaster == null)
            {
                return -1;
            }
            return buildingLimitMaster.build_limit;
        }

        public DataModel.ICivilization CurrentCivilization { get { return G.playerCivilization.CurrentCivilization; } }

        public DataModel.ICivilization GetCivilization(int civilizationId)
        {
            return G.playerCivilization.GetCivilization(civilizationId);
        }

        /// <summary>
        /// Reads through the current civilization and its master without checks, so both must be
        /// present.
        /// </summary>
        public string CivilizationName { get { return CurrentCivilization.CivilizationMaster.Name; } }

        public int CurrentCivilizationPoint { get { return G.playerService.CivilizationPoint; } }

        /// <summary>
        /// Same lookup as the two-argument overload, using the current civilization's id.
        /// </summary>
        public int GetGainedCivilizationPoint(int level)
        {
            return GetGainedCivilizationPoint(CurrentCivilization.CivilizationID, level);
        }

        public int GetGainedCivilizationPoint(int civilizationId, int level)
        {
            CivilizationLevelMaster civilizationLevelMaster = G.technologyMRepos.GetCivilizationLevelMaster(civilizationId, level);
            if (civilizationLevelMaster == null)
            {
                return -1;
            }
            return civilizationLevelMaster.civilization_point;
        }

        /// <summary>
        /// Looks up the stored hero by person_hero_id and builds a new Hero with its ids,
        /// experience, level-cap-up count and creation time, but with the given level. The stored
        /// hero must be a concrete Hero, or the cast throws InvalidCastException.
        /// </summary>
        public DataModel.IHero GetHeroModelWithLevel(DataModel.IHero iHero, int level)
        {
            Hero hero = (Hero)G.deckService.GetHeroByID(iHero.person_hero_id);
            return new Hero(hero.person_hero_id, hero.hero_m_id, level, hero.Exp, hero.LevelCapUpCount, hero.CreatedAt);
        }

        /// <summary>
        /// Computes the experience for level to level + 1 as cumulative(level + 1) minus
        /// cumulative(level). For example, cumulative values of 100 at level 3 and 250 at level 4
        /// give NeedPersonExp(3) = 150. Returns -1 when level + 1 has no master row.
        /// </summary>
        public int NeedPersonExp(int level)
        {
            int totalNeed = AccumPersonExp(level + 1);
            if (totalNeed < 0)
            {
                return -1;
            }

            return totalNeed - AccumPersonExp(level);
        }

        /// <summary>
        /// The Need methods treat level_exp as the cumulative total required to reach this level;
        /// returns -1 when the row is missing.
        /// </summary>
        public int AccumPersonExp(int level)
        {
            PersonLevelMaster personLevelMaster = G.playerMRepos.GetPersonLevelMaster(level);
            if (personLevelMaster != null)
            {
                return personLevelMaster.level_exp;
            }
            return -1;
        }

        /// <summary>
        /// Uses the same difference scheme as NeedPersonExp, but per hero, because hero level
        /// tables are keyed by the hero's master id.
        /// </summary>
        public int NeedHeroExp(DataModel.IHero hero, int level)
        {
            int totalNeed = AccumHeroExp(hero, level + 1);
            if (totalNeed < 0)
            {
                return -1;
            }

            return totalNeed - AccumHeroExp(hero, level);
        }

        public int AccumHeroExp(DataModel.IHero hero, int level)
        {
            // The argument must be a concrete Hero; its hero_m_id, not person_hero_id, selects the
            // level table.
            int heroId = ((Hero)hero).hero_m_id;
            HeroLevelMaster heroLevelMaster = G.unitMRepos.GetHeroLevelMaster(heroId, level);
            if (heroLevelMaster != null)
            {
                return heroLevelMaster.level_exp;
            }
            return -1;
        }

        /// <summary>
        /// Both cumulative values come from the current civilization's level table.
        /// </summary>
        public int NeedCivilExp(int level)
        {
            int totalNeed = AccumCivilExp(level + 1);
            if (totalNeed < 0)
            {
                return -1;
            }

            return totalNeed - AccumCivilExp(level);
        }

        public int AccumCivilExp(int level)
        {
            int civilId = CurrentCivilization.CivilizationID;
            return AccumCivilExp(civilId, level);
        }

        /// <summary>
        /// Lets callers query a civilization other than the current one; returns -1 when the row is
        /// missing.
        /// </summary>
        public int AccumCivilExp(int civilizationId, int level)
        {
            CivilizationLevelMaster civilizationLevelMaster = G.technologyMRepos.GetCivilizationLevelMaster(civilizationId, level);
            if (civilizationLevelMaster != null)
            {
                return civilizationLevelMaster.level_exp;
            }
            return -1;
        }

        public int NeedAllianceExp(int level)
        {
            int totalNeed = AccumAllianceExp(level + 1);
            if (totalNeed < 0)
            {
                return -1;
            }

            return totalNeed - AccumAllianceExp(level);
        }

        /// <summary>
        /// Alliance tables store the cumulative amount in need_exp rather than level_exp; returns
        /// -1 when the level is missing.
        /// </summary>
        public int AccumAllianceExp(int level)
        {
            AllianceLevelMaster allianceLevelMaster = G.allianceMRepos.GetAllianceLevelMaster(level);
            if (allianceLevelMaster != null)
            {
                return allianceLevelMaster.need_exp;
            }
            return -1;
        }
    }
}
