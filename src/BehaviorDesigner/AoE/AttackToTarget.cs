/*
 * Attacks the chosen target, measuring the search distance from the executing unit itself.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE"), TaskDescription("攻撃対象を選んで攻撃する。攻撃対象と離れている場合は対象まで移動して攻撃する。")]
	public class AttackToTarget : AttackToBase
	{
		protected override BattleModel.BattleBasicModel DistanceBaseModel { get { return this.Executor.ModelAdaptor.BattleDataModel; } }
	}
}
