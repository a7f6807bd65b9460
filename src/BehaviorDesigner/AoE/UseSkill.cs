/*
 * Issues a UseSkillCommand for the executor hero once per run, when its skill is usable and has a
 * target.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;

	/// <summary>
	/// 英雄のスキルを使用する
	/// </summary>
	[TaskCategory("AoE"),
		TaskDescription("英雄のスキルを使用する")]
	public class UseSkill : AoEAction
	{
		private BattleModel.BattleHeroModel heroModel;


		/// <summary>
		/// タスク起動時に一度だけ呼ばれます。
		/// </summary>
		public override void OnAwake ()
		{
			base.OnAwake();
			this.heroModel = base.Executor.ModelAdaptor.BattleDataModel as BattleModel.BattleHeroModel;
        }


		/// <summary>
		/// 毎フレーム呼ばれます
		/// </summary>
		/// <returns> 処理結果</returns>
		public override TaskStatus OnUpdate()
		{
			if (IsComplete)
			{
				return this.CheckRunning( TaskStatus.Success );
			}

			if (heroModel == null)
			{
				return TaskStatus.Failure;
			}

			// スキルの使用
			if (!IsComplete && heroModel.CanUseSkill())
			{
				// With no valid target the task reports Success without marking completion, so the
				// next update tries again; a skill that cannot be used yields Failure instead.
				if (!heroModel.EnableSkillTarget())
				{	
					return this.CheckRunning( TaskStatus.Success );
				}
				
				// 使用！
				new Battle.UseSkillCommand( this.heroModel );
				// From here on, later updates skip the command and only wait out runningTime.
				this.IsComplete = true;
			}

			if (IsComplete)
			{
				return this.CheckRunning( TaskStatus.Success );
			}

			return TaskStatus.Failure;
		}
	}
}
