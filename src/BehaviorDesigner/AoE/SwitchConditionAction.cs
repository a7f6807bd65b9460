/*
 * Lets its children run only while the AI action id of the current win/lose condition equals
 * actionId.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;

	/// <summary>
	/// 現在進行中の勝敗条件のうちPriorityが高いもののActionIdを満たしていると次へ
	/// </summary>
	[TaskIcon("{SkinColor}SequenceIcon.png"),
		TaskDescription("現在進行中の勝敗条件のうちPriorityが高いもののActionIdを満たしていると次へ"),
		TaskCategory("AoE")]
	public class SwitchConditionAction : AoESwitch
	{
		[SerializeField]
		private int actionId = 0;

		/// <summary>
		/// Replaces the base CanExecute, so neither CheckExecute nor the base run flag affects this
		/// test.
		/// </summary>
		public override bool CanExecute()
		{
			bool isResult = ( this.actionId == BattleModel.BattleWinLoseConditionModel.GetCurrentAiActionId() );

			return isResult;
		}
	}
}
