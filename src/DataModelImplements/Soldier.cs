/*
 * Builds soldier stats from a battle soldier master record. SoldierBasic loads the master, its
 * required technology and its 2D graphic, and exposes each stat as the master value times a
 * virtual factor of 1.0. Soldier overrides those factors with bonuses that SoldierStrengthenFactor
 * computes once from unlocked technologies, civilization and age. The one-argument Soldier
 * constructor reads all three from the current city and player civilization.
 */
using System.Collections.Generic;

namespace DataModelImplements
{
    using Sisters;
    using DataModel;

    public class Soldier : SoldierBasic, ISoldier
    {
        /// <summary>
        /// Reads the unlocked technologies, civilization id and age from global state once, at
        /// construction; the bonuses are computed from those values then.
        /// </summary>
        public Soldier(int soldierMId)
            : this(soldierMId, G.city.TechnologyTree.UnlockedTechnologies,
            G.playerCivilization.CurrentCivilization.CivilizationID,
            G.playerCivilization.CurrentCivilization.Age)
        { }

        public Soldier(int soldierMId, IList<int> techs, int civzn, int age)
            : base(soldierMId)
        {
            // soldierM is already loaded by the base constructor, so its soldier_type can select
            // the type-specific bonuses here.
            streangthenFactor = new SoldierStrengthenFactor(soldierM.soldier_type, techs, civzn, age);
        }

        public override double HealthFactor
        { get { return 1.0 + streangthenFactor.HealthAdditionalFactor; } }

        public override double AttackFactor
        { get { return 1.0 + streangthenFactor.AttackAdditionalFactor; } }

        public override double DefenseFactor
        { get { return 1.0 + streangthenFactor.DefenseAdditionalFactor; } }

        public override double RangeDefenseFactor
        { get { return 1.0 + streangthenFactor.RangeDefenseAdditionalFactor; } }

        public override double ProductionCostFactor
        { get { return 1; } }

        public override double MoveSpeedFactor
        { get { return 1.0 + streangthenFactor.MoveSpeedAdditionalFactor; } }

        public override double MaxAttackRangeFactor
        { get { return 1.0 + streangthenFactor.MaxAttackRangeAdditionalFactor; } }

        public override double AttackSpeedFactor
        {
            get
            {
                // Reductive: a combined rate of 0.2 gives 0.8. A rate above 1 is replaced by 0, so
                // the factor becomes 1 rather than 0.
                var rate = streangthenFactor.AttackSpeedAdditionalFactor;
                if (rate > 1)
                    rate = 0.0;
                return 1 - rate;
            }
        }

        private SoldierStrengthenFactor streangthenFactor;
    }

    public class SoldierBasic : ISoldier
    {
        protected BattleSoldierMaster soldierM;
        protected ITechnology technology;
        protected string graphic2d;
        public SoldierBasic(int soldierMId)
        {
            // All three lookups run in the constructor, so the master, the technology and the
            // graphic are fetched when the soldier is created.
            soldierM = G.unitMRepos.GetBattleSoldierMaster(soldierMId);
            int id = soldierM.required_technology_m_id;
            technology = G.city.TechnologyTree.GetTechnology(id);
            graphic2d = G.deckService.GetSoldierGraphicMaster(soldierM.id).Graphic2D;
        }

        public int ID
        { get { return soldierM.id; } }

        public string Name
        { get { return soldierM.Name; } }

        public SoldierType SoldierType
        { get { return soldierM.soldier_type; } }

        public SoldierCategory SoldierCategory
        { get { return G.unitMRepos.GetBattleSoldierCategoryMaster(soldierM.soldier_type).soldier_category; } }
        
        public BattleSoldierMaster Master
        { get { return soldierM; } }

        public int BaseDamage
        { get { return soldierM.base_battle_power; } }
        
        public double Health
        { get { return soldierM.hp * HealthFactor; } }
        public virtual double HealthFactor
        { get { return 1.0; } }

        public double Attack
        { get { return soldierM.attack_power * AttackFactor; } }
        public virtual double AttackFactor
        { get { return 1.0; } }

        public double Defense
        { get { return soldierM.defense_power * DefenseFactor; } }
        public virtual double DefenseFactor
        { get { return 1.0; } }

        public double RangeDefense
        { get { return soldierM.range_defense_power * RangeDefenseFactor; } }
        public virtual double RangeDefenseFactor
        { get { return 1.0; } }

        public double ProductionCost
        { get { return soldierM.cost; } }
        public virtual double ProductionCostFactor
        { get { return 1.0; } }

        public double MoveSpeed
        { get { return soldierM.move_speed * MoveSpeedFactor; } }
        public virtual double MoveSpeedFactor
        { get { return 1.0; } }

        public double MaxAttackRange
        { get { return soldierM.max_attack_range * MaxAttackRangeFactor; } }
        public virtual double MaxAttackRangeFactor
        { get { return 1.0; } }

        public double AttackSpeed
        { get { return soldierM.attack_speed.ToRate() * AttackSpeedFactor; } }
        public virtual double AttackSpeedFactor
        { get { return 1.0; } }

        public ITechnology RequiredTechnology
        { get { return technology; } }

        public string Graphic2d
        { get { return graphic2d; } }

        public string Description
        { get { return soldierM.Description; } }

        /// <summary>
        /// 簡易説明文
        /// </summary>
        public string ShortDescription
        { get { return soldierM.ShortDescription; } }
    }
}
