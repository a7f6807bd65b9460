/*
 * Supplies fixed combat numbers for a unit that does not fight, so that the shared calculation
 * base can include it in battle. It starts with 100 HP, deals no damage, has a flat defense score
 * of 10 and skill factors of 1, and counts as militia. Only HP changes, through Damaged; move
 * speed is read from a game constant on each access.
 */
using UnityEngine;
using Sisters;
using DataModel;

namespace BattleModel
{
	public class BattleHarvesterParameterModel : BattleCalculationResourceBasic
	{
		public BattleHarvesterParameterModel(int grouId)
		{
			groupId = grouId;
			InitParameter();
		}

		/// <summary>
		/// Damage on a dead unit is ignored. The clamp keeps HP in 0..MaxHP, so 150 damage on 100
		/// HP leaves 0, and a negative damage cannot raise HP above 100.
		/// </summary>
		public void Damaged(int damage)
		{
			if (IsDead) return;

			HP -= damage;
			HP = Mathf.Clamp(HP, 0, MaxHP);
		}

		private void InitParameter()
		{
			MaxHP = 100;
			HP = 100;
		}

		public override double MaxAttackRange { get { return 30; } }

		public override float AttackSpeed
		{
			get { return 0; }
		}

		public override double ProductionCost { get { return 0; } }

		public override double ProductionTime { get { return 0; } }

		public override double FieldView { get { return 0; } }

		public int MoveSpeed { get { return Model.Instance.D.Constant.BATTLE_WORKER_MOVE_SPEED; } }

		public string ModelName { get { return "worker"; } }

		public IMotionData MotionEventData { get { return null; } }

		public override double DamageSource()
		{
			return 0;
		}

		public override double AttackScore()
		{
			return 0;
		}

		/// <summary>
		/// A fixed value for both short-range and ranged attacks; the flag is not read.
		/// </summary>
		public override double DefenseScore(bool shortRangeFlag)
		{
			return 10;
		}

		public override double AttackSkillFactor()
		{
			return 1;
		}

		public override double DefenseSkillFactor()
		{
			return 1;
		}

		public override bool ShortRangeAttackFlag() { return true; }

		public override BattleObjectType ObjectType() {
			return BattleObjectType.militia;
		}
	}
}
