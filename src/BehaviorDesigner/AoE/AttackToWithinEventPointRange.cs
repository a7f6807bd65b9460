/*
 * Attacks around the first event point on the map, searching as the base class does and keeping
 * targets only while one stays within chase range of that point. If the map has no event point,
 * OnAwake returns before the base setup runs and every update fails.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{

	[TaskCategory("AoE"), TaskDescription("イベントポイントからの距離を見た攻撃する。攻撃対象と離れている場合は対象まで移動して攻撃する。")]
	public class AttackToWithinEventPointRange : AttackToBase
	{
		[SerializeField] float maxChaseDistance = -1f;

		protected override BattleModel.BattleBasicModel DistanceBaseModel { get { return null; } }

		Vector3 eventPointPos;
		bool isSettingEventPoint;

		public override void OnAwake()
		{
			// Only the first event point found is used.
			List<Battle.BattleMapObjectPlacement> cluster = Battle.BattleMapObjectPlacement.GetList(Battle.BattleMapObjectPlacement.MapObjectType.EventPoint);
			if (cluster == null || cluster.Count == 0)
			{
				isSettingEventPoint = false;
				return;
			}
			isSettingEventPoint = true;
			eventPointPos = cluster[0].Position;

			base.OnAwake();
			// Raises the chase limit to at least EnemySearchDistance when both are set.
			if (this.EnemySearchDistance > -1f && -1f < this.maxChaseDistance && this.maxChaseDistance < this.EnemySearchDistance) { this.maxChaseDistance = this.EnemySearchDistance; }
		}

		public override TaskStatus OnUpdate()
		{
			if (!isSettingEventPoint) { return TaskStatus.Failure; }
			return base.OnUpdate();
		}

		protected override bool SearchTargets()
		{
			BattleModel.BattleBasicModel battleModel = this.Executor.ModelAdaptor.BattleDataModel;
			// Searches without a base distance filter, then drops all targets when none is within
			// maxChaseDistance of the event point.
			base.SearchTargets();
			if (battleModel.AttackTargets.Count > 0 && this.EnemySearchDistance > -1)
			{
				List<BattleModel.BattleBasicModel> results = battleModel.AttackTargets.FindAll(target =>
				{
					return target.CheckDistance(this.eventPointPos, maxChaseDistance);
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
			return battleModel.AttackTargets.Count > 0;
		}
	}
}
