/*
 * Receives animation events on a battle unit's model and forwards them to the MovableUnit found
 * among its parents. Throw effects are emitted with their offset rotated by the unit's rotation.
 * Effects and sounds reach the base receiver only when the unit is visible to the player's army.
 * The unit is looked up on enable and looked up again on each event until one is found.
 */
using UnityEngine;
using Sisters;
using static Utility;


namespace PridaDor.MotionEvent
{
	[DisallowMultipleComponent]
	public class BattleMotionEventReciever : MotionEventReciever
	{
		private Battle.MovableUnit cacheMovableUnit;
		private Battle.Soldier soldier;

		private void OnEnable()
		{
			this.cacheMovableUnit = gameObject.GetComponentInParent<Battle.MovableUnit>();
			if (this.cacheMovableUnit != null)
			{
				// Null when the unit is not a Soldier; IsWithinEyesight then falls back to the
				// unit's data model.
				this.soldier = this.cacheMovableUnit as Battle.Soldier;
			}
		}

		public override void OnThrowEffect(AnimationEvent args)
		{
			if (!this.MotionEventEnable)
			{
				return;
			}
			if (null == this.mGameObject || null == args)
			{
				Debug.LogWarning( "arguments is valid..." );
				return;
			}

			this.SetMovableUnit();

			if (this.cacheMovableUnit == null)
			{
				return;
			}

			if (!this.IsCurrentStateEvent(args, 0))
			{
				return;
			}

			var throwEffect = MotionEventUtility.GetThrowEffect(args);
			if (null == throwEffect)
			{
				return;
			}

			var position = new Vector3(throwEffect.Position[0], throwEffect.Position[1], throwEffect.Position[2]);
			// The event's offset is in the unit's local axes; rotating it makes, for example, a
			// forward offset follow the unit's facing.
			position = this.cacheMovableUnit.CachedTransform.localRotation * position;	// 回転を参照して、発射オフセットを計算.

			this.cacheMovableUnit.ThrowEffectEmit(throwEffect.ThrowEffectType, position);
		}

		/// <summary>
		/// Declared with new, so it hides the base OnEffect instead of overriding it; a call
		/// through a base-typed reference skips these checks.
		/// </summary>
		new public void OnEffect(AnimationEvent args)
		{
			if (null == this.mGameObject || null == args)
			{
				Debug.LogWarning( "arguments is valid..." );
				return;
			}

			this.SetMovableUnit();

			if (this.cacheMovableUnit == null)
			{
				return;
			}

			if (!this.IsWithinEyesight())
			{
				return;
			}

			base.OnEffect(args);
		}

		new public void OnSound(AnimationEvent args)
		{
			if (null == this.mGameObject || null == args)
			{
				Debug.LogWarning( "arguments is valid..." );
				return;
			}

			this.SetMovableUnit();

			if (this.cacheMovableUnit == null)
			{
				return;
			}

			if (!this.IsWithinEyesight())
			{
				return;
			}

			base.OnSound(args);
		}

		/// <summary>
		/// 親のゲームオブジェクトを解析し、ユニットデータがなければ再度取得する.
		/// </summary>
		private void SetMovableUnit()
		{
			if (this.cacheMovableUnit == null)
			{
				this.cacheMovableUnit = gameObject.GetComponentInParent<Battle.MovableUnit>();
				if (this.cacheMovableUnit != null)
				{
					this.soldier = this.cacheMovableUnit as Battle.Soldier;
				}
			}
		}

		private bool IsWithinEyesight()
		{
			if (this.soldier != null)
			{
				// Soldiers use their own superior-eyesight check against the player's group.
				return this.soldier.IsSuperiorWithinEyesight(DataModel.BattleCondition.MyArmy.GroupID);
			}

			if (this.cacheMovableUnit.ModelAdaptor == null || this.cacheMovableUnit.ModelAdaptor.BattleDataModel == null)
			{
				return false;
			}

			//　自陣ならば常に再生する
			if (this.cacheMovableUnit.ModelAdaptor.IsPlayerGroup())
			{
				return true;
			}

			// Other units play only when their data model is within eyesight of the player's army
			// group.
			return this.cacheMovableUnit.ModelAdaptor.BattleDataModel.IsWithinEyesight(DataModel.BattleCondition.MyArmy.GroupID);
		}
	}
}
