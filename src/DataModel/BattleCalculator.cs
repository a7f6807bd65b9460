/*
 * Computes battle damage from abstract per-object stats. Battle objects derive from
 * BattleCalculationResourceBasic, which supplies scores, skill factors and object type, and raises
 * events when HP changes or damage is reported. BattleCalculator combines an attacker's and a
 * defender's values with an anti-unit rate looked up by object types in the battle master
 * repository.
 */
using System;
using DataModelImplements;
using Sisters;

namespace DataModel
{
    public abstract class BattleCalculationResourceBasic
    {
        protected int groupId;

        private int _hp;

        public event Action<int, int> OnHpChanged;
        public event Action<int, bool> OnDamaged;

        public int MaxHP {
            get;
            protected set;
        }
        /// <summary>
        /// Setting HP raises OnHpChanged with the new HP and the current MaxHP, so MaxHP should be
        /// set first for listeners to see the right maximum.
        /// </summary>
        public int HP {
            get {
                return _hp;
            }
            protected set {
                this._hp = value;
                if (this.OnHpChanged != null) {
                    this.OnHpChanged(this._hp, this.MaxHP);
                }
            }
        }
        /// <summary>
        /// Zero or negative HP counts as dead.
        /// </summary>
        public virtual bool IsDead {
            get {
                return HP <= 0;
            }
        }

        public virtual float UnwalkableRadius {
            get {
                return 0;
            }
        }

        public abstract double MaxAttackRange { get; }
        /// <summary>
        /// Extends the stat range by the unwalkable radius, which is zero unless overridden.
        /// </summary>
        public virtual float ModelMaxAttackRange { get { return (float)MaxAttackRange + UnwalkableRadius; } }
        public abstract float AttackSpeed { get; }
        public abstract double ProductionCost { get; }
        public abstract double ProductionTime { get; }
        public abstract double FieldView { get; }

        public abstract double DamageSource();

        public abstract double AttackScore();

        public abstract double DefenseScore(bool shortRangeFlag);

        public abstract double AttackSkillFactor();

        public abstract double DefenseSkillFactor();

        public virtual double AttackAntiSoldierDamageRate()
        {
            return 1d;
        }

        public abstract bool ShortRangeAttackFlag();

        public abstract BattleObjectType ObjectType();

        /// <summary>
        /// Only raises OnDamaged; HP is not changed here.
        /// </summary>
        public void Damaged(int damage, bool isCritical)
        {
            if (OnDamaged != null)
            {
                OnDamaged(damage, isCritical);
            }
        }
    }

    public static class BattleCalculator {

        /// <summary>
        /// Multiplies damage source, the attack-to-defense score ratio, the attack-to-defense skill
        /// factor ratio and the anti-unit rate. For example, source 100, attack 200, defense 100,
        /// skill factors 1.2 and 1.0 and rate 1.5 give 100 × 2 × 1.2 × 1.5 = 360.
        /// </summary>
        public static double DamageCalculation(BattleCalculationResourceBasic attacker, BattleCalculationResourceBasic defender)
        {
            var A = attacker.DamageSource();
            double B = GetAntiUnitRate(attacker, defender);
            // The defender's score depends on whether the attacker attacks at short range.
            double S2 = defender.DefenseScore(attacker.ShortRangeAttackFlag());
            return A * (attacker.AttackScore() / S2) * (attacker.AttackSkillFactor() / defender.DefenseSkillFactor()) * B;
        }

        public static double GetAntiUnitRate(BattleCalculationResourceBasic attacker, BattleCalculationResourceBasic defender)
        {
            double rate = GetAnitUnitBaseRate(attacker, defender);

            // Soldier-on-soldier hits scale the base rate further; for example, base 1.2 and an
            // anti-soldier rate of 1.5 give 1.8. The default anti-soldier rate of 1 leaves the
            // base rate unchanged.
            if (attacker.ObjectType().GetGroupType() == BattleObjectGroupType.soldier && defender.ObjectType().GetGroupType() == BattleObjectGroupType.soldier)
            {
                rate *= attacker.AttackAntiSoldierDamageRate();
            }

            return rate;
        }

        public static double GetAnitUnitBaseRate(BattleCalculationResourceBasic attacker, BattleCalculationResourceBasic defender)
        {
            return G.battleMRepos.AntiUnitRate(attacker.ObjectType(), defender.ObjectType());
        }
    }
}
