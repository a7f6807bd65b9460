/*
 * Tasks that walk a MovableUnit to a target chosen by each subclass along an AOEPath. MoveToBase
 * holds the shared path logic: a subclass's OnStart picks TargetPosition and sets IsTargetFind,
 * then calls base.OnStart, which starts a new path search only when none exists, the target moved,
 * the unit has advanced far, or the last search failed. Each OnUpdate checks arrival within the
 * overlap radius or at the path's dead end, and otherwise orders a move to the next waypoint. The
 * subclasses choose a visible building, the enemy hero named by the current win condition, the
 * first event point, their own garrison, or a harvestable resource land.
 */
using BattleModel;
using Battle;
using BehaviorDesigner.Runtime.Tasks;
using DataModel;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.AoE
{
	/// <summary>
	/// Subclasses supply TargetPosition and DestinationOverlap; they can also change
	/// TargetDeadEndDistance and clear IsTargetFind when no target exists.
	/// </summary>
	public abstract class MoveToBase : AoEAction
	{
		private AOEPath path;
		private float targetDeadEndDistanceSqr;
		/// <summary>
		/// Squared value of the destination overlap plus the unit's own unwalkable radius; for
		/// example, an overlap of 40 and a radius of 10 give 50, stored as 2500.
		/// </summary>
		private float overlapSqr;
		/// <summary>
		/// Waypoint index recorded when a path result arrives; OnStart compares it with the current
		/// waypoint to decide whether to plan again.
		/// </summary>
		private int prevWayPoint;
		bool isHero;
		private bool isPathError;
		
		protected MovableUnit Unit { get; private set; }
		protected string ModelKey { get { return this.Unit.ModelAdaptor.BattleDataModel.ModelKey; } }
		protected string ModelName { get { return this.Unit.ModelAdaptor.BattleDataModel.ModelName; } }
		protected abstract Vector3 TargetPosition { get;}
		protected virtual int TargetDeadEndDistance { get { return 10; } }
		protected bool IsMoveComplete { get; private set; }
		/// <summary>
		/// When false, base.OnStart does nothing and OnUpdate fails at once.
		/// </summary>
		protected bool IsTargetFind = true;
		protected abstract float DestinationOverlap { get; }

		public override void OnAwake()
		{
			base.OnAwake ();
			// Executor must be a MovableUnit, because Unit is dereferenced on the next line.
			Unit = Executor as MovableUnit;
			this.path = this.Unit.Path;
			IsTargetFind = true;
			this.overlapSqr = DestinationOverlap + Unit.ModelAdaptor.BattleDataModel.UnwalkableRadius;
			this.overlapSqr *= overlapSqr;
			prevWayPoint = 0;
			
			isHero = Unit is Hero;
			// Clearing here makes the first OnStart always request a fresh path.
			this.path.Clear();
		}

		public override void OnStart()
		{
			if(!IsTargetFind)
			{
				return ;
			}
			// A new path is needed when there is none, when the end point differs from the target,
			// when the last search failed, or when a path longer than 4 waypoints has been
			// advanced more than 3 past prevWayPoint (for example, from waypoint 1 to 5).
			if(!path.IsCreatedPath || ( path.EndPos != this.TargetPosition || ( path.EndPos == this.TargetPosition && path.PathCount > 4 && path.CurrentWaypoint - prevWayPoint > 3) || isPathError ) ) {
				path.Clear();
				// Both ends are snapped to the nearest position that is putable for this unit
				// before the search.
				path.StartPath( AOEPathFinder.Instance.GetNearestPosition(Unit.ModelAdaptor.CenterPosition, Unit.PutableNnConstraint, false)
				              , AOEPathFinder.Instance.GetNearestPosition(this.TargetPosition, Unit.PutableNnConstraint, false)
				              , path.Seeker
				              , (bool error, Vector3 PositionTweenProperty) => 
				              {
					prevWayPoint = path.CurrentWaypoint;
					isPathError = error;
					if(!error) {
						// A result whose start-to-end gap is longer than the unit's
						// CompletionSegment is counted as an error and cleared, so the next
						// OnStart asks again.
						if(path.CreateStartEndDistaneSqr > 0f && path.CreateStartEndDistaneSqr > Unit.CompletionSegment * Unit.CompletionSegment) {
							isPathError = true;
							// 経路が確定しない場合はクリアしてリクエストを再度行う.
							path.Clear();
						}
					}
				}, DestinationOverlap);
				IsMoveComplete = false;
			}
			// Squared once here so that OnUpdate can compare squared distances.
			var targetEnable = TargetDeadEndDistance;
			this.targetDeadEndDistanceSqr = targetEnable*targetEnable;
		}


		public override TaskStatus OnUpdate ()
		{
			if(!IsTargetFind)
			{
				return TaskStatus.Failure;
			}
			
			// The task fails while a search is running, so no move is ordered on a half-built
			// path.
			if(this.path.IsNowScanning) {
				return TaskStatus.Failure;
			}

			// The arrival test uses Position, while path searches use CenterPosition.
			if(Vector3.SqrMagnitude(this.TargetPosition - Unit.ModelAdaptor.Position) < this.overlapSqr) {
				this.IsMoveComplete = true;
				return TaskStatus.Success;
			}

			BattleBasicModel battleModel = Unit.ModelAdaptor.BattleDataModel;
			
			// Being within the dead-end distance of the path's end also counts as arrival, even
			// outside the overlap radius.
			if(path.IsDeadEndSqrDistance( Unit.ModelAdaptor.Position, this.targetDeadEndDistanceSqr ))
			{
				IsMoveComplete = true;
				return TaskStatus.Success;
			}
			
			var targetPosition = path.GetCurrentTargetPosition(battleModel.Position, 10);
			
			// Heroes only: if the next waypoint is not putable, the path is rebuilt from the
			// unit's current centre without snapping, and no move is ordered this tick.
			if(isHero && !AOEPathFinder.Instance.IsPutable(targetPosition, Unit.PutableNnConstraint)) {
				path.Clear();
				path.StartPath( Unit.ModelAdaptor.CenterPosition
				              , AOEPathFinder.Instance.GetNearestPosition(this.TargetPosition, Unit.PutableNnConstraint, false)
				              , path.Seeker
				              , (bool error, Vector3 PositionTweenProperty) => 
				              {
					prevWayPoint = path.CurrentWaypoint;
					isPathError = error;
				}, DestinationOverlap);
				return CheckRunning(TaskStatus.Failure);
			}
			
			// A new move command is created every tick toward the current waypoint.
			var priority = new MoveToCommand(battleModel);
			priority.TargetPosition = targetPosition;
			
			return CheckRunning(TaskStatus.Failure);
		}
	}

	[TaskCategory("AoE"),TaskDescription("視野内にある指定の建物まで移動する。移動完了したらSuccessを返す。")]
	public class MoveToBuilding : MoveToBase
	{
		[SerializeField] BattleAIDefine.GroupType groupType;
		[SerializeField] BattleAIDefine.TargetBuilding buildingType;
		[SerializeField] BattleAIDefine.MoveToBuildingPriority buildingPriority;
		[SerializeField] BattleAIDefine.Order order;
		/// <summary>
		/// Any negative value turns off the distance filter in FilterCondition.
		/// </summary>
		[SerializeField, TooltipAttribute("-1で全範囲")] float searchDistance = -1f;
		Vector3 targetPosition;
		int myGroupId;
		int targetGroupId;
		/// <summary>
		/// Set in OnStart; when it is true, OnUpdate fails without running the base logic.
		/// </summary>
		bool isNotFoundTarget;

		protected override Vector3 TargetPosition { get { return this.targetPosition; } }

		protected override float DestinationOverlap
		{
			get
			{
				return 56.569f;
			}
		}

		public override void OnStart()
		{
			// The buildings are searched in the enemy battalion's group or in the unit's own
			// group, depending on groupType.
			myGroupId = Executor.ModelAdaptor.GroupId;
			if(groupType == BattleAIDefine.GroupType.enemy) {
				BattleBattalionModel otherBattalion = BattleBattalionModel.GetOtherBattalion(myGroupId);
				targetGroupId = otherBattalion.GroupId;
			} else {
				targetGroupId = myGroupId;
			}

			BattleBuildingModel model = null;
			switch(buildingType) {
			case BattleAIDefine.TargetBuilding.none:
				// None means every building type: each type picks its best building, and those
				// winners are filtered once more.
				model = GetTargetBuilding();
				break;
			case BattleAIDefine.TargetBuilding.garrison:
				model = GetTargetGarrison();
				break;
			case BattleAIDefine.TargetBuilding.watchtowner:
				model = GetBattleBuilding<BattleWatchTowerModel>(BattleWatchTowerModel.WatchTowers);
				break;
			case BattleAIDefine.TargetBuilding.frontline:
				model = GetBattleBuilding<BattleFrontlineBaseModel>(BattleFrontlineBaseModel.Frontlines);
				break;
			case BattleAIDefine.TargetBuilding.siegeworkshop:
				model = GetBattleBuilding<BattleWorkshopModel>(BattleWorkshopModel.Workshops);
				break;
			case BattleAIDefine.TargetBuilding.resourcebuilding:
				model = GetBattleBuilding<BattleResourceBuildingModel>(BattleResourceBuildingModel.ResourceBuildings);
				break;
			}

			if(model != null) {
				targetPosition = model.Position;
			}
			// When nothing is found targetPosition keeps its old value, but OnUpdate fails first.
			isNotFoundTarget = model == null;

			base.OnStart();
		}

		public override TaskStatus OnUpdate()
		{
			if(isNotFoundTarget) {
				return TaskStatus.Failure;
			}
			return base.OnUpdate();
		}

		/// <summary>
		/// 移動対象となる建物を取得.
		/// </summary>
		BattleBuildingModel GetTargetBuilding()
		{
			// Each per-type lookup already ran FilterCondition, so this list holds at most one
			// building per type before the final choice.
			List<BattleBuildingModel> buildingList = new List<BattleBuildingModel>();
			var garrison = GetTargetGarrison();
			if (garrison != null)
			{
				buildingList.Add(garrison);
			}
			var watchTower= GetBattleBuilding<BattleWatchTowerModel>(BattleWatchTowerModel.WatchTowers);
			if (watchTower != null)
			{
				buildingList.Add(watchTower);
			}
			var frontline= GetBattleBuilding<BattleFrontlineBaseModel>(BattleFrontlineBaseModel.Frontlines);
			if (frontline != null)
			{
				buildingList.Add(frontline);
			}
			var workshop = GetBattleBuilding<BattleWorkshopModel>(BattleWorkshopModel.Workshops);
			if (workshop != null)
			{
				buildingList.Add(workshop);
			}
			var resourceBuilding = GetBattleBuilding<BattleResourceBuildingModel>(BattleResourceBuildingModel.ResourceBuildings);
			if (resourceBuilding != null)
			{
				buildingList.Add(resourceBuilding);
			}

			return FilterCondition(buildingList);
		}

		/// <summary>
		/// 移動対象となる本拠地を取得.
		/// </summary>
		BattleBuildingModel GetTargetGarrison()
		{
			BattleGarrisonModel garrison = BattleGarrisonModel.Get(targetGroupId);
			// An enemy garrison counts only when the unit's group can see it; the unit's own
			// garrison is always returned.
			if(groupType == BattleAIDefine.GroupType.enemy && !garrison.IsWithinEyesight(myGroupId)) {
				return null;
			}
			return (BattleBuildingModel)garrison;
		}

		/// <summary>
		/// 戦場建築物を取得.
		/// </summary>
		/// <typeparam name="T">建物の型</typeparam>
		/// <param name="buildingList">建物リスト</param>
		BattleBuildingModel GetBattleBuilding<T>(List<T> buildingList) where T : BattleBuildingModel
		{
			List<BattleBuildingModel> modelList = new List<BattleBuildingModel>();
			
			for(int i = 0, max = buildingList.Count; i < max; ++i) {
				var building = buildingList[i];
				// Buildings outside the target group are dropped before the filtering.
				if(!building.IsSameGroup(targetGroupId)) {
					continue;
				}
				modelList.Add(building);
			}
			return FilterCondition(modelList);
		}

		/// <summary>
		/// 条件による絞込み.
		/// </summary>
		/// <param name="buildingList">建物リスト</param>
		BattleBuildingModel FilterCondition(List<BattleBuildingModel> buildingList)
		{
			int groupId = Executor.ModelAdaptor.GroupId;
			Vector3 pos = Executor.ModelAdaptor.Position;
			List<BattleBuildingModel> newModelList = new List<BattleBuildingModel>();
			newModelList.AddRange(buildingList);
			// With the filter off the limit is float.MaxValue; for example, 50 becomes 2500.
			float searchDistanceSqr = searchDistance > -1f ? searchDistance * searchDistance : float.MaxValue;
			// Walks backwards so that RemoveAt does not shift entries that are still to be
			// checked.
			for(int i = newModelList.Count - 1; i > -1; --i) {
				if(!newModelList[i].IsWithinEyesight(groupId)) {
					newModelList.RemoveAt(i);
					continue;
				}

				if(searchDistance < 0) {
					continue;
				}

				if(Vector3.SqrMagnitude( newModelList[i].Position - pos ) > searchDistanceSqr ) {
					newModelList.RemoveAt(i);
					continue;
				}
			}
			
			
			if(newModelList.Count == 0) {
				return null;
			}
			
			if(newModelList.Count == 1) {
				return newModelList[0];
			}
			
			// With execute, one of the remaining buildings is picked at random and no sorting is
			// done.
			if(buildingPriority == BattleAIDefine.MoveToBuildingPriority.execute) {
				return newModelList[Random.Range(0, newModelList.Count)];
			}
			
			switch(buildingPriority) {
			case BattleAIDefine.MoveToBuildingPriority.hp:
				newModelList.Sort(
					(BattleBuildingModel a, BattleBuildingModel b) =>
					{
						switch(order)
						{
						case BattleAIDefine.Order.ascend:
							// HP difference used as the comparer: ascend puts the lowest HP first.
							return a.ParameterModel.HP - b.ParameterModel.HP;
						case BattleAIDefine.Order.descend:
							return b.ParameterModel.HP - a.ParameterModel.HP;
						}
						// Any other order gives 0 for every pair, and List.Sort is not stable, so
						// index 0 is not guaranteed to be the first building in the list.
						return 0;
					}
				);
				break;
			case BattleAIDefine.MoveToBuildingPriority.distance:
				newModelList.Sort((BattleBuildingModel a, BattleBuildingModel b) =>
				                  {
						// Squared distances are rounded to int for the comparer; for example,
						// 2500.4 and 2500.6 become 2500 and 2501.
						var aD = Mathf.RoundToInt(Vector3.SqrMagnitude( a.Position - pos));
						var bD = Mathf.RoundToInt(Vector3.SqrMagnitude( b.Position - pos));
						switch(order) {
						case BattleAIDefine.Order.ascend:
							return aD - bD;
						case BattleAIDefine.Order.descend:
							return bD - aD;
						}
						return 0;
					}
				);
				break;
			}
			
			// For any other priority value the list is left unsorted and its first entry is
			// returned.
			return newModelList[0];
		}
	}

	[TaskCategory("AoE"),TaskDescription("視野内にある勝利条件対象英雄まで移動する。移動完了したらSuccessを返す。")]
	public class MoveToConditionHero : MoveToBase
	{
		private Vector3 targetPosition;
		private int deadEndDistanceSqr;
		/// <summary>
		/// Index of the win condition last searched; -1 forces a search on the first OnStart.
		/// </summary>
		int currentIndex = -1;

		BattleHeroModel conditionHeroModel;
		
		protected override Vector3 TargetPosition { get { return this.targetPosition; } }
		/// <summary>
		/// The field is squared in OnStart, so its root is returned for the base class to square.
		/// </summary>
		protected override int TargetDeadEndDistance { get { return Mathf.RoundToInt(Mathf.Sqrt(this.deadEndDistanceSqr)); } }
		protected override float DestinationOverlap { get { return 30f; } }

		public override void OnStart()
		{
			BattleWinLoseCondition cond = BattleWinLoseConditionModel.GetCurrentWinCondition();
			
			// インデックスが違う場合、もしくはnullの場合は再度検索する
			if(cond.Index != currentIndex ||conditionHeroModel == null)
			{
				conditionHeroModel = null;
				// Only the enemy army's heroes are searched, and the first one whose HeroId
				// matches the condition's TargetId is taken.
				var army = BattleBattalionModel.Get(BattleCondition.EnemyArmy.GroupID);
				List<BattleHeroModel> heroList = army.GetHeroes(true);
				int max = heroList.Count;
				for(int i = 0; i < max; i++)
				{
					var hero = heroList[i];
					if(hero == null) {
						continue;
					}
					if(hero.HeroId == cond.TargetId) {
						conditionHeroModel = hero;
						break;
					}
				}
			}

			// A missing or dead hero marks the target as not found, so base.OnStart is skipped and
			// OnUpdate fails.
			if(conditionHeroModel == null || conditionHeroModel.HeroParam.IsDead)
			{
				this.IsTargetFind = false;
				return;
			}
			currentIndex = cond.Index;
			this.IsTargetFind = true;
			// Dead-end distance is twice the unit's radius, squared and truncated; for example,
			// radius 15 gives 30 and then 900, and TargetDeadEndDistance returns 30 for the base
			// to square again.
			float targetEnable = Unit.ModelAdaptor.BattleDataModel.UnwalkableRadius * 2;
			this.deadEndDistanceSqr = (int)(targetEnable * targetEnable);

			var path = Unit.Path;
			// パスが設定されていない場合はターゲットへ移動開始 or 目的地か、それが存在する状態で移動中だった場合 || 
			if(path.EndPos != this.targetPosition ||
			   ( 
			    !path.IsNowScanning && path.Seeker.IsDone() && ( path.PathCount == 1 || path.CurrentWaypoint > 0 )
			  ))
			{
				this.targetPosition = conditionHeroModel.CenterPosition;
			}
			// 目標位置がなにもない場合
			else if(targetPosition == Vector3.zero || IsMoveComplete)
			{
				// An unset target, or a move that has already finished, also takes the hero's
				// current centre.
				this.targetPosition = conditionHeroModel.CenterPosition;
			}
			base.OnStart ();
		}
	    

	}



	[TaskCategory("AoE"),TaskDescription("イベントポイントまで移動する。移動完了したらSuccessを返す。イベントポイントがない場合もFailure")]
	public class MoveToEventPoint : MoveToBase
	{
		private Vector3 targetPosition;
		private int deadEndDistanceSqr;

		protected override Vector3 TargetPosition { get { return this.targetPosition; } }
		protected override int TargetDeadEndDistance { get { return Mathf.RoundToInt(Mathf.Sqrt(this.deadEndDistanceSqr)); } }
		protected override float DestinationOverlap { get { return 40; } }

		public override void OnStart()
		{
			List<BattleMapObjectPlacement> list = BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.EventPoint);
			// With no event points the task fails, and base.OnStart is not called.
			if(list == null || list.Count == 0)
			{
				this.IsTargetFind = false;
				return;
			}
			this.IsTargetFind = true;
			// Same rule as for the hero: twice the unit's radius, squared into an int.
			float targetEnable = Unit.ModelAdaptor.BattleDataModel.UnwalkableRadius * 2;
			this.deadEndDistanceSqr = (int)(targetEnable * targetEnable);
			// Only the first event point in the list is used.
			this.targetPosition = list[0].Position;
			base.OnStart ();
		}
	    

	}



	[TaskCategory("AoE"),TaskDescription("本拠地まで移動する。移動完了したらSuccessを返す。")]
	public class MoveToGarrison : MoveToBase
	{
		private Vector3 targetPosition;
		
		protected override Vector3 TargetPosition { get { return this.targetPosition; } }
		protected override float DestinationOverlap { get { return 56.569f; } }

		public override void OnStart()
		{
			// Always the garrison of the unit's own group.
			BattleGarrisonModel garrison = BattleGarrisonModel.Get(Unit.ModelAdaptor.GroupId);
			Hero hero = Unit as Hero;
			// DEFモードでターゲットが無い場合.
			if(hero != null && hero.HeroAI == Hero.HeroAIGroupID.DEFMode)
			{
				// A hero in DEFMode heads to the putable position nearest the garrison's
				// SortiePosition; every other unit heads to the garrison's centre.
				this.targetPosition = AOEPathFinder.Instance.GetNearestPosition(garrison.SortiePosition, hero.PutableNnConstraint, false);
			}
			else
			{
				this.targetPosition = garrison.CenterPosition;
			}
			
			base.OnStart ();
		}

	    

	}

	[TaskCategory("AoE"),TaskDescription("視野内にある資源地まで移動する。移動完了したらSuccessを返す。")]
	public class MoveToResourceLand : MoveToBase
	{
		[SerializeField] BattleAIDefine.DistanceType distanceType;
		private Vector3 targetPosition;
		private bool isNotFoundTarget;

		protected override Vector3 TargetPosition { get { return this.targetPosition; } }
		protected override float DestinationOverlap { get { return 40f; } }

		public override void OnStart()
		{
			int groupId = Executor.ModelAdaptor.GroupId;
			Vector3 pos = Executor.ModelAdaptor.Position;
			// For min the best distance starts at float.MaxValue; otherwise it starts at -1, so
			// any land beats it and the farthest one wins.
			float targetDistance = distanceType == BattleAIDefine.DistanceType.min ? float.MaxValue : -1f;
			BattleResourceLandModel targetModel = null;
			foreach(var res in BattleResourceLandModel.ResourceLands) {
				if(!res.IsWithinEyesight(groupId)) {
					continue;
				}

				// 採取できない資源地はスルー
				if(!res.CanHarvest) {
					continue;
				}

				float distance = Vector3.SqrMagnitude(res.Position - pos);
				if(distanceType == BattleAIDefine.DistanceType.min) {
					// The comparison is strict, so on a tie the land found first is kept; the max
					// branch below does the same.
					if(targetDistance > distance) {
						targetDistance = distance;
						targetModel = res;
					}
					continue;
				}

				if(targetDistance < distance) {
					targetDistance = distance;
					targetModel = res;
				}
			}

			if(targetModel != null) {
				this.targetPosition = targetModel.Position;
			}

			// Set when no land is visible and harvestable; OnUpdate then fails without moving.
			isNotFoundTarget = targetModel == null;

			base.OnStart();
		}

		public override TaskStatus OnUpdate()
		{
			if(isNotFoundTarget) {
				return TaskStatus.Failure;
			}
			var result = base.OnUpdate();
			return result;
		}

	}

}
