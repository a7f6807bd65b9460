/*
 * Sends one hero out of a building once per task run. OnAwake fixes the hero order, sortie
 * priority and building priority, drawing concrete values for any that are set to random, and
 * caches the battalion. OnUpdate picks a hero and a building, rejecting a building that is still
 * producing or a pair that the hero's battalion refuses. It then issues a HeroSortieCommand and a
 * ForceMoveCommand to the building's sortie position.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// 英雄の部隊を出撃する
	/// </summary>
	[TaskCategory("AoE"),
		TaskDescription("英雄の部隊を出撃する")]
	public class SortieHero : AoEAction
	{
		[SerializeField]
		private List<Sisters.SoldierCategory> soldierCategoryFilter;	//部隊のカテゴリーの指定。

		public BattleAIDefine.Order order;
		public BattleAIDefine.SortiePriority sortiePriority;
		public BattleAIDefine.SortieBuildingPriority sortieBuidingPriority;

		/// <summary>
		/// Resolved copies of the public settings; OnUpdate uses these, not the public fields.
		/// </summary>
		private BattleAIDefine.Order orderType;
		private BattleAIDefine.SortiePriority sortiePriorityType;
		private BattleAIDefine.SortieBuildingPriority sortieBuidingPriorityType;
		private BattleModel.BattleBattalionModel battalionModel;


		/// <summary>
		/// タスク起動時に一度だけ呼ばれます。
		/// </summary>
		public override void OnAwake ()
		{
			// Init runs only here, so a random choice stays fixed for the task's lifetime rather
			// than being redrawn on each start.
			this.Init ();
			base.OnAwake ();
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

			if (battalionModel == null)
			{
				return TaskStatus.Failure;
			}

			//-------------------
			// 出撃対象の抽出
			BattleModel.BattleHeroModel heroModel = this.battalionModel.PickupSortieHeroModel( this.orderType, this.sortiePriorityType, this.soldierCategoryFilter );
			if (heroModel == null)
			{
				return TaskStatus.Failure;
			}
			
			//-------------------
			// 出撃場所の抽出
			BattleModel.BattleBuildingModel building = this.battalionModel.PickupSortieBuilding( BattleAIDefine.SortieObject.hero, this.sortieBuidingPriorityType );
			if ( building == null || building.ProductingObject != null )
			{
				return TaskStatus.Failure;
			}

			//-------------------
			// 出撃できるか最終チェック
			BattleModel.BattleBattalionModel heroBattalionModel = BattleModel.BattleBattalionModel.Get( heroModel.GroupId );
			// The check uses the battalion looked up from the hero's own GroupId, with both the
			// hero's and the building's model keys.
			if ( !heroBattalionModel.CanSortieHero( heroModel.ModelKey, building.ModelKey ) )
			{
				return TaskStatus.Failure;
			}

			//-------------------
			// 出撃する
			new Battle.HeroSortieCommand( heroModel, building );

			//-------------------
			// 出撃場所へ移動命令とする 出撃場所の座標が建物の表示座標とずれている前提
			Battle.ForceMoveCommand moveCmd = new Battle.ForceMoveCommand( heroModel );
			moveCmd.TargetPosition = building.SortiePosition;

			this.IsComplete = true;

			return this.CheckRunning( TaskStatus.Success );
		}


		private void Init()
		{
			if( this.order == BattleAIDefine.Order.random )
			{
				// Random.Range with int bounds excludes the upper bound, so this draws 0 or 1 and
				// casts it to Order. The sortie priority draws 0 to 4 and the building priority
				// draws 0 to 2 in the same way.
				this.orderType = ( BattleAIDefine.Order )UnityEngine.Random.Range( 0, 2 );
			}
			else
			{
				this.orderType = this.order;
			}

			if( this.sortiePriority == BattleAIDefine.SortiePriority.random )
			{
				this.sortiePriorityType = ( BattleAIDefine.SortiePriority )UnityEngine.Random.Range( 0, 5 );
			}
			else
			{
				this.sortiePriorityType = this.sortiePriority;
			}

			if( this.sortieBuidingPriority == BattleAIDefine.SortieBuildingPriority.random )
			{
				this.sortieBuidingPriorityType = ( BattleAIDefine.SortieBuildingPriority )UnityEngine.Random.Range( 0, 3 );
			}
			else
			{
				this.sortieBuidingPriorityType = this.sortieBuidingPriority;
			}
		}
	}
}
