/*
 * Adds civilization and technology bonuses to a siege weapon's stats and tracks how many have been
 * spawned. The constructor sums each ability's effect rates from both sources into one integer per
 * stat, and the factor overrides convert those sums with ToRate. Most factors grow as 1 plus the
 * rate, while attack speed, cost and produce time shrink as 1 minus the rate, floored at 0. Cost
 * also grows with the spawn count, which callers raise with IncrementSpawnCount and clear with
 * ResetSpawnCount.
 */
using System;
using System.Collections.Generic;
using Sisters;
using DataModelImplements;

namespace DataModel
{
    public class WeaponSiegeDeployable : WeaponSiegeBasic
    {
        public WeaponSiegeDeployable(
            BattleWeaponSiegeMaster master,
            BattleWeaponSiegeGraphicMaster graphic,
            IEnumerable<CivilizationBattleWeaponStrengthenMaster> civEffects,
            IEnumerable<TechnologyBattleWeaponStrengthenMaster> techEffects,
            ITechnology requiredTechnology)
            : base(master, graphic, requiredTechnology)
        {
            // Civilization entries contribute EffectRate and technology entries contribute
            // effect_rate, both added into the same per-stat sums; ability types not listed are
            // ignored. Neither enumerable may be null, since foreach over null throws.
            foreach (var civ in civEffects)
            {
                switch (civ.ability_type)
                {
                    case WeaponSiegeAbilityType.attack_power:
                        attackFactor += civ.EffectRate;
                        break;
                    case WeaponSiegeAbilityType.attack_speed:
                        attackSpeedFactor += civ.EffectRate;
                        break;
                    case WeaponSiegeAbilityType.defense_power:
                        defenseFactor += civ.EffectRate;
                        break;
                    case WeaponSiegeAbilityType.hp:
                        hpFactor += civ.EffectRate;
                        break;
                    case WeaponSiegeAbilityType.max_attack_range:
                        maxAttackRangeFactor += civ.EffectRate;
                        break;
                    case WeaponSiegeAbilityType.move_speed:
                        moveSpeedFactor += civ.EffectRate;
                        break;
                    case WeaponSiegeAbilityType.range_defense_power:
                        rangeDefenseFactor += civ.EffectRate;
                        break;
                    case WeaponSiegeAbilityType.scouting_range:
                        scoutingRangeFactor += civ.EffectRate;
                        break;
                    case WeaponSiegeAbilityType.cost:
                        costFactor += civ.EffectRate;
                        break;
                    case WeaponSiegeAbilityType.period_produce_sec:
                        periodProduceSecFactor += civ.EffectRate;
                        break;
                }
            }

            // Technology entries add on top of the civilization sums, so a civilization hp bonus
            // and a technology hp bonus both land in hpFactor.
            foreach (var tec in techEffects)
            {
                switch (tec.ability_type)
                {
                    case WeaponSiegeAbilityType.attack_power:
                        attackFactor += tec.effect_rate;
                        break;
                    case WeaponSiegeAbilityType.attack_speed:
                        attackSpeedFactor += tec.effect_rate;
                        break;
                    case WeaponSiegeAbilityType.defense_power:
                        defenseFactor += tec.effect_rate;
                        break;
                    case WeaponSiegeAbilityType.hp:
                        hpFactor += tec.effect_rate;
                        break;
                    case WeaponSiegeAbilityType.max_attack_range:
                        maxAttackRangeFactor += tec.effect_rate;
                        break;
                    case WeaponSiegeAbilityType.move_speed:
                        moveSpeedFactor += tec.effect_rate;
                        break;
                    case WeaponSiegeAbilityType.range_defense_power:
                        rangeDefenseFactor += tec.effect_rate;
                        break;
                    case WeaponSiegeAbilityType.scouting_range:
                        scoutingRangeFactor += tec.effect_rate;
                        break;
                    case WeaponSiegeAbilityType.cost:
                        costFactor += tec.effect_rate;
                        break;
                    case WeaponSiegeAbilityType.period_produce_sec:
                        periodProduceSecFactor += tec.effect_rate;
                        break;
                }
            }
        }

        public override double HpFactor
        {
            // Example: if hpFactor converts to 0.15, the factor is 1.15 and Hp becomes the master
            // hp times 1.15; with no hp entries it stays 1.0.
            get { return 1.0 + hpFactor.ToRate(); }
        }

        public override double AttackPowerFactor
        {
            get { return 1.0 + attackFactor.ToRate(); }
        }

        public override double MoveSpeedFactor
        {
            get { return 1.0 + moveSpeedFactor.ToRate(); }
        }

        public override double ScoutingRangeFactor
        {
            get { return 1.0 + scoutingRangeFactor.ToRate(); }
        }

        public override double MaxAttackRangeFactor
        {
            get { return 1.0 + maxAttackRangeFactor.ToRate(); }
        }

        public override double AttackSpeedFactor
        {
            get
            {
                // Reductive: a summed rate of 0.3 gives 0.7, so the inherited AttackSpeed value
                // shrinks. Rates above 1 give a factor of 0 instead of a negative one.
                double rate = attackSpeedFactor.ToRate();
                if (rate > 1)
                    return 0.0;
                return 1.0 - rate;
            }
        }

        public override double DefencePowerFactor
        {
            get { return 1.0 + defenseFactor.ToRate(); }
        }

        public override double RangeDefencePowerFactor
        {
            get { return 1.0 + rangeDefenseFactor.ToRate(); }
        }

        public override double Cost
        {
            get
            {
                // Scales cost by the square root of spawnCount times the converted
                // BATTLE_RECOVERY_WEAPON_BR_RATE constant, then by CostFactor; with no spawns the
                // multiplier is 1. Example: if the constant converts to 0.25, one spawn gives
                // sqrt(0.25) = 0.5, four give sqrt(1) = 1 and sixteen give sqrt(4) = 2.
                double rate = spawnCount == 0 ? 1.0 : Math.Sqrt(spawnCount * G.constant.BATTLE_RECOVERY_WEAPON_BR_RATE.ToRate());
                return master.cost * rate * CostFactor;
            }
        }
        public override double CostFactor
        {
            get
            {
                // Uses the same floor as AttackSpeedFactor: a 0.1 rate gives 0.9, and a rate above
                // 1 gives 0, which makes the cost 0.
                double rate = costFactor.ToRate();
                if (rate > 1)
                {
                    return 0.0;
                }
                return 1.0 - rate;
            }
        }

        public override double PeriodProduceSecFactor
        {
            get
            {
                // Shortens PeriodProduceSec by the summed rate, with the same floor at 0.
                double rate = periodProduceSecFactor.ToRate();
                if (rate > 1)
                {
                    return 0.0;
                }
                return 1.0 - rate;
            }
        }

        public void IncrementSpawnCount()
        {
            // Each call raises the value returned by the next Cost read.
            spawnCount++;
        }

        public void ResetSpawnCount()
        {
            spawnCount = 0;
        }

        /// <summary>
        /// Summed effect rates per stat, in the units that ToRate converts; only the constructor
        /// sets them.
        /// </summary>
        int attackFactor;
        int attackSpeedFactor;
        int defenseFactor;
        int hpFactor;
        int maxAttackRangeFactor;
        int moveSpeedFactor;
        int rangeDefenseFactor;
        [Obsolete("索敵範囲のパラメータはオミットされました")]
        int scoutingRangeFactor;
        int costFactor;
        int periodProduceSecFactor;
        /// <summary>
        /// Number of spawns since the last reset. It starts at 0, which keeps Cost at the master
        /// cost times CostFactor.
        /// </summary>
        int spawnCount;
    }
}
