/*
 * Adds civilization and technology strengthening to a battle building. The constructor sums every
 * effect's rate per ability type into separate civilization and technology totals, and the factor
 * overrides convert those totals with Permillion.ToRate into the multipliers that the base
 * properties apply. Stat-raising abilities (hp, attack, defence, range defence, max range) use 1 +
 * civ + tech. The time and cost abilities (attack speed, build cost, build time) use 1 − (civ +
 * tech), floored at 0. Totals are fixed at construction, so new effects need a new instance.
 */
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    public class BattleBuildingDeployable : BattleBuildingBasic
    {
        /// <summary>
        /// Raw summed civilization effect rates, one per ability; they are converted with
        /// Permillion.ToRate only when a factor is read.
        /// </summary>
        private int attackCiv;
        private int attackSpeedCiv;
        private int defenseCiv;
        private int hpCiv;
        private int rangeDefenseCiv;
        private int buildTimeCiv;
        private int buildCostCiv;
        private int maxAttackRangeCiv;

        /// <summary>
        /// Technology totals are kept apart from civilization totals; every factor converts and
        /// adds both.
        /// </summary>
        private int attackTech;
        private int attackSpeedTech;
        private int defenseTech;
        private int hpTech;
        private int rangeDefenseTech;
        private int buildTimeTech;
        private int buildCostTech;
        private int maxAttackRangeTech;


        public BattleBuildingDeployable(
            BattleBuildingMaster master, BattleBuildingLevelMaster lvMaster,
            BattleBuildingGraphicMaster graphicMaster, BattleBuildingUnderlayGraphicMaster underlayGraphicMaster,
            IEnumerable<CivilizationBattleBuildingStrengthenMaster> civEffects,
            IEnumerable<TechnologyBattleBuildingStrengthenMaster> techEffects,
            ITechnology requiredTechnology)
            : base(master, lvMaster, graphicMaster, underlayGraphicMaster, requiredTechnology)
        {
            // Effects with an ability type not listed below are ignored, and duplicate entries for
            // one ability add up. Empty sequences leave every total at 0, so every factor is
            // exactly 1.0.
            foreach(var effect in civEffects)
            {
                // Civilization effects are read through EffectRate, and technology effects below
                // through effect_rate.
                switch(effect.ability_type)
                {
                    case BattleBuildingAbilityType.attack_power:
                        attackCiv += effect.EffectRate;
                        break;
                    case BattleBuildingAbilityType.attack_speed:
                        attackSpeedCiv += effect.EffectRate;
                        break;
                    case BattleBuildingAbilityType.defense_power:
                        defenseCiv += effect.EffectRate;
                        break;
                    case BattleBuildingAbilityType.hp:
                        hpCiv += effect.EffectRate;
                        break;
                    case BattleBuildingAbilityType.range_defense_power:
                        rangeDefenseCiv += effect.EffectRate;
                        break;
                    case BattleBuildingAbilityType.build_time:
                        buildTimeCiv += effect.EffectRate;
                        break;
                    case BattleBuildingAbilityType.battle_build_cost:
                        buildCostCiv += effect.EffectRate;
                        break;
                    case BattleBuildingAbilityType.max_attack_range:
                        maxAttackRangeCiv += effect.EffectRate;
                        break;
                }
            }

            foreach(var effect in techEffects)
            {
                switch (effect.ability_type)
                {
                    case BattleBuildingAbilityType.attack_power:
                        attackTech += effect.effect_rate;
                        break;
                    case BattleBuildingAbilityType.attack_speed:
                        attackSpeedTech += effect.effect_rate;
                        break;
                    case BattleBuildingAbilityType.defense_power:
                        defenseTech += effect.effect_rate;
                        break;
                    case BattleBuildingAbilityType.hp:
                        hpTech += effect.effect_rate;
                        break;
                    case BattleBuildingAbilityType.range_defense_power:
                        rangeDefenseTech += effect.effect_rate;
                        break;
                    case BattleBuildingAbilityType.build_time:
                        buildTimeTech += effect.effect_rate;
                        break;
                    case BattleBuildingAbilityType.battle_build_cost:
                        buildCostTech += effect.effect_rate;
                        break;
                    case BattleBuildingAbilityType.max_attack_range:
                        maxAttackRangeTech += effect.effect_rate;
                        break;
                }
            }

            // Starts at 0; no member of this class reads it, so Hp is unaffected by it.
            this.OverrideHp = 0;
        }

        public override double HpFactor
        {
            // Example: if the civilization and technology hp totals convert to 0.10 and 0.05, the
            // factor is 1.15 and Hp becomes hp × 1.15.
            get { return 1.0d + Permillion.ToRate(hpCiv) + Permillion.ToRate(hpTech); }
        }
        public override double AttackFactor
        {
            get { return 1.0d + Permillion.ToRate(attackCiv) + Permillion.ToRate(attackTech); }
        }
        public override double DefenceFactor
        {
            get { return 1.0d + Permillion.ToRate(defenseCiv) + Permillion.ToRate(defenseTech); }
        }
        public override double RangeDefenceFactor
        {
            get { return 1.0d + Permillion.ToRate(rangeDefenseCiv) + Permillion.ToRate(rangeDefenseTech); }
        }
        public override double MaxAttackRangeFactor
        {
            get { return 1.0d + Permillion.ToRate(maxAttackRangeCiv) + Permillion.ToRate(maxAttackRangeTech); }
        }


        /// <summary>
        /// 攻撃速度による命令間隔の倍率。
        /// 攻撃速度が1なら間隔倍率は0となり、0以下になったら倍率1とする。
        /// </summary>
        public override double AttackSpeedFactor
        {
            get
            {
                // Both totals are added before the check, so the floor applies to their sum.
                var f = Permillion.ToRate(attackSpeedCiv) + Permillion.ToRate(attackSpeedTech);
                // Example: a sum of 0.3 gives 0.7; exactly 1.0 takes the else branch and also
                // gives 0; anything above 1.0 returns 0 instead of going negative.
                if (f > 1.0d)
                {
                    return 0;
                }
                else
                {
                    return 1.0d - f;
                }
            }
        }

        public override double BattleBuildCostFactor
        {
            get
            {
                // Same shape as AttackSpeedFactor: a sum of 0.25 gives 0.75, so BattleBuildCost
                // becomes battle_build_cost × 0.75, and sums above 1.0 give 0.
                var f = Permillion.ToRate(buildCostCiv) + Permillion.ToRate(buildCostTech);
                if (f > 1.0d)
                {
                    return 0;
                }
                else
                {
                    return 1.0d - f;
                }
            }
        }

        public override double BuildTimeFactor
        {
            get
            {
                // A sum of 0.4 gives 0.6, so BuildTime becomes 60% of the converted base time;
                // sums above 1.0 give 0.
                var f = Permillion.ToRate(buildTimeCiv) + Permillion.ToRate(buildTimeTech);
                if (f > 1.0d)
                {
                    return 0;
                }
                else
                {
                    return 1.0d - f;
                }
            }
        }

        /// <summary>
        /// Publicly settable and reset to 0 by the constructor.
        /// </summary>
        public int OverrideHp { get; set; }

    }
}
