/*
 * Behavior-tree action that switches an AoE branch once and then reports success on every later
 * update. OnAwake caches the battle model. OnStart picks the Behavior whose group number
 * identifies the branch set. OnUpdate passes the model, that group and the target branch number to
 * AoEBranchManager.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using BattleModel;

namespace BehaviorDesigner.AoE {
	[TaskCategory ( "AoE" )]
	[TaskDescription ( ( "指定のAoEBranchを切り替えます。" ) )]
	public class AoEBranchSelector : AoEAction {

		/** 切り替え先のブランチ番号 */
		public int switchBranchNo;

		/** BattleModel */
		private BattleBasicModel model;

		/** Behavior */
		private Behavior behavior;

		public override void OnAwake ( ) {
			base.OnAwake ( );
			model = Executor.ModelAdaptor.BattleDataModel;
		}

		public override void OnStart ( ) {
			base.OnStart ( );
			// ブランチ切り替え先のBehaviorのGroup番号を取得する為、Behaviorを取得しておく
			// Behaviorが指定されていなかったら、自分自身に設定されているBehaviorを指定する
			if ( this.behavior == null ) {
				Behavior[] behaviors = this.gameObject.GetComponents<Behavior> ( );
				foreach ( var b in behaviors ) {
					if ( BehaviorManager.instance.IsBehaviorEnabled ( b ) ) {
						// With several enabled Behavior components, the last one found wins.
						this.behavior = b;
					}
				}
			}
		}

		public override TaskStatus OnUpdate ( ) {
			if ( IsComplete ) {
				return CheckRunning ( TaskStatus.Success );
			}
			// Without an enabled Behavior no switch happens, yet the task still completes with
			// success.
			if ( behavior != null ) {
				AoEBranchManager.SwitchBranch ( model , behavior.Group , switchBranchNo );
			}
			IsComplete = true;
			return CheckRunning ( TaskStatus.Success );
		}
	}
}
