/*
 * Supplies the combat parameters of a siege weapon from the battalion's active army, taking the
 * available weapon entry at the deck index. Most properties read that entry through a lazily
 * cached reference, while the score methods look it up again on every call. HP is the entry's HP
 * rounded to an integer. Damage is clamped, and a death increments the entry's respawn count.
 */
using UnityEngine;
using System;
using DataModel;
using Sisters;

namespace BattleModel
{
	public class BattleWeaponParameterModel : BattleCalculationResourceBasic
	{
		public BattleWeaponParameterModel(int groupId, int deckIndex, string dataModelKey)
		{
			this.groupId = groupId;
			this.deckIndex = deckIndex;
			DataModelKey = dataModelKey;
			weaponData = null;
			InitParameter();
		}

		public void Damaged(int damage)
		{
			if (IsDead) return;

			HP -= damage;
			// Keeps HP in 0..MaxHP: 50 damage on 30 HP gives 0.
			HP = HP > 0 ? (HP > MaxHP ? MaxHP : HP) : 0;
			if (IsDead)
			{
				// 死んだ分のリスポーンカウント追加
				weaponDeployable.IncrementSpawnCount();
			}
		}

		public readonly string DataModelKey;	// 動的なのでマスタ以外で個々の部隊を識別するために必要.
		private WeaponSiegeDeployable weaponData;
		private int deckIndex;
		/// <summary>
		/// Filled on first access and never refreshed, so later reads keep the entry found first,
		/// even if the list changes.
		/// </summary>
		private WeaponSiegeDeployable weaponDeployable
		{
			get
			{
				if (weaponData == null)
				{
					var battalion = BattleBattalionModel.Get(groupId);
					weaponData = battalion.activeArmy.AvailableWeaponSieges[deckIndex];
				}
				return weaponData;
			}
		}

		private void InitParameter()
		{
			int hp = (int)Math.Round(weaponDeployable.Hp);
			MaxHP = hp;
			HP = hp;
		}

		public override float UnwalkableRadius { get { return 20f; } }

		public override double MaxAttackRange { get { return weaponDeployable.MaxAttackRange; } }

		public override float AttackSpeed
		{
			get { return (float)weaponDeployable.AttackSpeed; }
		}

		public override double ProductionCost { get { return weaponDeployable.Cost; } }

		public override double ProductionTime { get { return weaponDeployable.PeriodProduceSec; } }

		public override double FieldView { get { return weaponDeployable.FiendView; } }

		public double MoveSpeed { get { return weaponDeployable.MoveSpeed; } }

		public string ModelName { get { return weaponDeployable.Name; } }

		public WeaponSiegeCategory WeaponCategory { get { return weaponDeployable.WeaponSiegeCategory; } }

		public WeaponSiegeType WeaponType { get { return weaponDeployable.WeaponSiegeType; } }

		public string GraphicName { get { return weaponDeployable.Graphic; } }

		public string GraphicName2D { get { return weaponDeployable.Graphic2D; } }

		public IMotionData MotionEventData { get { return weaponDeployable.MotionData; } }

		public string TestureName { get { return weaponDeployable.TextureName; } }

		/// <summary>
		/// Looks the entry up again on each call instead of using the cached weaponDeployable.
		/// </summary>
		public override double DamageSource()
		{
			var battalion = BattleBattalionModel.Get(groupId);
			WeaponSiegeDeployable weaponSiegeDeployable = battalion.activeArmy.AvailableWeaponSieges[deckIndex];
			return weaponSiegeDeployable.BaseBattlePower;
		}

		public override double AttackScore()
		{
			var battalion = BattleBattalionModel.Get(groupId);
			WeaponSiegeDeployable weaponSiegeDeployable = battalion.activeArmy.AvailableWeaponSieges[deckIndex];
			return weaponSiegeDeployable.AttackPower;
		}

		public override double DefenseScore(bool shortRangeFlag)
		{
			var battalion = BattleBattalionModel.Get(groupId);
			WeaponSiegeDeployable weaponSiegeDeployable = battalion.activeArmy.AvailableWeaponSieges[deckIndex];

			// A short-range attack is met by DefencePower and a ranged one by RangeDefencePower.
			if (shortRangeFlag) return weaponSiegeDeployable.DefencePower;

			return weaponSiegeDeployable.RangeDefencePower;
		}

		public override double AttackSkillFactor()
		{
			return 1.0f;
		}

		public override double DefenseSkillFactor()
		{
			return 1.0f;
		}

		public override bool ShortRangeAttackFlag() { return true; }

		public override BattleObjectType ObjectType()
		{
			// Derived from the weapon category through its ToBattleObjectType conversion.
			return WeaponCategory.ToBattleObjectType();
		}
	}
}
