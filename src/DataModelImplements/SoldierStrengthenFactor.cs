/*
 * Computes additive stat bonuses for a soldier type from two sources: the strengthen entries of
 * the unlocked technologies, and civilization entries for the civilization, age and the type's
 * category. refreshFactor resets and re-sums both sources into integer fields. It then converts
 * each sum with ToRate and adds the civilization and technology parts into the public factor
 * properties. It runs in the constructor and again whenever SetSoldierType changes the type;
 * without a soldier type every bonus stays 0.
 */
using DataModel;
using System.Collections.Generic;
using Sisters;

namespace DataModelImplements
{
    class SoldierStrengthenFactor
    {
        /// <summary>
        /// Creates a factor with no soldier type, so every bonus is 0 until SetSoldierType is
        /// called.
        /// </summary>
        public SoldierStrengthenFactor(IList<int> techs, int civzn, int age)
            : this(null, techs, civzn, age)
        {
        }

        public SoldierStrengthenFactor(
            SoldierType? soldierType, IList<int> techs, int civzn, int age)
        {
            this.soldierType = soldierType;
            // Holds the caller's list reference; it is read only when a refresh runs.
            this.Techs = techs;
            this.Civzn = civzn;
            this.Age = age;

            refreshFactor();
        }

        public SoldierType? soldierType
        {
            get; private set;
        }

        public IList<int> Techs
        {
            get; private set;
        }
        public int Civzn
        {
            get; private set;
        }
        public int Age
        {
            get; private set;
        }

        public double HealthAdditionalFactor
        {
            get; private set;
        }
        public double AttackAdditionalFactor
        {
            get; private set;
        }
        public double DefenseAdditionalFactor
        {
            get; private set;
        }
        public double RangeDefenseAdditionalFactor
        {
            get; private set;
        }
        public double AttackSpeedAdditionalFactor
        {
            get; private set;
        }
        public double MaxAttackRangeAdditionalFactor
        {
            get; private set;
        }
        public double MoveSpeedAdditionalFactor
        {
            get; private set;
        }
        public double PrepTimeAdditionalFactor
        {
            get; private set;
        }
        public double AttackAntiSoldierDamageRateAdditionalFactor
        {
            get; private set;
        }

        /// <summary>
        /// Recomputes every factor for the new type; the civilization, age and technologies stay as
        /// constructed.
        /// </summary>
        public void SetSoldierType(SoldierType soldierType)
        {
            this.soldierType = soldierType;

            refreshFactor();
        }

        /// <summary>
        /// Technology sums are refreshed before civilization sums. The two touch separate fields,
        /// so this order does not change the result. Example: civilization hp converting to 0.1
        /// plus technology hp converting to 0.05 gives a HealthAdditionalFactor of 0.15.
        /// </summary>
        private void refreshFactor()
        {
            refreshTechFactor();
            refreshCivznFactor();

            //最終的な値 : (座基礎値 + 文明による加算値 + 技術による加算値)
            HealthAdditionalFactor = civHp.ToRate() + techHp.ToRate();
            AttackAdditionalFactor = civAttackPower.ToRate() + techAttackPower.ToRate();
            DefenseAdditionalFactor = civDefensePower.ToRate() + techDefensePower.ToRate();
            RangeDefenseAdditionalFactor = civRangeDefense.ToRate() + techRangeDefense.ToRate();
            AttackSpeedAdditionalFactor = civAttackSpeed.ToRate() + techAttackSpeed.ToRate();
            MaxAttackRangeAdditionalFactor = civMaxAtkRange.ToRate() + techMaxAtkRange.ToRate();
            MoveSpeedAdditionalFactor = civMoveSpeed.ToRate() + techMoveSpeed.ToRate();
            PrepTimeAdditionalFactor = civPrepTime.ToRate() + techPrepTime.ToRate();
            // The anti-soldier damage rate has only a civilization part, because refreshTechFactor
            // does not collect that ability.
            AttackAntiSoldierDamageRateAdditionalFactor = civAttackAntiSoldierDamageRate.ToRate();
        }

        #region civzn factor

        /// <summary>
        /// Civilization sums per ability. They are reset to 0 at every refresh, so repeated
        /// refreshes do not accumulate.
        /// </summary>
        int civMoveSpeed;
        int civMaxAtkRange;
        int civAttackSpeed;
        int civAttackPower;
        int civDefensePower;
        int civHp;
        int civRangeDefense;
        int civPrepTime;
        int civAttackAntiSoldierDamageRate;

        private void refreshCivznFactor()
        {
            // 修正値はすべて加算
            civMoveSpeed = 0;
            civMaxAtkRange = 0;
            civAttackSpeed = 0;
            civAttackPower = 0;
            civDefensePower = 0;
            civHp = 0;
            civRangeDefense = 0;
            civPrepTime = 0;
            civAttackAntiSoldierDamageRate = 0;

            if (soldierType == null)
            {
                return;
            }

            // Civilization entries are chosen by civilization id, age and the category that the
            // indexer maps the soldier type to.
            var effectMasters =
                G.technologyMRepos.GetCivilizationBattleSoldierStrengthenMaster(
                    this.Civzn,
                    this.Age,
                    G.technologyMRepos.getBattleSoldierCategory()[soldierType.Value]);

            foreach (var effectMaster in effectMasters)
            {
                // Each entry's EffectRate is added to its ability's sum, so duplicate abilities
                // stack; recovery and unlisted abilities are skipped.
                switch (effectMaster.ability_type)
                {
                    case SoldierAbilityType.attack_power:
                        civAttackPower += effectMaster.EffectRate;
                        break;
                    case SoldierAbilityType.attack_speed:
                        civAttackSpeed += effectMaster.EffectRate;
                        break;
                    case SoldierAbilityType.defense_power:
                        civDefensePower += effectMaster.EffectRate;
                        break;
                    case SoldierAbilityType.hp:
                        civHp += effectMaster.EffectRate;
                        break;
                    case SoldierAbilityType.max_attack_range:
                        civMaxAtkRange += effectMaster.EffectRate;
                        break;
                    case SoldierAbilityType.move_speed:
                        civMoveSpeed += effectMaster.EffectRate;
                        break;
                    case SoldierAbilityType.range_defense_power:
                        civRangeDefense += effectMaster.EffectRate;
                        break;
                    case SoldierAbilityType.sortie_time:
                        civPrepTime += effectMaster.EffectRate;
                        break;
                    case SoldierAbilityType.attack_anti_soldier_damage_rate:
                        civAttackAntiSoldierDamageRate += effectMaster.EffectRate;
                        break;
                    
                    case SoldierAbilityType.recovery:
                    default:
                        break;
                }
            }
        }

        int getEffectRateByTechnologyBattleSoldierStrengthenAll(int technology_m_id, SoldierAbilityType ability_type)
        {
            // Returns the effect_rate of the strengthen-all entry for this technology and ability,
            // or the Permillion.MILLION constant when there is no entry.
            var result = G.technologyMRepos.GetTechnologyBattleSoldierStrengthenAllMaster(technology_m_id, ability_type);
            return result != null ? result.effect_rate : Permillion.MILLION;
        }

        #endregion

        #region tech factor

        /// <summary>
        /// Technology sums per ability. Seven are public fields and techPrepTime is private, and
        /// all of them are reset at every refresh.
        /// </summary>
        public int techAttackPower;
        public int techAttackSpeed;
        public int techDefensePower;
        public int techHp;
        public int techMaxAtkRange;
        public int techMoveSpeed;
        public int techRangeDefense;
        int techPrepTime;

        private void refreshTechFactor()
        {
            // 修正値はすべて加算
            techMoveSpeed = 0;
            techMaxAtkRange = 0;
            techAttackSpeed = 0;
            techAttackPower = 0;
            techDefensePower = 0;
            techHp = 0;
            techRangeDefense = 0;
            techPrepTime = 0;

            if (soldierType == null)
            {
                return;
            }

            // Entries come from the whole technology list for this soldier type, and each entry's
            // effect_rate is added to its ability's sum.
            var techMasters = G.technologyMRepos.GetTechnologyBattleSoldierStrengthenMaster(Techs, soldierType.Value);
            foreach (var techMaster in techMasters)
            {
                switch (techMaster.ability_type)
                {
                    case SoldierAbilityType.attack_power:
                        techAttackPower += techMaster.effect_rate;
                        break;
                    case SoldierAbilityType.attack_speed:
                        techAttackSpeed += techMaster.effect_rate;
                        break;
                    case SoldierAbilityType.defense_power:
                        techDefensePower += techMaster.effect_rate;
                        break;
                    case SoldierAbilityType.hp:
                        techHp += techMaster.effect_rate;
                        break;
                    case SoldierAbilityType.max_attack_range:
                        techMaxAtkRange += techMaster.effect_rate;
                        break;
                    case SoldierAbilityType.move_speed:
                        techMoveSpeed += techMaster.effect_rate;
                        break;
                    case SoldierAbilityType.range_defense_power:
                        techRangeDefense += techMaster.effect_rate;
                        break;
                    case SoldierAbilityType.sortie_time:
                        techPrepTime += techMaster.effect_rate;
                        break;

                    case SoldierAbilityType.recovery:
                    default:
                        break;
                }
            }
        } 

        #endregion
    }
}
