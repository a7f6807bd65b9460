/*
 * Makes a unit guard one of its own group's buildings. It attacks only targets near that building
 * and moves to them when they are away from the unit. OnAwake picks the building once from the
 * configured categories, dropping buildings outside the group's eyesight or the search radius and
 * then choosing by priority. The base search distance and maxChaseDistance are then measured from
 * that building. The task fails while no building was found.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE"), TaskDescription("指定の建物からの距離を見た攻撃する。攻撃対象と離れている場合は対象まで移動して攻撃する。")]
	public class AttackToWithinBuildingRange : AttackToBase
	{
		/// <summary>
		/// Limits the building search around the unit; a negative value means there is no distance
		/// limit.
		/// </summary>
		[BehaviorDesigner.Runtime.Tasks.Tooltip("-1で全範囲")] [SerializeField] float searchDistance = -1f;
		/// <summary>
		/// How far from the building a target already held is kept; it is raised to
		/// EnemySearchDistance in OnAwake so it is never shorter.
		/// </summary>
		[SerializeField] float maxChaseDistance = -1f;
		[SerializeField] List<BattleAIDefine.TargetBuilding> defenceBuildingTargets;
		[SerializeField] BattleAIDefine.Order buildingPriorityOrder;
		[SerializeField] BattleAIDefine.MoveToBuildingPriority buildingPriority;

		/// <summary>
		/// Chosen once in OnAwake and not re-chosen, even if the building is later lost.
		/// </summary>
		BattleModel.BattleBuildingModel defenceBuilding;

		protected override BattleModel.BattleBasicModel DistanceBaseModel { get { return this.defenceBuilding; } }

		public override void OnAwake()
		{
			base.OnAwake();
			this.defenceBuilding = GetTargetBuilding();
			// For example, EnemySearchDistance 8 with maxChaseDistance 5 raises the chase limit to
			// 8. A chase value of -1 is left as it is.
			if (this.EnemySearchDistance > -1f && -1f < this.maxChaseDistance && this.maxChaseDistance < this.EnemySearchDistance) { this.maxChaseDistance = this.EnemySearchDistance; }
		}

		public override TaskStatus OnUpdate()
		{
			if (this.defenceBuilding == null) { return TaskStatus.Failure; }
			return base.OnUpdate();
		}

		protected override bool SearchTargets()
		{
			BattleModel.BattleBasicModel battleModel = this.Executor.ModelAdaptor.BattleDataModel;
			// Targets already held are kept while at least one is still within chase range of the
			// building, which skips a new search. If none is in range, all are released and a
			// fresh search runs. With no targets or no distance limit the base search runs
			// directly.
			if (battleModel.AttackTargets.Count > 0 && this.EnemySearchDistance > -1)
			{
				List<BattleModel.BattleBasicModel> results = battleModel.AttackTargets.FindAll(target =>
				{
					return target.CheckDistance(this.defenceBuilding, maxChaseDistance);
				});
				if (results.Count > 0)
				{
					return true;
				}
				else
				{
					foreach (BattleModel.BattleBasicModel model in battleModel.AttackTargets)
					{
						model.RemoveFromFireEnemies(battleModel);
					}
					battleModel.AttackTargets.Clear();
				}

			}
			return base.SearchTargets();
		}

		BattleModel.BattleBuildingModel GetTargetBuilding()
		{
			List<BattleModel.BattleBuildingModel> buildings = new List<BattleModel.BattleBuildingModel>();
			List<BattleAIDefine.TargetBuilding> shuffle = new List<BattleAIDefine.TargetBuilding>();
			if (this.defenceBuildingTargets != null && this.defenceBuildingTargets.Count > 0) { shuffle.AddRange(this.defenceBuildingTargets); }
			// A none entry selects every category. A null or empty list selects none, so no
			// building is found.
			bool m_isInclude = shuffle.Contains(BattleAIDefine.TargetBuilding.none);

			if (m_isInclude || shuffle.Contains(BattleAIDefine.TargetBuilding.garrison))
			{
				BattleModel.BattleBuildingModel garrison = GetTargetGarrison();
				if (garrison != null)
				{
					buildings.Add(garrison);
				}
			}

			if (m_isInclude || shuffle.Contains(BattleAIDefine.TargetBuilding.watchtowner))
			{
				// Watchtowers, frontlines, workshops and resource buildings are filtered to the
				// executor's group by GetBattleBuilding; the garrison is looked up directly by
				// group id.
				List<BattleModel.BattleBuildingModel> watchtowers = GetBattleBuilding(BattleModel.BattleWatchTowerModel.WatchTowers);
				if (watchtowers != null) { buildings.AddRange(watchtowers); }
			}

			if (m_isInclude || shuffle.Contains(BattleAIDefine.TargetBuilding.frontline))
			{
				List<BattleModel.BattleBuildingModel> frontlines = GetBattleBuilding(BattleModel.BattleFrontlineBaseModel.Frontlines);
				if (frontlines != null) { buildings.AddRange(frontlines); }
			}

			if (m_isInclude || shuffle.Contains(BattleAIDefine.TargetBuilding.siegeworkshop))
			{
				List<BattleModel.BattleBuildingModel> workshops = GetBattleBuilding(BattleModel.BattleWorkshopModel.Workshops);
				if (workshops != null) { buildings.AddRange(workshops); }
			}

			if (m_isInclude || shuffle.Contains(BattleAIDefine.TargetBuilding.resourcebuilding))
			{
				List<BattleModel.BattleBuildingModel> resourcebuildings = GetBattleBuilding(BattleModel.BattleResourceBuildingModel.ResourceBuildings);
				if (resourcebuildings != null) { buildings.AddRange(resourcebuildings); }
			}

			if (buildings.Count == 0) { return null; }

			return FilterCondition(buildings);
		}

		BattleModel.BattleBuildingModel GetTargetGarrison()
		{
			int groupId = this.Executor.ModelAdaptor.GroupId;
			return BattleModel.BattleGarrisonModel.Get(groupId);
		}

		/// <summary>
		/// Keeps the buildings that belong to the executor's group, returning an empty list rather
		/// than null.
		/// </summary>
		List<BattleModel.BattleBuildingModel> GetBattleBuilding<T>(List<T> buildingList) where T : BattleModel.BattleBuildingModel
		{
			int groupId = this.Executor.ModelAdaptor.GroupId;
			List<BattleModel.BattleBuildingModel> buildings = new List<BattleModel.BattleBuildingModel>();
			for (int i = 0, count = buildingList.Count; i < count; i++)
			{
				T building = buildingList[i];
				if (building.IsSameGroup(groupId))
				{
					buildings.Add(building);
				}
			}
			return buildings;
		}

		BattleModel.BattleBuildingModel FilterCondition(List<BattleModel.BattleBuildingModel> buildingList)
		{
			int groupId = this.Executor.ModelAdaptor.GroupId;
			Vector3 myPosition = this.Executor.ModelAdaptor.Position;

			List<BattleModel.BattleBuildingModel> filterList = new List<BattleModel.BattleBuildingModel>();
			filterList.AddRange(buildingList);

			// The limit is squared to compare with squared distances. For example, a
			// searchDistance of 10 gives 100, so a building 11 units away (121) is dropped.
			float searchDist = this.searchDistance < float.MaxValue ? this.searchDistance * this.searchDistance : this.searchDistance;
			// Iterates backwards so RemoveAt does not shift entries that have not been visited
			// yet.
			for (int i = filterList.Count - 1; i > -1; i--)
			{
				// Buildings outside the group's eyesight are always dropped. The distance rule
				// applies only when searchDistance is not negative.
				if (!filterList[i].IsWithinEyesight(groupId))
				{
					filterList.RemoveAt(i);
				}
				else
				{
					if (this.searchDistance < 0) { continue; }
					if (Vector3.SqrMagnitude(filterList[i].Position - myPosition) > searchDist)
					{
						filterList.RemoveAt(i);
					}
				}
			}

			// 検索結果数チェック
			if (filterList.Count == 0) { return null; }
			if (filterList.Count == 1) { return filterList[0]; }

			if (this.buildingPriority == BattleAIDefine.MoveToBuildingPriority.none)
			{
				// With no priority set, the building is picked at random among those left.
				return filterList[UnityEngine.Random.Range(0, filterList.Count)];
			}

			switch (buildingPriority)
			{
				// Any other priority value leaves the list in filter order, so the first remaining
				// building is used.
				default:
					break;
				case BattleAIDefine.MoveToBuildingPriority.hp:
					// Sorts by HP in the configured order. Any other Order value makes every pair
					// compare equal, so the first element is whatever the sort leaves there.
					filterList.Sort(delegate (BattleModel.BattleBuildingModel a, BattleModel.BattleBuildingModel b)
					{
						switch (this.buildingPriorityOrder)
						{
							case BattleAIDefine.Order.ascend:
								return a.ParameterModel.HP - b.ParameterModel.HP;
							case BattleAIDefine.Order.descend:
								return b.ParameterModel.HP - a.ParameterModel.HP;
							default:
								return 0;
						}
					});
					break;
				case BattleAIDefine.MoveToBuildingPriority.distance:
					filterList.Sort(delegate (BattleModel.BattleBuildingModel a, BattleModel.BattleBuildingModel b)
					{
						// Squared distances are rounded to ints before comparing, so buildings
						// whose squared distances round to the same value tie.
						int sortA = Mathf.RoundToInt(Vector3.SqrMagnitude(a.Position - myPosition));
						int sortB = Mathf.RoundToInt(Vector3.SqrMagnitude(b.Position - myPosition));
						switch (this.buildingPriorityOrder)
						{
							case BattleAIDefine.Order.ascend:
								return sortA - sortB;
							case BattleAIDefine.Order.descend:
								return sortB - sortA;
							default:
								return 0;
						}
					});
					break;
			}

			return filterList[0];
		}
	}

}
