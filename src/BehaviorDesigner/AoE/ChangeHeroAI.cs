/*
 * Switches the executing hero to another AI tree group once, then reports success. Executors that
 * are not heroes fail.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE"), TaskDescription("指定のAITreeに変更する(HeroAI以外で使用した場合は特に動作しない)")]
	public class ChangeHeroAI : AoEAction
	{
		[SerializeField]
		private Battle.Hero.HeroAIGroupID aiGroup;

		private Battle.Hero actionHero = null;

		private bool isComplete = false;

		public override void OnAwake()
		{
			base.OnAwake();
			// actionHero stays null for any executor that is not a Battle.Hero.
			if (Executor != null && Executor is Battle.Hero)
			{
				actionHero = this.Executor as Battle.Hero;
			}
		}

		public override void OnStart()
		{
			base.OnStart();
			isComplete = false;
		}

		public override TaskStatus OnUpdate()
		{
			// Once the switch is done, later updates just report success.
			if (IsComplete) { return this.CheckRunning(TaskStatus.Success); }
			if (actionHero == null) { return TaskStatus.Failure; }

			// The switch happens in the same update that first finds a hero.
			actionHero.ChangeHeroAI(aiGroup);
			isComplete = true;

			return this.CheckRunning(TaskStatus.Success);
		}
	}
}
