/*
 * Wraps a hero skill master record and builds display text for it. The constructors load the
 * master row and its target types from the unit repository, and take civilization strengthen
 * entries either passed in directly or fetched for a civilization and age. Description and
 * ShortDescription first fill a set of cached numbers from the skill's state-change entries. They
 * then pass those numbers as format arguments into the master's text. SkillChargeTime combines the
 * master charge time with a reduction taken from the civilization entries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DataModelImplements;
using Sisters;

namespace DataModel
{
    public class Skill
    {
        /// <summary>
        /// Fetches the civilization strengthen entries for the given civilization and age, copies
        /// them into a new list and chains to the list constructor.
        /// </summary>
        public Skill(int skillMId, int civId, int age, int skillLevel = 1)
            : this(skillMId, new List<CivilizationHeroSkillStrengthenMaster>(
                G.technologyMRepos.GetCivilizationHeroSkillStrengthenMaster(civId, age)), skillLevel)
        {
        }

        /// <summary>
        /// A null civEffects becomes an empty list, so SkillChargeTimeFactor can iterate it without
        /// a null check.
        /// </summary>
        public Skill(int skillMId, List<CivilizationHeroSkillStrengthenMaster> civEffects = null, int skillLevel = 1)
        {
            skillMaster = G.unitMRepos.GetSkillMaster(skillMId);
            skillTargetTypes = new List<SkillTargetType>();
            var skillTargetMasters = G.unitMRepos.GetSkillTargetMaster();
            // Every target master whose id matches the skill's skill_target_id adds its target
            // type, so one skill can have several target types. If none match, the list stays
            // empty.
            var gotTargetMaster = skillTargetMasters.Where(t => t.id == skillMaster.skill_target_id);

            foreach (var s in gotTargetMaster)
            {
                skillTargetTypes.Add(s.target_type);
            }
            this.civEffects = civEffects == null ? new List<CivilizationHeroSkillStrengthenMaster>() : civEffects;
        }

        public int ID
        {
            get { return skillMaster.id; }
        }

        public string Name
        {
            get { return skillMaster.Name; }
        }

        /// <summary>
        /// Fills the six cached format arguments at most once: if any of them already has a value,
        /// nothing is recomputed. The effect time and the rate both come from the first added
        /// status's state-change entry, while the three effect values come from the three added
        /// statuses in turn. If every computed value comes out null, the check passes again on the
        /// next call and the lookups repeat.
        /// </summary>
        private void SetPrivateSkillInfo()
        {
            if (!(skillTime.HasValue
                || skillEffectTime.HasValue
                || skill1EffectValue != null
                || skill2EffectValue != null
                || skill3EffectValue != null
                || skillRate  != null ))
            {
                if (skillMaster.skill_time != 0)
                {
                    skillTime = (int)System.Math.Round(SkillTime);
                }
                var skillStateChange =
                    G.unitMRepos.GetSkillStateChangeMaster(SkillAddStatus1);
                skillEffectTime = getSkillEffectTime(skillStateChange);
                skill1EffectValue = getSkillEffectValue(skillStateChange);
                skill2EffectValue = getSkillEffectValue(
                    G.unitMRepos.GetSkillStateChangeMaster(SkillAddStatus2));
                skill3EffectValue = getSkillEffectValue(
                    G.unitMRepos.GetSkillStateChangeMaster(SkillAddStatus3));
                skillRate = getSkillRate(skillStateChange);
            }
        }

        /// <summary>
        /// Returns the effect value as text with two decimals, or null when there is no entry or
        /// its effect_value is zero. repair_hp and poison convert the value with
        /// ToEffectPercenRate. Every other target takes the absolute value of
        /// ToEffectPercenRateRelativeMillion, so negative changes display without a sign.
        /// </summary>
        string getSkillEffectValue(SkillStateChangeMaster skillStateChange)
        {
            if (skillStateChange == null)
            {
                return null;
            }
                
            if (skillStateChange.effect_value == 0)
            {
                return null;
            }

            switch (skillStateChange.effect_target)
            {
                case SkillStateChangeTarget.repair_hp:
                case SkillStateChangeTarget.poison:
                    return string.Format("{0:0.00}",
                        Permillion.ToEffectPercenRate(skillStateChange.effect_value));
                default:
                    return string.Format("{0:0.00}",
                        System.Math.Abs(Permillion.ToEffectPercenRateRelativeMillion(
                            skillStateChange.effect_value)));
            }
        }

        /// <summary>
        /// Null for a missing entry or a zero effect_time; otherwise the converted time is rounded
        /// to an int. System.Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5
        /// becomes 4.
        /// </summary>
        int? getSkillEffectTime(SkillStateChangeMaster skillStateChange)
        {
            if (skillStateChange == null)
            {
                return null;
            }

            if (skillStateChange.effect_time == 0)
            {
                return null;
            }
            return (int)System.Math.Round(Permillion.ToRate(skillStateChange.effect_time));
        }

        /// <summary>
        /// The null check looks at effect_value; when it is nonzero, the entry's rate is converted
        /// and formatted with two decimals.
        /// </summary>
        string getSkillRate(SkillStateChangeMaster skillStateChange)
        {
            if (skillStateChange == null)
            {
                return null;
            }

            if(skillStateChange.effect_value == 0)
            {
                return null;
            }

            return string.Format("{0:0.00}",
                        Permillion.ToEffectPercenRate(skillStateChange.rate));
        }

        public string Description
        {
            get
            {
                // Must run before formatting so the cached arguments are filled. They are passed
                // in the order skill time, effect time, three effect values, rate, so placeholders
                // {0} to {5} in the master text select them; a null argument formats as an empty
                // string.
                SetPrivateSkillInfo();
                return string.Format(skillMaster.Description,
                    skillTime,
                    skillEffectTime,
                    skill1EffectValue,
                    skill2EffectValue,
                    skill3EffectValue,
                    skillRate);
            }
        }

        public string ShortDescription
        {
            get
            {
                // Same arguments in the same order as Description, applied to the short text.
                SetPrivateSkillInfo();
                return string.Format(skillMaster.ShortDescription,
                    skillTime,
                    skillEffectTime,
                    skill1EffectValue,
                    skill2EffectValue,
                    skill3EffectValue,
                    skillRate);
            }
        }

        public string Graphic
        {
            get { return skillMaster.graphic; }
        }

        public SkillEffectType SkillEffectType
        {
            get { return skillMaster.skill_effect_type; }
        }

        public int SkillCountLimit
        {
            get { return skillMaster.skill_count_limit; }
        }

        public HeroSkillCategory HeroSkillCategory
        {
            get { return skillMaster.skill_category; }
        }

        public List<SkillTargetType> SkillTargetTypes
        {
            get { return skillTargetTypes; }
        }

        public bool ContainsAllTargetSkill
        {
            get
            {
                // Returns true as soon as any target type is one of the six all_player or
                // all_enemy kinds; an empty list gives false.
                for (int i = 0; i < SkillTargetTypes.Count; i++)
                {
                    var type = SkillTargetTypes[i];
                    if (type == SkillTargetType.all_player_battalion
                                   || type == SkillTargetType.all_player_building
                                   || type == SkillTargetType.all_player_weapon
                                   || type == SkillTargetType.all_enemy_battalion
                                   || type == SkillTargetType.all_enemy_building
                                   || type == SkillTargetType.all_enemy_weapon)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public double SkillChargeTime
        {
            get
            {
                // Example: if the master charge time converts to 10 and the factor is 0.8, the
                // result is 8.
                return Permillion.ToRate(skillMaster.skill_charge_time) * SkillChargeTimeFactor;
            }
        }

        /// <summary>
        /// Scans every civilization entry, and each charge_time match overwrites value, so only the
        /// last match counts rather than a sum. The converted rate is subtracted from 1 and floored
        /// at 0: a rate of 0.2 gives 0.8, 1.5 gives 0, and no match gives 1.
        /// </summary>
        public double SkillChargeTimeFactor
        {
            get
            {
                int value = 0;

                foreach (CivilizationHeroSkillStrengthenMaster strengthenFactor in civEffects)
                {
                    if (strengthenFactor.ability_type == HeroSkillAbilityType.charge_time)
                    {
                        value = strengthenFactor.EffectRate;
                    }
                }

                double rate = Permillion.ToRate(value);

                if (rate > 1)
                {
                    return 0;
                }

                return 1 - rate;
            }
        }


        /// <summary>
        /// スキルの効果時間
        /// </summary>
        public double SkillTime
        {
            // SetPrivateSkillInfo rounds this value to an int for the description, and skips it
            // when the master skill_time is zero.
            get { return Permillion.ToRate(skillMaster.skill_time); }
        }

        public HeroSkillType SkillType
        {
            get { return skillMaster.skill_type; }
        }

        public int SkillAddStatus1
        {
            get { return skillMaster.skill_add_status1; }
        }

        public int SkillAddStatus2
        {
            get { return skillMaster.skill_add_status2; }
        }

        public int SkillAddStatus3
        {
            get { return skillMaster.skill_add_status3; }
        }

        /// <summary>
        /// Cached description arguments. Null means not computed or not applicable, and once any of
        /// them is non-null they are never refreshed.
        /// </summary>
        int? skillTime;
        int? skillEffectTime;
        string skill1EffectValue;
        string skill2EffectValue;
        string skill3EffectValue;
        string skillRate;
        HeroSkillMaster skillMaster;
        List<SkillTargetType> skillTargetTypes;
        List<CivilizationHeroSkillStrengthenMaster> civEffects;
    }
}
