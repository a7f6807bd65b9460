/*
 * Asks the executor battalion's building-map info to place a building, with danger filters, a near
 * or far distance choice and a percentage for each building type. OnAwake resolves the battalion,
 * its map info and which group's garrison to measure from. OnUpdate calls Execute until it
 * succeeds once and then keeps reporting success.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE"), TaskDescription("建物を作成する")]
	public class CreateBuilding : AoEAction
	{
		/// <summary>
		/// Passed straight to BattleBuildingMapInfo.Execute together with the percentages below.
		/// </summary>
		[UnityEngine.SerializeField] List<BattleConst.BuildingDangerType> dangerFilter;
		[UnityEngine.SerializeField] BattleAIDefine.GroupType garrisonGroupType;
		[UnityEngine.SerializeField] BattleAIDefine.DistanceType distanceType;

		[UnityEngine.SerializeField] float buildFlontlinePercent;
		[UnityEngine.SerializeField] float buildWatchtowerPercent;
		[UnityEngine.SerializeField] float buildSiegeworkshopPercent;
		[UnityEngine.SerializeField] float buildResourceBuildingPercent;

		bool initialized;
		/// <summary>
		/// The executor's own group id, or the other battalion's when garrisonGroupType is enemy.
		/// </summary>
		int garrisonGroupId;
		BattleModel.BattleBattalionModel battalionModel;
		Battle.BattleBuildingMapInfo buildingMapInfo;

		public override void OnAwake()
		{
			Init();
			base.OnAwake();
			// The executor's data model is expected to be a battalion; its group id selects the
			// map info.
			battalionModel = this.Executor.ModelAdaptor.BattleDataModel as BattleModel.BattleBattalionModel;
			buildingMapInfo = Battle.BattleBuildingMapInfo.Get(battalionModel.GroupId);

			this.garrisonGroupId = battalionModel.GroupId;
			if (this.garrisonGroupType == BattleAIDefine.GroupType.enemy)
			{
				BattleModel.BattleBattalionModel otherBattalionModel = BattleModel.BattleBattalionModel.GetOtherBattalion(this.garrisonGroupId);
				this.garrisonGroupId = otherBattalionModel.GroupId;
			}
		}

		public override TaskStatus OnUpdate()
		{
			if (this.IsComplete) { return this.CheckRunning(TaskStatus.Success); }
			if (this.battalionModel == null || this.buildingMapInfo == null) { return TaskStatus.Failure; }

			// Distance type near passes true and any other value passes false. A failed placement
			// fails the task and is tried again on the next run.
			if (this.buildingMapInfo.Execute(this.dangerFilter,this.garrisonGroupId, this.distanceType == BattleAIDefine.DistanceType.near,
				this.buildFlontlinePercent, this.buildWatchtowerPercent, this.buildSiegeworkshopPercent, this.buildResourceBuildingPercent))
			{
				this.IsComplete = true;
				return this.CheckRunning(TaskStatus.Success);
			}
			else
			{
				return TaskStatus.Failure;
			}
		}

		void Init()
		{
			// Guards against running setup twice; OnAwake calls this before the base setup.
			if (initialized) { return; }
			this.initialized = true;
		}
	}
}
