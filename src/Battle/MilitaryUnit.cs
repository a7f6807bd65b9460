/*
 * Base for troop display units that turns model motion-state changes into animation calls.
 * LinkDataModel first runs the base link, then registers OnChangeSoldierCount and
 * OnChangeMotionState as callbacks on a BattleMilitaryModel, so the model drives playback from
 * then on; a model of any other type gets no callbacks. Both playback methods return early when no
 * unitMotion exists. CreateUnitModel picks a team color from the group id and hands model creation
 * to the shared UnitMaterialManager.
 */
using BattleModel;

using UnityEngine;

namespace Battle
{
	public class MilitaryUnit : MovableUnit
	{
		public MilitaryUnit() { }

		/// <summary>モーション変更</summary>
		public virtual void  OnChangeMotionState(BattleModel.BattleMilitaryModel.MotionState changeState)
		{
			if (this.unitMotion == null) {
				return;
			}

			switch (changeState)
			{
				case BattleModel.BattleMilitaryModel.MotionState.Idle :
					this.unitMotion.PlayIdle();
					break;

				case BattleModel.BattleMilitaryModel.MotionState.Walk :
					this.unitMotion.PlayWalk();
					break;

				case BattleModel.BattleMilitaryModel.MotionState.Run :
					this.unitMotion.PlayRun();
					break;

				case BattleModel.BattleMilitaryModel.MotionState.Attack :
					this.unitMotion.PlayAttack();
					break;

				case BattleModel.BattleMilitaryModel.MotionState.Pain :
					this.unitMotion.PlayPain();
					break;

				// Death plays the damage motion only while the battle is unfinished. Every other
				// state maps to its matching Play call.
				case BattleModel.BattleMilitaryModel.MotionState.Death :
					if (!BattleWinLoseConditionModel.IsFinish)
					{
						this.unitMotion.PlayDamage();
					}
					break;

				default:
					break;
			}
		}

		public void PlayLastConditionDeadMotion()
		{
			if (this.unitMotion == null) {
				return;
			}
			// Resumes the motion, then plays damage regardless of IsFinish, unlike the Death case
			// in OnChangeMotionState.
			this.unitMotion.Resume(0.4f);
			this.unitMotion.PlayDamage();
		}

		protected static UnitMaterialManager.CreateResult CreateUnitModel(
			string path,
			string texPath,
			Sisters.HorseModelType horseModelType,
			Sisters.HorseTextureType horseTextureType,
			GameObject rootModel,
			int groupId
			)
		{
			// Group 0 is red; any other group id, including a negative one, is blue.
			var colorType = groupId == 0 ? UnitMaterialManager.ColorType.Red : UnitMaterialManager.ColorType.Blue;
			return UnitMaterialManager.Instance.CreateUnitModel(path, texPath, horseModelType, horseTextureType, rootModel, colorType);
		}

		protected override void LinkDataModel(BattleBasicModel battleModel)
		{
			base.LinkDataModel(battleModel);

			var troop = battleModel as BattleMilitaryModel;

			if (troop != null) {
				troop.SetOnChangeSoldierCount(OnChangeSoldierCount);
				troop.SetOneChangeMotionStateHandler(OnChangeMotionState);
			}

		}

		/// <summary>
		/// Empty hook for subclasses, called by the model through the callback registered in
		/// LinkDataModel.
		/// </summary>
		protected virtual void OnChangeSoldierCount() {}
	}

}
