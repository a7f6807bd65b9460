/*
 * Presents one battle building at one level as read-only properties over its base, level, graphic
 * and optional underlay-graphic masters plus its required technology. Each combat or cost stat is
 * the level master's value times a virtual factor that is 1.0 here, so a subclass changes stats
 * only by overriding factors. BuildTime and AttackSpeed first pass the stored value through
 * Permillion.ToRate, and the other stats use the raw master number. Name, size, type and sort come
 * from the base master, while level, description, cap and stats come from the level master.
 */
using Sisters;

namespace DataModel
{
    /// <summary>
    /// Values are read from the masters on every access, so nothing is cached.
    /// </summary>
    public class BattleBuildingBasic
    {
        /// <summary>
        /// Protected so subclasses can read the same masters the base properties use.
        /// </summary>
        protected BattleBuildingMaster master;
        protected BattleBuildingLevelMaster lvMaster;
        protected BattleBuildingGraphicMaster graphicMaster;
        protected BattleBuildingUnderlayGraphicMaster underlayGraphicMaster;
        protected ITechnology requiredTechnology;


        /// <summary>
        /// Only the underlay master is treated as optional; the other masters are read without null
        /// checks, so a null one throws when its property is first read.
        /// </summary>
        public BattleBuildingBasic(
            BattleBuildingMaster master, BattleBuildingLevelMaster lvMaster,
            BattleBuildingGraphicMaster graphicMaster, BattleBuildingUnderlayGraphicMaster underlayGraphicMaster,
            ITechnology requiredTechnology)
        {
            this.master = master;
            this.lvMaster = lvMaster;
            this.graphicMaster = graphicMaster;
            this.underlayGraphicMaster = underlayGraphicMaster;
            this.requiredTechnology = requiredTechnology;
        }

        public string Name
        {
            get { return master.Name; }
        }
        public int GridW
        {
            get { return master.size_x; }
        }
        public int GridH
        {
            get { return master.size_y; }
        }
        public BattleBuildingType BuildingType
        {
            get { return this.master.building_type; }
        }
        public int Level
        {
            get { return lvMaster.level; }
        }
        public int Sort
        {
            get { return this.master.sort; }
        }

        public string Description
        {
            get { return lvMaster.Description; }
        }

        public string Graphic
        {
            get { return graphicMaster.graphic; }
        }

        public bool CommonBundle
        {
            get { return graphicMaster.common_bundle; }
        }

        public string UnderlayBundleName
        {
            get
            {
                // Buildings without an underlay graphic report null here instead of throwing.
                if (this.underlayGraphicMaster == null) return null;
                return this.underlayGraphicMaster.bundle_name;
            }
        }

        /// <summary>
        /// Example: battle_build_cost 200 with a factor of 0.75 gives 150.0; in this class the
        /// factor is 1.0, so it stays 200.0.
        /// </summary>
        public double BattleBuildCost
        {
            get { return lvMaster.battle_build_cost * BattleBuildCostFactor; }
        }
        /// <summary>
        /// The base factor is 1.0, which leaves the master value unchanged; subclasses override it.
        /// </summary>
        public virtual double BattleBuildCostFactor
        {
            get { return 1.0d; }
        }

        public double BuildTime
        {
            // Converts the stored build_time with Permillion.ToRate before applying the factor,
            // unlike Hp or AttackPower, which use the raw master number.
            get { return Permillion.ToRate(lvMaster.build_time) * BuildTimeFactor; }
        }
        public virtual double BuildTimeFactor
        {
            get { return 1.0d; }
        }

        public double Hp
        {
            // Example: hp 1000 with an overridden HpFactor of 1.15 gives 1150.0.
            get { return lvMaster.hp * HpFactor; }
        }
        public virtual double HpFactor
        {
            get { return 1.0d; }
        }

        /// <summary>
        /// No factor is applied, so strengthening effects never change this value.
        /// </summary>
        public int BaseBattlePower
        {
            get { return lvMaster.base_battle_power; }
        }
        public double AttackPower
        {
            get { return lvMaster.attack_power * AttackFactor; }
        }
        public virtual double AttackFactor
        {
            get { return 1.0d; }
        }

        /// <summary>
        /// Also unscaled, unlike MaxAttackRange below.
        /// </summary>
        public int FieldView
        {
            get { return lvMaster.field_view; }
        }
        public double MaxAttackRange
        {
            get { return lvMaster.max_attack_range * MaxAttackRangeFactor; }
        }
        public virtual double MaxAttackRangeFactor
        {
            get { return 1.0d; }
        }

        public double AttackSpeed
        {
            // As with BuildTime, the stored value is converted with Permillion.ToRate before the
            // factor is applied.
            get { return Permillion.ToRate(lvMaster.attack_speed) * AttackSpeedFactor; }
        }
        public virtual double AttackSpeedFactor
        {
            get { return 1.0d; }
        }

        public double DefencePower
        {
            get { return lvMaster.defense_power * DefenceFactor; }
        }
        public virtual double DefenceFactor
        {
            get { return 1.0d; }
        }

        public double RangeDefencePower
        {
            get { return lvMaster.range_defense_power * RangeDefenceFactor; }
        }
        public virtual double RangeDefenceFactor
        {
            get { return 1.0d; }
        }


        /// <summary>
        /// Read from the level master's battle_cap, so the cap can differ per level.
        /// </summary>
        public int BuildingCountCap
        {
            get { return this.lvMaster.battle_cap; }
        }

        public int BattleBuildingMId
        {
            get
            {
                return this.master.battle_building_m_id;
            }
        }

        public ITechnology RequiredTechnology
        {
            get
            {
                return requiredTechnology;
            }
        }

        /// <summary>
        /// Taken from the graphic master, not the base master.
        /// </summary>
        public int CivilizationID
        {
            get
            {
                return this.graphicMaster.civilization_m_id;
            }
        }
    }
}
