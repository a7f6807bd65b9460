/*
 * Gates its children on whether the executor's model currently carries targetSignal, and the base
 * class still allows only one child run per pass.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;

	/// <summary>
	/// Inspectorで指定したシグナルであれば、このComposite以下のタスクを処理する。
	/// 指定したシグナルでない場合はこのComposite以下のタスクを処理しない。
	/// </summary>
	[
		TaskCategory("AoE"),
		TaskIcon("{SkinColor}SequenceIcon.png"),
		 TaskDescription("Inspectorで指定したシグナルであれば、このComposite以下のタスクを処理する。指定したシグナルでない場合はこのComposite以下のタスクを処理しない。")
	]
	public class SwitchSignal : AoESwitch
	{
		[SerializeField]
		private BattleAIDefine.AISignal targetSignal;

		protected override bool CheckExecute()
		{
			bool isResult = this.ExecutorModel.IsOnSignal( this.targetSignal );

			return isResult;
		}
	}
}
