/*
 * Base composite for conditional subtrees. Subclasses override CheckExecute, and CanExecute
 * combines that test with a flag that allows one child run per pass. OnUpdate reports Success or
 * Failure from the result recorded by the last CanExecute call. OnAwake caches the parent
 * DisplayObject and its battle model for subclasses, OnChildExecuted closes the flag and OnEnd
 * reopens it.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;

    /// <summary>
    /// サブツリーを分岐して実行するためのスーパークラス
    /// 以下の条件を満たすと一周する
    ///  ・このノードの実行を終了するとき
    ///  ・子ノードの実行が完了したとき
    ///  ・return値が最後まで実行された分岐先の値になる。
    /// </summary>
    public abstract class AoESwitch : BehaviorDesigner.Runtime.Tasks.Composite
	{
		protected Battle.DisplayObject Executor
		{
			get;
			private set;
		}

		protected BattleModel.BattleBasicModel ExecutorModel
		{
			get;
			private set;
		}
		
		private int currentChildIndex;			// サブツリー実行中に他ツリーへ切り替わった際に続きから子を実行するかのチェック用
		/// <summary>
		/// Starts false and becomes true only in OnEnd, so CanExecute returns false until the
		/// composite has ended once.
		/// </summary>
		private bool canExecution;				// 切り替え判定は1フレーム1回のみ
		private bool isFrameExecuteResult;		// 切り替え判定を実施せずにOnUpdate関数で判定したい類のもの


		/// <summary>
		/// CanExecuteとかOnEndがOnAwake前に呼ばれることがあるので気をつける…
		/// </summary>
		public override void OnAwake ()
		{
			this.Executor = base.transform.parent.GetComponent<Battle.DisplayObject>();
			// Needs a DisplayObject on the parent transform; without one this line fails before
			// ExecutorModel is set.
			this.ExecutorModel = this.Executor.ModelAdaptor.BattleDataModel;
		}


		/// <summary>
		/// 子の実行を許可しても良いか判定(ここでfalseを返すとこのノード以下は実行しない)
		/// </summary>
		/// <returns></returns>
		public override bool CanExecute()
		{
			if (this.CheckExecute())
			{
				// The recorded result always equals what CanExecute returns, so OnUpdate gives
				// Success only when the condition held and a child run was still allowed.
				this.isFrameExecuteResult = canExecution;
				return this.canExecution;
			}

			this.isFrameExecuteResult = false;
			return this.isFrameExecuteResult;
		}


		/// <summary>
		/// 判定の結果を返す
		/// </summary>
		/// <returns></returns>
		public override TaskStatus OnUpdate()
		{
			return this.isFrameExecuteResult ? TaskStatus.Success : TaskStatus.Failure;
		}


		/// <summary>
		/// 途中からの実行に何か必要であればそのIndexを返す
		/// </summary>
		/// <returns></returns>
		public override int CurrentChildIndex()
		{
			return this.currentChildIndex;
		}


		/// <summary>
		/// 子が実行された瞬間に呼ばれる
		/// （次回からCanExecuteを呼んでもらえるように渡すための設定を行う）
		/// </summary>
		/// <param name="childStatus"></param>
		public override void OnChildExecuted(TaskStatus childStatus)
		{
			this.canExecution = false;
		}


		/// <summary>
		/// パラレルセレクターで途中実行時のみ呼ばれる。次回からの子の実行場所
		/// </summary>
		/// <param name="childIndex"></param>
		public override void OnConditionalAbort(int childIndex)
		{
			this.currentChildIndex = childIndex;
		}


		/// <summary>
		/// 後始末
		/// </summary>
		public override void OnEnd()
		{
			this.canExecution = true;
		}


		/// <summary>
		/// 判定の種類がバリエーションが必要な場合に必要になる
		/// </summary>
		protected virtual bool CheckExecute()
		{
			return true;
		}
    }
}
