/*
 * Base for AoE action tasks. OnAwake resolves the DisplayObject on the parent transform as
 * Executor, and OnStart stamps the battle timer and clears IsComplete. Subclasses pass their
 * result through CheckRunning, so the task keeps reporting Running until runningTime seconds of
 * battle time have passed since it started.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;

    /// <summary>
    /// 味方AIのタスクのスーパークラスです
    /// </summary>
    public class AoEAction : BehaviorDesigner.Runtime.Tasks.Action
	{
		protected Battle.DisplayObject Executor
		{
			get;
			private set;
		}

		protected bool IsComplete
		{
			get;
			set;
		}

		[SerializeField]
		private float runningTime;
		private float startTime;


		/// <summary>
		/// タスク起動時に一度だけ呼ばれます。
		/// </summary>
		public override void OnAwake ()
		{
			this.Executor = base.transform.parent.GetComponent<Battle.DisplayObject>();

		}


		/// <summary>
		/// タスク開始時に呼ばれます。
		/// </summary>
		public override void OnStart ()
		{
			this.startTime = BattleModel.BattleTimer.elapsedTime;
			this.IsComplete = false;
		}


		/// <summary>
		/// 実行時間がinspectorで入力されている場合は、処理を退避しておく
		/// </summary>
		/// <param name="originalStatus">成功/失敗</param>
		/// <returns>実行結果</returns>
		protected TaskStatus CheckRunning( TaskStatus originalStatus )
		{
			// Example: with runningTime 2 and startTime 10, elapsed 11 gives Running (10 > 9) and
			// elapsed 12 or later gives the original status; with runningTime 0 the original
			// status is returned at once.
			if ( this.startTime > ( BattleModel.BattleTimer.elapsedTime - this.runningTime ) )
			{
				return TaskStatus.Running;
			}
			return originalStatus;
		}
	}
}
