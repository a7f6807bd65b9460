/*
 * Attacks targets near the executor group's garrison. The base search distance is measured from
 * the garrison, and held targets are kept only while one is within chase range of it. Targets that
 * have died are pruned before each check.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE"), TaskDescription("本拠地からの距離を見た攻撃する。攻撃対象と離れている場合は対象まで移動して攻撃する。")]
	public class AttackToWithinGarrisonRange : AttackToBase
	{
		[SerializeField] float maxChaseDistance = -1f;

		BattleModel.BattleGarrisonModel garrison;

		protected override BattleModel.BattleBasicModel DistanceBaseModel { get { return this.garrison; } }

		public override void OnAwake()
		{
			base.OnAwake();
			this.garrison = BattleModel.BattleGarrisonModel.Get(this.Executor.ModelAdaptor.GroupId);
			// Raises the chase limit to at least EnemySearchDistance when both are set.
			if (this.EnemySearchDistance > -1f && -1f < this.maxChaseDistance && this.maxChaseDistance < this.EnemySearchDistance) { this.maxChaseDistance = this.EnemySearchDistance; }
		}

		protected override bool SearchTargets()
		{
			BattleModel.BattleBasicModel battleModel = this.Executor.ModelAdaptor.BattleDataModel;
			// Walks backwards so dead targets can be removed in place, each one first released
			// from its fire list.
			for (int i = battleModel.AttackTargets.Count - 1; i > -1; i--)
			{
				if (battleModel.AttackTargets[i].ParameterModel.IsDead)
				{
					battleModel.AttackTargets[i].RemoveFromFireEnemies(battleModel);
					battleModel.AttackTargets.RemoveAt(i);
				}
			}
			// While a limit is set and some held target is still within chase range of the
			// garrison, the current targets are kept without a new search. Otherwise they are
			// released and a fresh search runs.
			if (battleModel.AttackTargets.Count > 0 && this.EnemySearchDistance > -1)
			{
				List<BattleModel.BattleBasicModel> results = battleModel.AttackTargets.FindAll(target =>
				{
					return target.CheckDistance(this.garrison, maxChaseDistance);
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
	}
}
