/*
 * Sends targetSignal to the count heroes nearest to or farthest from the battalion's position.
 * Heroes already carrying the signal use up slots first. Sortying heroes outside ignoreDistance
 * are then collected from the battalion and, for an enemy battalion in a campaign, from its
 * reinforcements. The list is sorted by distance and cut to the remaining slots, and after a send
 * IsComplete makes later updates only wait out runningTime.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;
	using BehaviorDesigner.Runtime.Tasks;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// 本拠地から近い or 遠い順にn体の英雄にシグナルを送信する。
	/// ignore distanceに0より大きな値を入力するとその距離以内にいる英雄は無視します。
	/// </summary>
	[TaskDescription("本拠地から近い or 遠い順にn体の英雄にシグナルを送信する。ignore distanceに0より大きな値を入力するとその距離以内にいる英雄は無視します。"),
		TaskCategory("AoE")]
	public class SetSignalToGarrisonDistanceHero : AoEAction
	{
		[SerializeField]
		private BattleAIDefine.AISignal targetSignal;

		[SerializeField]
		private BattleAIDefine.DistanceType distanceType;

		[SerializeField]
		private int count;

		[SerializeField]
		private float ignoreDistance;

		private BattleModel.BattleBattalionModel battalionModel;

		private string modelKey;

		private float ignoreDistanceSqr;


		/// <summary>
		/// タスク起動時に一度だけ呼ばれます。
		/// </summary>
		public override void OnAwake ()
		{
			base.OnAwake ();
			this.battalionModel = base.Executor.ModelAdaptor.BattleDataModel as BattleModel.BattleBattalionModel;
			this.modelKey = this.battalionModel.ModelKey;
			// Squared once here so the per-hero check can compare squared magnitudes; the value is
			// recomputed only when OnAwake runs.
			this.ignoreDistanceSqr = this.ignoreDistance * this.ignoreDistance;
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
			
			//-----------------
			int searchCount = this.count;	// [MEMO] 無駄な計算を避けるため、数を先に減らしていくようにする
			List<BattleModel.BattleHeroModel> lastListPickup = new List<BattleModel.BattleHeroModel>();

			//-----------------
			// ソート対象の英雄を抽出
			BattleModel.BattleHeroModel[] heroes = this.battalionModel.Heroes;
			this.PickupSendTargets( this.battalionModel.Heroes, ref searchCount, lastListPickup );

			// 増援軍を考慮する場合
			if ( this.battalionModel.IsEnemyGroup()
				&& searchCount > 1
				&& DataModel.BattleCondition.IsCampaign // メインストーリーは増援を出撃させない
				&& this.battalionModel.ReinforcementHeroes != null )
			{
				this.PickupSendTargets( this.battalionModel.ReinforcementHeroes, ref searchCount, lastListPickup );
			}

			//-----------------
			// 対象全部選択出来ていない。
			if ( searchCount < 1 )
			{
				return TaskStatus.Failure;
			}

			//-----------------
			// ソートする。
			Vector3 basePos = battalionModel.Position;
			// Keys are squared distances scaled by 100 and floored: with a at 4 and b at 9, Short
			// gives -500 and puts a first, while the other type gives +500.
			lastListPickup.Sort( (BattleModel.BattleHeroModel a, BattleModel.BattleHeroModel b) => {
				float aDist = Vector3.SqrMagnitude( a.Position - basePos );
				float bDist = Vector3.SqrMagnitude( b.Position - basePos );
				if ( this.distanceType == BattleAIDefine.DistanceType.Short )
				{
					return Mathf.FloorToInt( (aDist - bDist) * 100f );
				}
				else
				{
					return Mathf.FloorToInt( (bDist - aDist) * 100f );
				}
			} );

			//-----------------
			// ソートした中で必要な数までの配列に変更する。
			List<BattleModel.BattleHeroModel> targetList = new List<BattleModel.BattleHeroModel>();
			// Keeps the first searchCount entries; fewer remain when not enough heroes qualified.
			for ( int i = 0, count = lastListPickup.Count; i < count; ++i )
			{
				if ( i == searchCount )
				{
					break;
				}
				targetList.Add( lastListPickup[ i ] );
			}

			//-----------------
			// シグナルを送信する。
			if ( targetList.Count == 0 )
			{
				return TaskStatus.Failure;
			}

			for ( int i = 0, count = targetList.Count; i < count; ++i )
			{
				targetList[ i ].SetOnSignal( this.targetSignal );
			}

			this.IsComplete = true;

			return this.CheckRunning( TaskStatus.Success );
		}


		/// <summary>
		/// 部隊のうち出撃中の英雄の中から対象となる英雄を選択する
		/// </summary>
		/// <param name="heroeModels">判定対象</param>
		/// <param name="sendCount">抽出数</param>
		/// <param name="pickups">抽出結果</param>
		private void PickupSendTargets( BattleModel.BattleHeroModel[] heroeModels, ref int sendCount, List<BattleModel.BattleHeroModel> pickups )
		{
			// Example: count 3, with hero A already signalled and B, C and D sortying outside
			// ignoreDistance. A brings sendCount to 2, B, C and D are added, and the sort later
			// keeps two of them. Once sendCount reaches 0 the scan stops, even partway through the
			// array.
			for ( int i = 0, count = heroeModels.Length; i < count; ++i )
			{
				BattleModel.BattleHeroModel heroModel = heroeModels[ i ];
				if ( heroModel == null )
				{
					continue;
				}

				// 英雄が指定のシグナルであれば除外する
				if ( heroModel.IsOnSignal( this.targetSignal ) )
				{
					sendCount--;
					if ( sendCount != 0 )
					{
						continue;
					}
				}

				if ( sendCount == 0 )
				{
					// 除外してカウントが0になったら出撃済みだった。
					return;
				}

				if ( !heroModel.IsSortying() )
				{
					continue;
				}

				// 近くの英雄は除外する指定がされているか？
				if (this.ignoreDistance > 0f && Vector3.SqrMagnitude(heroModel.Position - this.battalionModel.Position) <= this.ignoreDistanceSqr)
				{
					continue;
				}

				// リストアップする
				pickups.Add( heroModel );
			}
		}
	}
}
