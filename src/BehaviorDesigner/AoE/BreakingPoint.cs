/*
 * Gives debugging code a tree node that always succeeds at once, exposing the parent object's data
 * model and taking pass-through flags through SendThrouh.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE"), TaskDescription("このActionでAIを一時停止する。(デバッグ用)")]
	public class BreakingPoint : Action
	{
		[SerializeField] bool everyThrough;
		bool through;

		Battle.DisplayObject displayObject;

		public BattleModel.BattleBasicModel Model { get { return this.displayObject != null ? displayObject.ModelAdaptor.BattleDataModel : null; } }

		public override void OnAwake()
		{
			// Reads the DisplayObject from the parent transform, so Model is null when the parent
			// has none.
			displayObject = this.transform.parent.GetComponent<Battle.DisplayObject>();
		}

		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

		public void SendThrouh(bool everyThrough)
		{
			this.everyThrough = everyThrough;
			this.through = true;
		}
	}
}
