/*
 * Exposes a siege weapon's master and graphic records as read-only stats. Each scaled stat is the
 * master value times a virtual factor property that returns 1.0 here, so a subclass changes stats
 * only by overriding the factor. Attack speed and produce time go through ToRate before scaling.
 * Motion data is looked up on demand by weapon id and the graphic's civilization.
 */
using DataModel;
using Sisters;
using System;

namespace DataModel
{
    using DataModelImplements;

    public class WeaponSiegeBasic
    {
        protected BattleWeaponSiegeMaster master;
        protected BattleWeaponSiegeGraphicMaster graphicM;
        protected ITechnology technology;

        /// <summary>
        /// Master, graphic and technology are stored as given; the constructor does not check them
        /// for null.
        /// </summary>
        public WeaponSiegeBasic(BattleWeaponSiegeMaster master, BattleWeaponSiegeGraphicMaster graphic, ITechnology requiredTechnology)
        {
            this.master = master;
            this.graphicM = graphic;
            this.technology = requiredTechnology;
        }

        public int BattleWeaponSiegeMId
        {
            get { return master.battle_weapon_siege_m_id; }
        }

        public string Name
        {
            get { return master.Name; }
        }

        public WeaponSiegeCategory WeaponSiegeCategory
        {
            get { return master.weapon_siege_category; }
        }

        public WeaponSiegeType WeaponSiegeType
        {
            get { return master.weapon_siege_type; }
        }

        public ITechnology Technology
        {
            get { return technology; }
        }

        public double Hp
        {
            // With the base factor of 1.0 this is the raw master hp; a subclass factor of 1.2
            // would turn 500 into 600.
            get { return master.hp * HpFactor; }
        }
        public virtual double HpFactor
        {
            get { return 1.0; }
        }

        public int BaseBattlePower
        {
            get { return master.base_battle_power; }
        }

        public double AttackPower
        {
            get { return master.attack_power * AttackPowerFactor; }
        }
        public virtual double AttackPowerFactor
        {
            get { return 1.0; }
        }

        public double MoveSpeed
        {
            get { return master.move_speed * MoveSpeedFactor; }
        }
        public virtual double MoveSpeedFactor
        {
            get { return 1.0; }
        }

        public double FiendView
        {
            // Not scaled: field_view has no factor hook.
            get { return master.field_view; }
        }

        [Obsolete("索敵範囲のパラメータはオミットされました")]
        public int ScoutingRange
        {
            // The cast truncates toward zero after scaling, so 7.9 becomes 7.
            get { return (int)(master.scouting_range * ScoutingRangeFactor); }
        }
        public virtual double ScoutingRangeFactor
        {
            get { return 1.0; }
        }

        public double MaxAttackRange
        {
            get { return master.max_attack_range * MaxAttackRangeFactor; }
        }
        public virtual double MaxAttackRangeFactor
        {
            get { return 1.0; }
        }

        public double AttackSpeed
        {
            // attack_speed and period_produce_sec are converted with ToRate before the factor is
            // applied, unlike the other stats, which use the raw master number.
            get { return master.attack_speed.ToRate() * AttackSpeedFactor; }
        }
        public virtual double AttackSpeedFactor
        {
            get { return 1.0; }
        }

        public double DefencePower
        {
            get { return master.defense_power * DefencePowerFactor; }
        }
        public virtual double DefencePowerFactor
        {
            get { return 1.0; }
        }

        public double RangeDefencePower
        {
            get { return master.range_defense_power * RangeDefencePowerFactor; }
        }
        public virtual double RangeDefencePowerFactor
        {
            get { return 1.0; }
        }

        /// <summary>
        /// Both the cost and its factor are virtual, so a subclass can replace the whole cost
        /// formula and not just the multiplier.
        /// </summary>
        public virtual double Cost
        {
            get { return master.cost * CostFactor; }
        }
        public virtual double CostFactor
        {
            get { return 1.0; }
        }

        public double PeriodProduceSec
        {
            get { return master.period_produce_sec.ToRate() * PeriodProduceSecFactor; }
        }
        public virtual double PeriodProduceSecFactor
        {
            get { return 1.0; }
        }

        public string Description
        {
            get { return master.Description; }
        }

        public int Sort
        {
            get { return master.sort; }
        }

        public string Graphic
        {
            get { return graphicM.graphic; }
        }

        public string Graphic2D
        {
            get { return graphicM.graphic_2d; }
        }

        public string TextureName
        {
            get { return graphicM.weapon_siege_texture; }
        }

        public int Level
        {
            get { return master.level; }
        }

        public int SiegeCountCap
        {
            get
            {
                return master.battle_cap;
            }
        }

        public IMotionData MotionData
        {
            get
            {
                // Builds a new MotionData on each read, or returns null when no motion event
                // exists for this weapon id and civilization. ReferenceEquals avoids any
                // overloaded == on the master type.
                MotionMaster m = G.motionEventMRepos.GetWeaponMotionEvent(master.id, graphicM.civilization_m_id);
                return ReferenceEquals(m, null) ? null : new MotionData(m);
            }
        }
    }
}
