/*
 * Drives a unit that the player has given either a manual target or a manual move point. OnAwake
 * caches the AOEPath on this object and the MovableUnit on the parent. OnUpdate fails until the
 * unit's manual path is complete, then either approaches the target and attacks once it is in
 * range, or walks the unit's move anchors toward the point. isPathfindError is written by
 * path-search callbacks and blocks move commands until a search succeeds. lastTargetPosition
 * remembers the last anchor that was ordered, so arrival can be detected after the anchors run
 * out.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BattleModel;
using Battle;
using DataModel;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE"),TaskDescription("マニュアルターゲットがいる際の行動を行う")]
	public class ManualOperation : Action
	{
		/// <summary>
		/// 地上と判断するサイズ.
		/// </summary>
		const float GroundMagnitudeSize = 100f;

		/// <summary>
		/// キャッシュされているAOEPath.
		/// </summary>
		MovableUnit movableUnit = null;
		/// <summary>
		/// Path helper taken from this task's own game object; MoveToTarget rebuilds it, and
		/// MoveToTargetPosition uses its Seeker and walkability checks.
		/// </summary>
		AOEPath aoePath = null;
		/// <summary>
		/// 最終目標地点
		/// </summary>
		Vector3 lastTargetPosition;
		
		/// <summary>
		/// パスファインドのエラー状態
		/// </summary>
		bool isPathfindError = false;
		public override void OnAwake ()
		{
			aoePath = this.gameObject.GetComponent<AOEPath>();
			movableUnit = transform.parent.GetComponent<DisplayObject>() as MovableUnit;
			// Zero here means that no anchor has been ordered yet; MoveToTargetPosition reads it
			// that way when the anchors are empty.
			lastTargetPosition = Vector3.zero;
		}


		public override TaskStatus OnUpdate()
		{
			if(aoePath == null || movableUnit == null)
			{
				return TaskStatus.Failure;
			}

			if (!movableUnit.IsManualPathComplete)
			{
				// The error flag is reset while the manual path is still being built, so a stale
				// failure does not block the first move once it is ready.
				this.isPathfindError = false;
				return TaskStatus.Failure;
			}
			// マニュアルターゲットがある場合.
			if(movableUnit.ManualTarget != null)
			{
				// MoveToTarget returns true only when the target is in range and alive and has
				// just been made the sole attack target, so Attack never fires while the unit is
				// still walking.
				if (MoveToTarget())
				{
					Attack();
				}
			}
			// マニュアルポイントがある場合.
			else if (movableUnit.ManualMovePosition != null)
			{
				MoveToTargetPosition();
			}
			else
			{
				return TaskStatus.Failure;
			}
			// Success is returned on every tick that has a manual order, even while the unit is
			// still on its way.
			return TaskStatus.Success;
		}

		/// <summary>
		/// ターゲットへ移動.
		/// </summary>
		bool MoveToTarget()
		{
			// 除外ユニットは移動しない
			if(movableUnit == null || movableUnit.ManualTarget == null)
			{
				return false;
			}			
			// 移動できないユニットは移動しない.
			if (movableUnit.ModelAdaptor.BattleDataModel is BattleBuildingModel) {
				return false;
			}
			BattleMilitaryModel armyModel = movableUnit.ModelAdaptor.BattleDataModel as BattleMilitaryModel;
			if (armyModel == null || !armyModel.IsSortying() || !armyModel.CanMove())
			{
				return false;
			}
			BattleBasicModel targetModel = movableUnit.ManualTarget.ModelAdaptor.BattleDataModel;  

			// 攻撃可能か?
			if (armyModel.CheckDistance(targetModel, armyModel.ModelMaxAttackRange)) {
				// In range: the unit is taken off every current target's fire-enemy list and its
				// attack list is emptied, so the manual target becomes its only target.
				foreach(BattleBasicModel target in armyModel.AttackTargets) {
					target.RemoveFromFireEnemies(armyModel);
				}
				
				armyModel.AttackTargets.Clear();

				// A dead target is not added, and false keeps Attack from being called.
				if (targetModel.ParameterModel.IsDead) {
					armyModel.RemoveFromFireEnemies(targetModel);

					return false;
				}
				armyModel.AddAttackTarget(movableUnit.ManualTarget.ModelAdaptor.BattleDataModel);
				return true;
			}

			// 攻撃不可能.
			// パスファインダー設定
			bool requesttPath = !aoePath.IsCreatedPath || aoePath.IsDeadEnd( armyModel.CenterPosition, 10f);

			// This defaults to the unit's own centre and changes only when an existing path gives
			// a waypoint.
			Vector3 nextPostion = armyModel.CenterPosition;
			bool isMovable = true;

			if(!requesttPath) {
				// パス上における移動可能ポイントを取得する.
					nextPostion = aoePath.GetCurrentTargetPosition(armyModel.CenterPosition, 10);
				// 新しい走破ポイントが移動不能な場合とパスが途切れたら経路を作り直す。
					isMovable = aoePath.IsMovableOnPath(nextPostion);
				if(!isMovable)
				{
					// Example: a target radius of 20 and a unit radius of 10 give 30. An
					// unwalkable waypoint within 30 of the target centre is pushed out along the
					// same direction to exactly 30 away, and it is then treated as reachable.
					float targetOverlap = targetModel.UnwalkableRadius + armyModel.UnwalkableRadius;
					Vector3 subPos = ( nextPostion - targetModel.CenterPosition );
					if(Vector3.SqrMagnitude(subPos) <= targetOverlap * targetOverlap)
					{
						var normal = Vector3.Normalize(subPos);
						var newPos = ( normal * ( targetOverlap ) + targetModel.CenterPosition);
						isMovable = true;
						nextPostion = newPos; 
					}
				}
				// A rebuild is requested only when the seeker is idle and no scan is running, so a
				// search already in progress is not restarted.
				if(!isMovable && aoePath.Seeker.IsDone() && !aoePath.IsNowScanning) {
					requesttPath = true;
				}
			}
			if(requesttPath) {
				aoePath.Clear();
				// 経路制作する
				aoePath.StartPath(armyModel.CenterPosition, targetModel.CenterPosition, aoePath.Seeker, (bool error, Vector3 pos) =>
				{
					// The callback only records success or failure; the move below is skipped on
					// any tick where this is true.
					this.isPathfindError = error;
				}, targetModel.UnwalkableRadius);
			}

			// While out of range the unit is removed from each target's fire-enemy list, but its
			// own AttackTargets list is left as it is.
			foreach(BattleBasicModel target in armyModel.AttackTargets) {
				target.RemoveFromFireEnemies(armyModel);
			}
						
			// パス制作中は移動しない.
			if (aoePath.IsNowScanning)
			{
				return false;
			}

			// 次の移動ポイントに進む
			if(!isPathfindError && isMovable)
			{
				// The command is created and its TargetPosition is set afterwards; the reference
				// is not kept.
				var priority = new MoveToCommand(armyModel);
				priority.TargetPosition = nextPostion;
			}
			// Always false while the unit is approaching, so OnUpdate does not attack.
			return false;
		}

		/// <summary>
		/// ターゲットに向かって攻撃.
		/// </summary>
		void Attack()
		{
			// movableUnit needs no check here, because this runs only after MoveToTarget has
			// returned true, and that path already tested it.
			BattleModel.BattleBasicModel armyModel = movableUnit.ModelAdaptor.BattleDataModel;			
			armyModel.SendAttackCommand();
		}

		/// <summary>
		/// ターゲットポジションへ移動.
		/// </summary>
		void MoveToTargetPosition()
		{
			// 除外ユニットは移動しない
			if(movableUnit == null || movableUnit.ManualMovePosition == null)
			{
				return;
			}
			// 移動できないユニットは移動しない.
			if (movableUnit.ModelAdaptor.BattleDataModel is BattleBuildingModel) {
				return;
			}
			BattleMilitaryModel model = movableUnit.ModelAdaptor.BattleDataModel as BattleMilitaryModel;
			if (model == null || !model.IsSortying() || !model.CanMove())
			{
				return;
			}
			// 現在の位置が前回目指した位置に対して一定以下の距離ならマニュアル指定のポイントには行けない(バグなので
			if (movableUnit.MoveAnchor.Count == 0)
			{
				// With no anchors left, a zero x+z sum is read as the unset value that
				// lastTargetPosition is reset to, so there is nothing to arrive at.
				if((lastTargetPosition.x + lastTargetPosition.z) == 0)
				{
					return;
				}
				// 歩兵だった場合の対処としてパスに地上判定を行いそう。
				if(Vector3.SqrMagnitude( lastTargetPosition - movableUnit.ModelAdaptor.CenterPosition ) > GroundMagnitudeSize)
				{
					// Arrival test on squared distance: the unit counts as arrived within 10 units
					// of the last anchor, for example at an offset of (6, 0, 8), whose squared
					// length is 100.
					return;
				}
				// Clearing the manual point sends the next OnUpdate to its Failure branch, and the
				// zero reset makes the test above stop at once.
				movableUnit.ManualMovePosition = null;
				movableUnit.ClearMoveAnchor();
				lastTargetPosition = Vector3.zero;
			}
			else
			{
				movableUnit.RemoveCurrentMoveAnchor();
				// If no anchors remain, the next tick takes the arrival branch above.
				if (movableUnit.MoveAnchor.Count == 0)
				{
					return;
				}
				// パス探索中の場合は移動できない
				if (!aoePath.Seeker.IsDone())
				{
					return ;
				}

				// パスが通っていて移動可能な地上なら移動できる.
				bool isMovable = aoePath.IsMovableOnPath(movableUnit.MoveAnchor[0]);
				// パス切断、移動出来ないポイントまで移動した場合はパスを再検索
				if (!isMovable)
				{
					//移動するパスの再指定.
					int index = movableUnit.MoveAnchor.Count;
					// Searches from the second anchor for the first putable one. If none is found,
					// index stays at Count and is clamped to Count-1; for example, 4 anchors with
					// none putable give 4 and then 3.
					for(int i = 1; i < movableUnit.MoveAnchor.Count; ++i)
					{
						if ( AOEPathFinder.Instance.IsPutable( movableUnit.MoveAnchor[i], movableUnit.PutableNnConstraint ) )
						{
							index = i;
							break;
						}
					}
					index = Mathf.Clamp(index, 0, movableUnit.MoveAnchor.Count - 1);
					// 経路制作する
					movableUnit.RecreatePathList(index, (bool error) =>
					{
						// The rebuild result only sets the error flag; this tick issues no move.
						this.isPathfindError = error;
					});
					return;
				}


				// 次の移動ポイントに進む
				if (!isPathfindError && isMovable)
				{
					// Remembered so that the arrival test can run once the anchors are used up.
					lastTargetPosition = movableUnit.MoveAnchor[0];
					var priority = new MoveToCommand(model);
					priority.TargetPosition = lastTargetPosition;
				}
			}
		}
	}
}
