/*
 * Attacks as the base task does, measuring distance from the executor, but picks targets of the
 * player group type rather than enemies.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE"), TaskDescription("混乱状態で敵味方問わず攻撃する。")]
	public class ConfuseAttack : AttackToBase
	{
		protected override BattleModel.BattleBasicModel DistanceBaseModel { get { return this.Executor.ModelAdaptor.BattleDataModel; } }
		protected override BattleAIDefine.AttackTargetGroupType AttackTargetGroupType { get { return BattleAIDefine.AttackTargetGroupType.player; } }
	}
}
