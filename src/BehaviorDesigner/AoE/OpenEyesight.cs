/*
 * Moves a movable unit toward unexplored ground while its group's eyesight is not fully open.
 * Without a stored target it asks BattleEyeSightModel for a heavily weighted spot and starts a
 * path, and the path callback either stores the target with a squared stop distance on the
 * MovableUnit or records a path error. Later updates send the unit toward the path's current
 * waypoint and re-path if that waypoint differs from the target. The target is dropped once the
 * dead end is within the stop distance or an enemy garrison or watch tower lies ahead. The stored
 * target and isPathError are the state that updates and path callbacks share.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// 視野を広げる
	/// </summary>
	[TaskDescription("視野を広げる"),
		TaskCategory("AoE")]
	public class OpenEyesight : AoEAction
	{
		/// <summary>
		/// 重みの高い位置から無作為に選ぶ候補数
		/// </summary>
		[SerializeField]
		private int randomSelectedCount = 2;

		/// <summary>
		/// 目標地点までの距離のうち、この割合を進んだら目標を再検索する比率
		/// </summary>
		[SerializeField]
		private float randomSearchUpdateDistanceRate = 0.9f;


		/// <summary>
		/// Cosine of 45 degrees, about 0.707, used as a dot-product threshold: a building counts as
		/// ahead when its direction lies within 45 degrees of the move direction.
		/// </summary>
		private static readonly float escapeSearchDistance = Mathf.Cos(45f * Mathf.Deg2Rad);	// 拠点への距離判定の逃げサーチ用距離

		private static readonly float pathSearchMaxTime = 0.5f;	// パス検索時の最大時間

		private int searchDistance = 5;
		private int ignoreDistance = 1;
		private bool isPathError;
		private BattleEyeSightModel eyesightModel;
		private BattleModel.BattleBasicModel model;
		private AOEPath path;
		private Battle.MovableUnit movableUnit;
		private BattleModel.BattleMilitaryModel militaryModel;
		private float pathSearchTimer;


		/// <summary>
		/// タスク起動時に一度だけ呼ばれます。
		/// </summary>
		public override void OnAwake ()
		{
			this.eyesightModel = BattleEyeSightModel.Instance;
			base.OnAwake();
			this.movableUnit = base.Executor as Battle.MovableUnit;
			this.model = base.Executor.ModelAdaptor.BattleDataModel;
			this.path = base.Executor.Path;

			// Clears any stored target, so the first update starts a fresh search.
			this.movableUnit.RemoveOpenEyesightTarget ();

			this.militaryModel = this.model as BattleModel.BattleMilitaryModel;
			new Battle.AttackCancelCommand(base.Executor.ModelAdaptor.BattleDataModel);	// MEMO : 他のところでキャンセルコマンドを生成するとふっとぶので、ここで必ず呼ぶ
		}


		/// <summary>
		/// 毎フレーム呼ばれます
		/// </summary>
		/// <returns> 処理結果</returns>
		public override TaskStatus OnUpdate()
		{
			//-----------------
			// 前提チェック
			if (this.eyesightModel == null)
			{
				return TaskStatus.Failure;
			}
			if (this.eyesightModel.GetEyesightOpenRatio (base.Executor.ModelAdaptor.GroupId) >= 1f)
			{
				return TaskStatus.Failure;
			}
			if (!this.militaryModel.CanMove())
			{
				return TaskStatus.Failure;
			}

			//-----------------------------------
			// 経路探索中であれば経路探索は切る
			bool isResumePath = false;
			if (this.path.IsCreatedPath && !this.path.Seeker.IsDone())
			{
				// A timer of 0 means no wait is in progress; the first frame of a pending search
				// arms it with 0.5 seconds and later frames subtract deltaTime, about 30 frames at
				// 60 fps.
				if (pathSearchTimer == 0f)
				{
					this.pathSearchTimer = pathSearchMaxTime;
				}
				this.pathSearchTimer -= Time.deltaTime;
				if (this.pathSearchTimer > 0f)
				{
					return TaskStatus.Running;	// 経路検索中
				}

				// 経路検索のタイムアウト
				this.pathSearchTimer = 0f;
				this.movableUnit.RemoveOpenEyesightTarget ();
				// On timeout the target is dropped, and isResumePath forces the branch below to
				// choose a new target on this same frame.
				isResumePath = true;
			}

			//-----------------------------------
			// セットしていたポイントへ移動していく
			Vector3 targetPos;
			bool isUpdatePartyally = false;
			if (this.movableUnit.OpenEyesightTarget.HasValue && !isResumePath)
			{
				targetPos = this.movableUnit.OpenEyesightTarget.Value.TargetPosition;
				isUpdatePartyally = true;	// 外部から指定されているので、同じ場所にきた時にまだ目標座標があるかでチェックする。
			}
			else
			{
				// Starts the search and waits; only the path callback stores the new target, so
				// the move logic runs on a later update.
				SetMoveTarget ();
				return TaskStatus.Running;
			}

			float endDistance = this.movableUnit.OpenEyesightTarget.Value.EndDistance;
			Vector3 movePos = this.path.GetCurrentTargetPosition( model.Position, 10f );
			// endDistance is the squared value built in SetMoveTarget, which IsDeadEndSqrDistance
			// compares against. The unit is halted by ordering a move to its own position.
			if ( (isUpdatePartyally && this.IsFindAttackBuilding( this.path.TargetDeadEnd )) ||
				this.path.IsDeadEndSqrDistance( model.Position, endDistance ) )
			{
				this.movableUnit.RemoveOpenEyesightTarget ();
				new Battle.MoveToCommand( model ).TargetPosition = base.Executor.ModelAdaptor.Position;	// 行動命令を止める
				return TaskStatus.Running;
			}

			// Past the first waypoint, a current waypoint that differs from the stored target
			// triggers a new path toward that same target instead of a move on this frame.
			if ( this.path.CurrentWaypoint > 0 )
			{
				if ( movePos != this.movableUnit.OpenEyesightTarget.Value.TargetPosition )
				{
					// 目標座標と異なる場所へ向かっているので経路を更新
					this.UpdatePath (targetPos);
					return TaskStatus.Running;
				}
			}

			// A failed path callback, or a waypoint the path reports as not movable, drops the
			// target and ends the task with Failure.
			if ( this.isPathError || !path.IsMovableOnPath( movePos ))
			{
				this.movableUnit.RemoveOpenEyesightTarget ();
				return TaskStatus.Failure;
			}

			Battle.MoveToCommand moveCmd = new Battle.MoveToCommand( model );
			moveCmd.TargetPosition = movePos;

			return this.CheckRunning( TaskStatus.Success );
		}


		/// <summary>
		/// 目標座標を探す
		/// </summary>
		private void SetMoveTarget()
		{
			// 重みが高い位置を抽出
			Vector3 targetPos = this.eyesightModel.GetHeaviestWeightPosition (model.GroupId, this.model.ModelKey,
				BattleEyeSightModel.BlockSize.ExtraSmall, this.model.Position,
				searchDistance, ignoreDistance, randomSelectedCount, 100f);

			this.path.Clear ();
			// On error the callback checks whether the target node is walkable and, if not,
			// registers that spot through AddInviolability before dropping the target.
			this.path.StartPath (model.Position, targetPos, null, (bool isError, Vector3 target) =>
				{
					if (isError)
					{
						// 指定の座標のノードを取得して移動できるかチェック
						Pathfinding.NNInfo nearestInfo = AOEPathFinder.Instance.GetNode( target, null, false );
						if ( !nearestInfo.node.Walkable )
						{
							Battle.BattleObjectMapInfo.AddInviolability( base.Executor.ModelAdaptor.GroupId, target, 1 );	// 移動できない場所として登録
						}
						this.movableUnit.RemoveOpenEyesightTarget ();
					}
					else
					{
						// 目標までの距離の一部を進んだら目標を更新する距離とする
						float moveLength = Vector3.SqrMagnitude( targetPos - this.path.StartPos ) * ( 1f - randomSearchUpdateDistanceRate );	// 使用する変数なのでルート化しない
						// Example: a straight-line distance of 20 gives 400 squared, times 0.1 for
						// a rate of 0.9 gives 40, and a random factor of 50 in 1..100 makes 20.
						// Values below 1 are raised to 1.
						moveLength = moveLength * UnityEngine.Random.Range(1,101) * 0.01f;
						if ( moveLength < 1f )
						{
							moveLength = 1f;
						}
				
						this.movableUnit.AddOpenEyesightTarget( targetPos, moveLength );
					}
					this.isPathError = isError;
				}, 0f );
		}


		/// <summary>
		/// Re-paths toward the existing target without changing it or its stop distance; only an
		/// error clears it.
		/// </summary>
		private void UpdatePath( Vector3 targetPos )
		{
			this.path.Clear ();
			this.path.StartPath (model.Position, targetPos, null, (bool isError, Vector3 target) =>
				{
					if (isError)
					{
						this.movableUnit.RemoveOpenEyesightTarget ();
					}
					this.isPathError = isError;
				}, 0f );
		}


		/// <summary>
		/// Returns true when a visible enemy garrison, or a completed and visible enemy watch
		/// tower, lies within a squared range of 10000 (100 units) of the executor's center and
		/// within 45 degrees of the direction from there to movePos. The garrison is checked first.
		/// </summary>
		private bool IsFindAttackBuilding( Vector3 movePos )
		{
			float searchDistance = 10000f;

			Vector3 ourBasePosition = this.Executor.ModelAdaptor.CenterPosition;
			BattleModel.BattleBattalionModel otherBattalion = BattleModel.BattleBattalionModel.GetOtherBattalion( this.Executor.ModelAdaptor.GroupId );
			int otherGroupId = otherBattalion.GroupId;

			Vector3 moveDirection = movePos - ourBasePosition;
			Vector3 moveDirNormal = moveDirection.normalized;

			//-------------------
			// 拠点
			BattleModel.BattleGarrisonModel garrison = BattleModel.BattleGarrisonModel.Get( otherGroupId );
			Vector3 garrisonDirection = garrison.CenterPosition - ourBasePosition;
			if ( garrison.IsAbsoluteWithinEyesight(this.Executor.ModelAdaptor.GroupId)
				&& Vector3.SqrMagnitude( garrisonDirection ) < searchDistance )
			{
				garrisonDirection.Normalize();
				if ( Vector3.Dot( moveDirNormal, garrisonDirection ) > AoE.OpenEyesight.escapeSearchDistance )
				{
					return true;
				}
			}

			//-------------------
			// 見張り塔
			List<BattleModel.BattleWatchTowerModel> watchTowers = BattleModel.BattleWatchTowerModel.WatchTowers;
			for ( int i = 0, count = watchTowers.Count; i < count; ++i )
			{
				BattleModel.BattleWatchTowerModel watchTowerModel = watchTowers[ i ];
				Vector3 watchTowerDirection = watchTowerModel.CenterPosition - ourBasePosition;
				if ( watchTowerModel.IsSameGroup( otherGroupId )
					&& watchTowerModel.IsCompletion()
					&& watchTowerModel.IsAbsoluteWithinEyesight(this.Executor.ModelAdaptor.GroupId)
					&& Vector3.SqrMagnitude( watchTowerDirection ) < searchDistance )
				{
					watchTowerDirection.Normalize();
					if ( Vector3.Dot( moveDirNormal, watchTowerDirection ) > AoE.OpenEyesight.escapeSearchDistance )
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
