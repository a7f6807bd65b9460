/*
 * Makes a unit pick attack targets, walk to the first one and attack it once it is in range, as a
 * Behavior Designer task. OnAwake clears old targets and resolves whether the executor is a
 * building or a military unit. Each OnUpdate then runs SearchTargets, MoveToTarget and Attack in
 * that order. Subclasses choose the model that distances are measured from and can narrow the
 * search. Path requests are asynchronous: their callbacks set isPathfindError and prevWayPoint,
 * which the next update reads to count failures and decide when to re-path.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using static Utility;

namespace BehaviorDesigner.AoE
{
	public abstract class AttackToBase : AoEAction
	{
		/// <summary>
		/// A negative value means no distance limit; otherwise EnemySearchDistance adds the unit's
		/// attack range to it.
		/// </summary>
		[SerializeField] float enemySearchDistance = -1.0f;
		[SerializeField] List<BattleAIDefine.AttackTargetFilter> targetFilters;
		[SerializeField] BattleAIDefine.Order order;
		[SerializeField] BattleAIDefine.AttackPriority attackPriority;

		/// <summary>
		/// The executor's shared path object, taken in OnAwake; MoveToTarget clears it, rebuilds it
		/// and reads waypoints from it.
		/// </summary>
		AOEPath path = null;
		/// <summary>
		/// Resolved in Init from the serialized order and attackPriority, so a random setting is
		/// rolled once per awake rather than on each search.
		/// </summary>
		BattleAIDefine.Order orderType;
		BattleAIDefine.AttackPriority attackPriorityType;
		BattleModel.BattleBuildingModel buildingModel = null;
		BattleModel.BattleMilitaryModel militaryModel = null;
		/// <summary>
		/// Filled only for military models, so it stays 0 when the executor is a building.
		/// </summary>
		float attackRange;
		/// <summary>
		/// Written by the path callback and read on the next update; OnUpdate consumes it and
		/// SearchTargets passes it to PickupAttackTargets.
		/// </summary>
		bool isPathfindError;
		/// <summary>
		/// Counts consecutive path errors; it is reset whenever a move step runs without an error.
		/// </summary>
		int moveFailedCount;
		/// <summary>
		/// Waypoint index at which the path was last refreshed, used to decide when to request a
		/// new path.
		/// </summary>
		int prevWayPoint;

		/// <summary>
		/// For example, enemySearchDistance 5 with an attack range of 3 gives 8, while -1 stays -1,
		/// which callers treat as unlimited.
		/// </summary>
		protected float EnemySearchDistance { get { return this.enemySearchDistance < 0 ? this.enemySearchDistance : this.enemySearchDistance + this.attackRange; } }
		protected abstract BattleModel.BattleBasicModel DistanceBaseModel { get; }
		protected virtual BattleAIDefine.AttackTargetGroupType AttackTargetGroupType { get { return BattleAIDefine.AttackTargetGroupType.enemy; } }

		/// <summary>
		/// A path is only refreshed while it has more than this many waypoints.
		/// </summary>
		readonly int pathUpdateMinCount = 4;
		/// <summary>
		/// A path is refreshed once the unit has advanced more than this many waypoints past
		/// prevWayPoint.
		/// </summary>
		readonly int pathUpdateSubCount = 3;


		public override void OnAwake()
		{
			base.OnAwake();
			this.path = this.Executor.Path;
			this.Init();
			Battle.MovableUnit c_movableUnit = this.Executor as Battle.MovableUnit;
			if (c_movableUnit != null)
			{
				// Drops any eyesight target left over from an earlier task so this task starts
				// without it.
				if (c_movableUnit.OpenEyesightTarget.HasValue) { c_movableUnit.RemoveOpenEyesightTarget(); }
			}
			// Removes this unit from every old target's fire list before clearing its own list, so
			// both sides stay in step.
			foreach (BattleModel.BattleBasicModel attackmodel in this.Executor.ModelAdaptor.BattleDataModel.AttackTargets)
			{
				attackmodel.RemoveFromFireEnemies(this.Executor.ModelAdaptor.BattleDataModel);
			}

			this.Executor.ModelAdaptor.BattleDataModel.AttackTargets.Clear();
			this.buildingModel = null;
			this.militaryModel = null;
			this.buildingModel = this.Executor.ModelAdaptor.BattleDataModel as BattleModel.BattleBuildingModel;
			// If the data model is not a building it is taken as a military unit, and its maximum
			// attack range becomes attackRange.
			if (this.buildingModel == null)
			{
				this.militaryModel = this.Executor.ModelAdaptor.BattleDataModel as BattleModel.BattleMilitaryModel;
				this.attackRange = this.militaryModel.ParameterModel.ModelMaxAttackRange;
			}
			this.prevWayPoint = 0;
		}

		public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
		{

			if (buildingModel != null)
			{
				// A building that is still under construction never attacks.
				if (buildingModel.IsConstruction())
				{
					return TaskStatus.Failure;
				}
			}
			if (!this.SearchTargets())
			{
				return this.CheckRunning(TaskStatus.Failure);
			}

			if (this.MoveToTarget()) { this.Attack(); }

			// Only military units path, so only they count path failures. On the fourth failure in
			// a row the first target is released and dropped, and the task fails so a new target
			// can be chosen.
			if (this.militaryModel != null)
			{
				if (this.isPathfindError)
				{
					this.isPathfindError = false;
					++this.moveFailedCount;
					if (this.moveFailedCount > 3)
					{
						if (this.militaryModel.AttackTargets != null)
						{
							if (this.militaryModel.AttackTargets.Count > 0)
							{
								this.militaryModel.AttackTargets[0].RemoveFromFireEnemies(this.militaryModel);
								this.militaryModel.AttackTargets.RemoveAt(0);
							}
						}
						this.moveFailedCount = 0;
						return CheckRunning(TaskStatus.Failure);
					}
				}
			}
			return this.CheckRunning(TaskStatus.Success);
		}

		protected virtual bool SearchTargets()
		{
			BattleModel.BattleBasicModel battleModel = this.Executor.ModelAdaptor.BattleDataModel;
			// Picks candidates into the data model's AttackTargets. The distance filter runs only
			// when something was picked.
			bool isPickup = battleModel.PickupAttackTargets(orderType, attackPriorityType, targetFilters, AttackTargetGroupType, this.isPathfindError);
			if (isPickup)
			{
				isPickup = FilterAttackTargetByDistance(battleModel);
			}
			return isPickup;
		}

		void Init()
		{
			if (this.order == BattleAIDefine.Order.random)
			{
				// Random.Range with int arguments excludes the upper bound, so this yields Order 0
				// or 1 and never higher values such as random itself.
				this.orderType = (BattleAIDefine.Order)UnityEngine.Random.Range(0, 2);
			}
			else
			{
				this.orderType = this.order;
			}
			if (this.attackPriority == BattleAIDefine.AttackPriority.random)
			{
				// Yields one of AttackPriority values 0 to 3.
				this.attackPriorityType = (BattleAIDefine.AttackPriority)UnityEngine.Random.Range(0, 4);
			}
			else
			{
				this.attackPriorityType = this.attackPriority;
			}
		}

		bool FilterAttackTargetByDistance(BattleModel.BattleBasicModel battleModel)
		{
			// With no base model there is no distance rule, and the result only says whether any
			// target exists.
			if (this.DistanceBaseModel == null)
			{
				return battleModel.AttackTargets.Count > 0;
			}
			float distanceCheck = this.EnemySearchDistance;
			// A negative limit becomes float.MaxValue, so every target passes the check.
			if (distanceCheck < 0) { distanceCheck = float.MaxValue; }
			// Candidates come from the executor's AttackTargets and are measured from the base model.
			List<BattleModel.BattleBasicModel> results = battleModel.AttackTargets.FindAll(target =>
			{
				return target.CheckDistance(this.DistanceBaseModel, distanceCheck);
			});

			// The list is rebuilt through AddAttackTarget rather than filtered in place, so each
			// kept target goes through the model's own add logic.
			battleModel.AttackTargets.Clear();
			if (results != null)
			{
				for (int i = 0, count = results.Count; i < count; i++)
				{
					BattleModel.BattleBasicModel model = results[i];
					battleModel.AddAttackTarget(model);
				}
			}

			return battleModel.AttackTargets.Count > 0;
		}

		bool MoveToTarget()
		{
			BattleModel.BattleBasicModel battleModel = this.Executor.ModelAdaptor.BattleDataModel;
			// A building never moves, so it always counts as in range and attacks.
			if (this.buildingModel != null)
			{
				return true;
			}
			if (this.militaryModel == null)
			{
				return false;
			}

			if (this.militaryModel.ParameterModel.IsDead)
			{
				this.path.Clear();
				return false;
			}
			// Units that are not sortying or cannot move stay put and do not attack.
			if (!this.militaryModel.IsSortying() || !this.militaryModel.CanMove())
			{
				return false;
			}

			if (this.militaryModel.AttackTargets.Count == 0) { return false; }
			BattleModel.BattleBasicModel target = this.militaryModel.AttackTargets[0];

			// The unit is already within attack range of the first target, so the path is dropped
			// and the caller attacks.
			if (this.militaryModel.CheckDistance(target, this.attackRange))
			{
				this.path.Clear();
				return true;
			}

			// パス作成するか
			bool isNeedCreatedPath = !path.IsCreatedPath || this.path.IsDeadEnd(this.militaryModel.CenterPosition, 10f);
			Vector3 moveToPos = this.militaryModel.CenterPosition; // 移動先の座標
			Vector3 startPos = this.militaryModel.CenterPosition;
			bool movable = true;
			bool isWeapon = this.militaryModel is BattleModel.BattleWeaponModel;

			// パスが無い場合はパス作成に入るのでスキップ
			if (!isNeedCreatedPath)
			{
				UpdateStartEndPosition(target, ref startPos, ref moveToPos, ref movable, ref isNeedCreatedPath, isWeapon);// 次の移動先の更新＆始点終点の座標チェック
			}

			// 次の更新タイミングの場合には再度パスを作る
			if (!isNeedCreatedPath && this.path.PathCount > pathUpdateMinCount && this.path.CurrentWaypoint - this.prevWayPoint > pathUpdateSubCount && !this.path.IsNowScanning)
			{
				isNeedCreatedPath = true;
			}

			// パスの作成
			if (isNeedCreatedPath)
			{
				this.path.Clear();
				if (isWeapon)
				{
					// Weapons use a constrained-area path and restart the waypoint count at 0 when
					// the result arrives.
					this.path.StartConstraintAreaPath(startPos, target.CenterPosition, this.path.Seeker, (bool error, Vector3 PositionTweenProperty) =>
					{
						this.isPathfindError = error;
						this.prevWayPoint = 0;
					});
				}
				else
				{
					// Other units path around the target's unwalkable radius and take the current
					// waypoint as the new reference.
					this.path.StartPath(startPos, target.CenterPosition, this.path.Seeker, (bool error, Vector3 PositionTweenProperty) =>
					{
						this.isPathfindError = error;
						this.prevWayPoint = this.path.CurrentWaypoint;
					}, target.UnwalkableRadius);
				}
			}
			// While the pathfinder is scanning there is no usable path yet, so this update neither
			// moves nor attacks.
			if (this.path.IsNowScanning) { return false; }

			// 移動
			if (!this.isPathfindError)
			{
				Battle.MoveToCommand moveCommand = new Battle.MoveToCommand(this.militaryModel);
				moveCommand.TargetPosition = moveToPos;

				// A successful step breaks the chain of failures that OnUpdate counts.
				this.moveFailedCount = 0;
				// Keeps prevWayPoint from falling more than pathUpdateSubCount waypoints behind.
				if (this.path.CurrentWaypoint - this.prevWayPoint > pathUpdateSubCount) { this.prevWayPoint = this.path.CurrentWaypoint; }
			}

			return false;// 到達していないのでfalse
		}

		void UpdateStartEndPosition(BattleModel.BattleBasicModel targetModel, ref Vector3 start, ref Vector3 end, ref bool movable, ref bool isNeedCreatedPath, bool isWeapon)
		{
			// 次回地点座標の更新
			Vector3 nextDest = this.path.GetCurrentTargetPosition(this.militaryModel.CenterPosition, 10f);
			end.x = nextDest.x;
			end.y = nextDest.y;
			end.z = nextDest.z;

			if (!isWeapon) { return; }

			// 移動可能かのチェック
			movable = this.path.IsMovableOnPath(nextDest);
			if (!movable)
			{
				// If the blocked point lies inside the combined radii of target and unit, it is
				// pushed out onto that circle along the line from the target's center. For
				// example, radii 2 and 1 with a point 2 units away move the point to 3 units away.
				float radius = targetModel.UnwalkableRadius + this.militaryModel.UnwalkableRadius;
				Vector3 vector = nextDest - targetModel.CenterPosition;
				if (Vector3.SqrMagnitude(vector) <= radius * radius)
				{
					Vector3 vec1 = Vector3.Normalize(vector) * radius + targetModel.CenterPosition;
					movable = true;
					end.x = vec1.x;
					end.y = vec1.y;
					end.z = vec1.z;
				}
			}

			//始点の範囲チェック
			if (!movable)
			{
				// Otherwise, once the seeker is idle, a new path is requested from the nearest
				// placeable point to the unit.
				if (this.path.Seeker.IsDone() && !this.path.IsNowScanning)
				{
					isNeedCreatedPath = true;
					Vector3 nearestPoint = AOEPathFinder.Instance.GetNearestPosition(this.militaryModel.Position, ((Battle.DisplayObject)this.Executor as Battle.MovableUnit).PutableNnConstraint, true);
					if (nearestPoint == this.path.StartPos)
					{
						isNeedCreatedPath = false;// 始点移動でも移動不能の場合は再作成を中止
					}
					start.x = nearestPoint.x;
					start.y = nearestPoint.y;
					start.z = nearestPoint.z;
				}
			}
		}

		void Attack()
		{
			BattleModel.BattleBasicModel battleModel = this.Executor.ModelAdaptor.BattleDataModel;
			// Attacking is delegated entirely to the data model's attack command.
			battleModel.SendAttackCommand();
		}
	}
}
