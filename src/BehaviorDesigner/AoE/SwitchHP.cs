/*
 * Gates its children on the executor's HP percentage, compared against percent with the chosen
 * compareType.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;
	using Sisters;

	/// <summary>
	/// Inspectorで指定したHPの状態であれば、このComposite以下のタスクを処理する。
	/// 指定したHPの状態でない場合はこのComposite以下のタスクを処理しない。
	/// </summary>
	[TaskCategory("AoE"),
		TaskIcon("{SkinColor}SequenceIcon.png"),
		 TaskDescription("Inspectorで指定したHPの状態であれば、このComposite以下のタスクを処理する。指定したHPの状態でない場合はこのComposite以下のタスクを処理しない。")
	]
	public class SwitchHP : AoESwitch
	{
		[SerializeField]
		private BattleAIDefine.CompareType compareType;
		
		[SerializeField]
		private float percent;


		protected override bool CheckExecute()
		{
			float hpPerc = ( float )this.ExecutorModel.HPPercent;
			// The executor's HP is the first operand and percent the second, so percent must use
			// the same scale as HPPercent.
			bool isResult = Battle.AI.BattleAIUtility.Compare<float>( hpPerc, this.percent, this.compareType );

			return isResult;
		}
	}

}
