/*
 * Gates its children on the executor hero's skill ID matching the configured list.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;
	using System.Collections.Generic;
	using BattleModel;

	/// <summary>
	/// Inspectorで指定したスキルのIDと英雄のスキルIDが一致すれば、このComposite以下のタスクを処理する。
	/// </summary>
	[TaskDescription("Inspectorで指定したスキルのIDと英雄のスキルIDが一致すれば、このComposite以下のタスクを処理する。指定したスキルのIDと英雄のスキルIDが一致してない場合はこのComposite以下のタスクを処理しない。"),
		TaskIcon("{SkinColor}SequenceIcon.png"),
		TaskCategory("AoE")]
	public class SwitchSkillID : AoESwitch
	{
		[SerializeField]
		private List<int> skillId;

		private BattleHeroParameterModel heroParam;


		public override void OnAwake ()
		{
			base.OnAwake ();
			// The executor's model must be a hero; otherwise heroModel is null and reading
			// HeroParam fails.
			BattleModel.BattleHeroModel heroModel = this.ExecutorModel as BattleModel.BattleHeroModel;
			this.heroParam = heroModel.HeroParam;
		}


		protected override bool CheckExecute()
		{
			if (this.heroParam.SkillID <= 0)
			{
				// スキルIDを持たない
				return false;
			}

			bool isResult = true;
			// A null list accepts any positive skill ID, and an empty list accepts none. A list of
			// 101 and 102 accepts a hero with skill 102.
			if (this.skillId != null && !this.skillId.Contains( this.heroParam.SkillID  ))
			{
				isResult = false;
			}
			
			return isResult;
		}
	}
}
