/*
 * A composite that runs one of its children per pass and moves on to the next child only when told
 * to through AoEBranchManager. On start it registers itself under the battle model of the parent
 * DisplayObject and the group of the enabled Behavior on its GameObject. The runner then reads
 * CurrentChildIndex to choose the child, and CanExecute lets at most one child run before OnEnd
 * reopens it. SwitchBranch advances the index for later passes.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.AoE;

namespace BehaviorDesigner.AoE
{
	/// <summary>
	/// 子にタスクを２つ持たせ、基本は左側のタスクを実行します。
	/// 別Actionで切り替え命令がきたら次から反対側を実行します。
	/// </summary>
	[TaskCategory("AoE"),
		TaskDescription("子にタスクを２つ持たせ、基本は左側のタスクを実行します。別Actionで切り替え命令がきたら次から反対側を実行します。")]
	public class AoEBranch : BehaviorDesigner.Runtime.Tasks.Composite
	{
		public int BranchNo
		{
			get { return this.branchNo; }
		}

		[SerializeField]
		private int branchNo;	// 切り替えで特定する用

		/// <summary>
		/// The index persists across passes and only SwitchBranch and OnConditionalAbort change it,
		/// so the chosen side sticks until it is switched.
		/// </summary>
		private int currentChildIndex;	// サブツリー実行中に他ツリーへ切り替わった際に続きから子を実行するかのチェック用
		private bool canExecution;
		private BehaviorDesigner.Runtime.Behavior[] behavior;
		private Battle.DisplayObject displayObject;

		
		public override void OnAwake ()
		{
			// このGameObjectにつけられているBehaviorTreeコンポーネントをすべて取得
			this.behavior = this.gameObject.transform.GetComponents<BehaviorDesigner.Runtime.Behavior>();
			this.displayObject = gameObject.transform.parent.GetComponent<Battle.DisplayObject>();
		}
		

		/// <summary>
		/// 開始時に、動いているBehaviorを探し、そのグループ番号でブランチを登録する。
		/// </summary>
		public override void OnStart ()
		{
			BehaviorDesigner.Runtime.Behavior activeBehavior = null;
			foreach (BehaviorDesigner.Runtime.Behavior behavior in this.behavior)
			{
				// If several Behaviors on this GameObject are enabled, the last one in component
				// order is the one used.
				if (BehaviorDesigner.Runtime.BehaviorManager.instance.IsBehaviorEnabled(behavior))
				{
					activeBehavior = behavior;
				}
			}
			// Without an enabled Behavior or a parent DisplayObject the branch is never
			// registered, and SwitchBranch cannot reach it.
			if( activeBehavior == null || this.displayObject == null )
			{
				return;
			}
			
			// ブランチの登録
			AoEBranchManager.AddBranch( this.displayObject.ModelAdaptor.BattleDataModel, activeBehavior.Group, this );
		}


		/// <summary>
		/// 子の実行を許可しても良いか判定(ここでfalseを返すとこのノード以下は実行しない)
		/// </summary>
		/// <returns></returns>
		public override bool CanExecute()
		{
			return this.canExecution;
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
		public override void OnChildExecuted( TaskStatus childStatus )
		{
			// Closes the gate after one child has run, so the rest of this pass runs no further
			// child.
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
		/// ブランチの切り替え
		/// </summary>
		public void SwitchBranch()
		{
			this.currentChildIndex++;
			// Wraps around the child count, so with two children the index goes 0, 1, 0; the
			// composite must have at least one child.
			this.currentChildIndex = this.currentChildIndex % children.Count;
		}
	}
}
