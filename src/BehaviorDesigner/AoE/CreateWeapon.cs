/*
 * A behaviour-tree task that starts one weapon build for the unit's battalion. OnAwake settles the
 * randomisable settings and finds the battalion model through the parent DisplayObject. OnUpdate
 * then asks the battalion for a building that can produce a weapon and for a weapon id, and issues
 * a CreateWeaponCommand when it gets both. After that IsComplete stays set, so later updates
 * report success without building again.
 */
using UnityEngine;
using System.Collections.Generic;
using Battle;
using DataModel;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	[TaskDescription("兵器を作成する"), TaskCategory("AoE")]
	public class CreateWeapon : AoEAction
	{
		[SerializeField] private List<Sisters.WeaponSiegeCategory> weaponCategoryFilter;
		[SerializeField] private BattleAIDefine.Order order;
		[SerializeField] private BattleAIDefine.SortiePriority sortiePriority;
		[SerializeField] private BattleAIDefine.SortieBuildingPriority sortieBuidingPriority;

		/// <summary>
		/// Init returns early once this is set, so each random choice is made once and then kept.
		/// </summary>
		private bool initialized;
		private BattleAIDefine.Order orderType;
		private BattleAIDefine.SortiePriority sortiePriorityType;
		private BattleAIDefine.SortieBuildingPriority sortieBuidingPriorityType;
		private BattleModel.BattleBattalionModel battalionModel;

		public override void OnAwake ()
		{
			Init();
			var displayObject = transform.parent.GetComponent<DisplayObject>();
			if(displayObject != null) {
				battalionModel = displayObject.ModelAdaptor.BattleDataModel as BattleModel.BattleBattalionModel;
			}
		}

		public override TaskStatus OnUpdate()
		{
			if(IsComplete) {
				return CheckRunning(TaskStatus.Success);
			}

			if(battalionModel == null) {
				return TaskStatus.Failure;
			}

			// A building that is already producing something counts as unavailable, so the task
			// fails instead of queueing a second item.
			var model = battalionModel.PickupSortieBuilding(BattleAIDefine.SortieObject.weapon, sortieBuidingPriorityType);
			if(model == null || model.ProductingObject != null) {
				return TaskStatus.Failure;
			}

			int pickUpId = battalionModel.PickupSortieWeapon(orderType, sortiePriorityType, weaponCategoryFilter);
			// A negative id means no weapon matched the order, the priority and the category
			// filter.
			if(pickUpId < 0) {
				return TaskStatus.Failure;
			}

			new CreateWeaponCommand(model.GroupId, pickUpId, model.Position, model);
			// Setting this makes later updates take the early return at the top, so only one
			// command is issued per task instance.
			IsComplete = true;
			return CheckRunning(TaskStatus.Success);
		}

		private void Init()
		{
			if(initialized) {
				return;
			}

			if(order == BattleAIDefine.Order.random) {
				// Random.Range with int bounds excludes the upper bound, so this gives 0 or 1 cast
				// to the enum; the lines below give 0 to 4 and 0 to 2 in the same way.
				orderType = (BattleAIDefine.Order)UnityEngine.Random.Range(0, 2);
			} else {
				orderType = order;
			}

			if(sortiePriority == BattleAIDefine.SortiePriority.random) {
				sortiePriorityType = (BattleAIDefine.SortiePriority)UnityEngine.Random.Range(0, 5);
			} else {
				sortiePriorityType = sortiePriority;
			}

			if(sortieBuidingPriority == BattleAIDefine.SortieBuildingPriority.random) {
				sortieBuidingPriorityType = (BattleAIDefine.SortieBuildingPriority)UnityEngine.Random.Range(0, 3);
			} else {
				sortieBuidingPriorityType = sortieBuidingPriority;
			}
			initialized = true;
		}
	}
}
