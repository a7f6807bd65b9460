/*
 * A composite that runs one of its two children per pass, chosen at random. OnStart draws a value
 * and selects the right child when the draw exceeds successProbability. OnChildExecuted closes
 * CanExecute after that child, and OnEnd restores index 0 and reopens the gate for the next pass.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using System;

namespace BehaviorDesigner.AoE
{
	/// <summary>
	/// 子にActionを2つ持たせ、SuccessProbabilityに0〜1の数値を入力すると、
	/// この確率で左側のタスクが、残りの確率で右側のタスクが実行される。
	/// その後、実行したタスクのSuccess/Failureを返す
	/// </summary>
	[TaskDescription("子にActionを2つ持たせ、SuccessProbabilityに0〜1の数値を入力すると、この確率で左側のタスクが、残りの確率で右側のタスクが実行される。その後、実行したタスクのSuccess/Failureを返す"),
	 TaskCategory("AoE")]
	public class AoERandom : BehaviorDesigner.Runtime.Tasks.Composite
	{
		[SerializeField]
		private int seed;	// デバッグ用

		[SerializeField]
		private bool useSeed;	// デバッグ用

		private int currentChildIndex;	// サブツリー実行中に他ツリーへ切り替わった際に続きから子を実行するかのチェック用
		[SerializeField]
		private float successProbability = 0.5f;	// 0から1.0fまで
		private bool isFirstExecution = true;
		

		// 子はちょうど2つ必要
		public override void OnAwake()
		{
			if (useSeed)
			{
				// Sets the global UnityEngine.Random seed, which also makes every other user of
				// that generator reproducible.
				UnityEngine.Random.seed = seed;
			}

			if (this.children.Count != 2)
			{
				Debug.LogError("AoE Random MUST have 2 Children.");
			}
		}

		public override void OnStart()
		{
			float prob = UnityEngine.Random.value;
			// UnityEngine.Random.value never exceeds 1, so a probability of 1 always keeps the
			// left child; with 0.5, a draw of 0.7 picks the right one. Index 0 is never set here
			// and comes only from the initial value or OnEnd.
			if (prob > this.successProbability)
			{
				this.currentChildIndex = 1;
			}
		}

		public override int CurrentChildIndex()
		{
			return this.currentChildIndex;
		}

		public override bool CanExecute()
		{
			return this.isFirstExecution;
		}

		public override void OnChildExecuted(TaskStatus childStatus)
		{
			++this.currentChildIndex;	// どちらかが実行されていたら。
			this.isFirstExecution = false;
		}

		public override void OnConditionalAbort(int childIndex)
		{
			this.currentChildIndex = childIndex;
		}

		public override void OnEnd()
		{
			this.currentChildIndex = 0;
			this.isFirstExecution = true;
		}
	}	
}
