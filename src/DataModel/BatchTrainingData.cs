/*
 * Describes the outcome of planning a batch of soldier training. A result carries an error code, a
 * start index and a list of budgets. Each budget holds a resource cost, a time cost and plans that
 * say how many units each building trains.
 */
using System.Collections;
using System.Collections.Generic;
using Sisters;


namespace DataModel
{
	public enum BatchTrainingError{
		NoError,
		ReachHoldingLimit,//	兵数上限
		NoAvailableBuilding,//	訓練可能な施設が無い(全て訓練中)
		ResourceLimitNotEnough,// Resource不足
		TrainingLimitBuildCapacity,//	TrainingBuildLimit(訓練施設の数) < 訓練個数
		TrainingLimitBuildNumber,//	訓練速度(Capacity) < 訓練個数　（各施設共通）
	}

	public interface IBatchTrainingResult {
		BatchTrainingError Error{ get;}
		int StartIndex{ get;}
		IList<IBatchTrainingBudget> Budgets{ get;}
    }
	public interface IBatchTrainingBudget{
		ResourceSet ResourceCost{ get; }
		long TimeCost{ get; }
		IList<IBatchTrainingPlan> Plan{ get; }
	}
	public interface IBatchTrainingPlan {
		IProduceSoldierBuilding Building{ get; }
		int SoliderId{ get; }
		int DistributedAmount{ get;} //それぞれの建物で何個ずつ訓練するか
	}
}
