/*
 * Sends targetSignal to every sortying hero of the executor's battalion, and also to reinforcement
 * heroes when the battalion is an enemy group in a campaign. It fails when no hero qualifies.
 * Otherwise it sets IsComplete, so later updates until the task restarts return Success after
 * runningTime without sending again.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;
	using System.Collections.Generic;

	/// <summary>
	/// 出撃中の英雄のAIシグナルをInspectorで指定するシグナルに変更する。
	/// </summary>
	[TaskDescription("出撃中の英雄のAIシグナルをInspectorで指定するシグナルに変更する。"),
		TaskCategory("AoE")]
	public class SetSignalToSortyingHero : AoEAction
	{
		[SerializeField]
		private BattleAIDefine.AISignal targetSignal;

		private BattleModel.BattleBattalionModel battalionModel;


		/// <summary>
		/// タスク起動時に一度だけ呼ばれます。
		/// </summary>
		public override void OnAwake ()
		{
			base.OnAwake ();
			// The executor's model must be a battalion; the as cast leaves battalionModel null
			// otherwise.
			this.battalionModel = base.Executor.ModelAdaptor.BattleDataModel as BattleModel.BattleBattalionModel;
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

			List<BattleModel.BattleHeroModel> lastListPickup = new List<BattleModel.BattleHeroModel>();
			
			//-----------------
			// ソート対象の英雄を抽出
			BattleModel.BattleHeroModel[] heroes = this.battalionModel.Heroes;
			for ( int i = 0, count = heroes.Length; i < count; ++i )
			{
				BattleModel.BattleHeroModel heroModel = heroes[ i ];
				if ( heroModel == null )
				{
					continue;
				}

				if ( heroModel.IsSortying() )
				{
					lastListPickup.Add( heroModel );
				}
			}

			// 増援軍を考慮する場合
			BattleModel.BattleHeroModel[] reinforcements = this.battalionModel.ReinforcementHeroes;
			// A null reinforcement array, and null slots in either array, are skipped.
			if ( this.battalionModel.IsEnemyGroup()
				&& DataModel.BattleCondition.IsCampaign	// メインストーリーは増援を出撃させない
				&& reinforcements != null )
			{
				for ( int i = 0, count = reinforcements.Length; i < count; ++i )
				{
					BattleModel.BattleHeroModel heroModel = reinforcements[ i ];
					if ( heroModel == null )
					{
						continue;
					}

					if ( heroModel.IsSortying() )
					{
						lastListPickup.Add( heroModel );
					}
				}
			}
			
			//-----------------
			// 対象全部選択出来ていない。
			if ( lastListPickup.Count == 0 )
			{
				return TaskStatus.Failure;
			}

			//-----------------
			// シグナルを送信する。
			lastListPickup.ForEach( (hero) =>
			{
				hero.SetOnSignal( this.targetSignal );
			} );

			this.IsComplete = true;

			return this.CheckRunning( TaskStatus.Success );
		}
	}
}
