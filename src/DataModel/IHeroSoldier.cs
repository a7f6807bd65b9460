/*
 * Combined stats of a hero leading a soldier unit; GetHero and GetSoldier return the two sides.
 * Each stat has a final value plus a HeroFactor and a TechnologyFactor. The stats are health,
 * attack, both defenses, move speed, range, attack speed and cost, alongside soldier counts and
 * sortie time.
 */
using Sisters;

namespace DataModel
{
    public interface IHeroSoldier
    {
        IHero GetHero();
        ISoldier GetSoldier();

        /// <summary>
        /// Current soldier count, read with SoldierMaxCount as its upper bound.
        /// </summary>
        int SoldierCount { get; }
        int SoldierMaxCount { get; }

        double Health { get; }
        double HealthHeroFactor { get; }
        double HealthTechnologyFactor { get; }

        double Attack { get; }
        double AttackHeroFactor { get; }
        double AttackTechnologyFactor { get; }

        double Defense { get; }
        double DefenseHeroFactor { get; }
        double DefenseTechnologyFactor { get; }

        double RangeDefense { get; }
        double RangeDefenseHeroFactor { get; }
        double RangeDefenseTechnologyFactor { get; }

        double MoveSpeed { get; }
        double MoveSpeedHeroFactor { get; }
        double MoveSpeedTechnologyFactor { get; }

        double MaxAttackRange { get; }
        double MaxAttackRangeHeroFactor { get; }
        double MaxAttackRangeTechnologyFactor { get; }

        double AttackSpeed { get; }
        double AttackSpeedHeroFactor { get; }
        double AttackSpeedTechnologyFactor { get; }

        double Cost { get; }
        double CostHeroFactor { get; }
        double CostTechnologyFactor { get; }

        double SortieTime { get; }
    }
}
