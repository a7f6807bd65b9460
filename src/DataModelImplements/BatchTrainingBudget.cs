using System.Collections.Generic;
using DataModel;

namespace DataModelImplements
{
    /// <summary>
    /// One way to train a set of soldiers: what it costs, how long it takes, and which building
    /// trains how many of which soldier.
    /// </summary>
    public class BatchTrainingBudget : IBatchTrainingBudget
    {
        public BatchTrainingBudget()
        {
            ResourceCost = DataModel.ResourceSet.Empty;
            Plan = new List<IBatchTrainingPlan>();
        }

        public DataModel.ResourceSet ResourceCost { get; set; }

        public long TimeCost { get; set; }

        public IList<IBatchTrainingPlan> Plan { get; private set; }
    }

    public class BatchTrainingPlan : IBatchTrainingPlan
    {
        public BatchTrainingPlan(IProduceSoldierBuilding building, int soliderId, int distributedAmount)
        {
            Building = building;
            SoliderId = soliderId;
            DistributedAmount = distributedAmount;
        }

        public IProduceSoldierBuilding Building { get; private set; }

        public int SoliderId { get; private set; }

        public int DistributedAmount { get; private set; }
    }

    /// <summary>
    /// The budgets for one, two, ... sets of soldiers, and the first of them the player can pay for now.
    /// </summary>
    public class BatchTrainingResult : IBatchTrainingResult
    {
        public BatchTrainingResult()
        {
            Budgets = new List<IBatchTrainingBudget>();
        }

        public BatchTrainingError Error { get; set; }

        public int StartIndex { get; set; }

        public IList<IBatchTrainingBudget> Budgets { get; private set; }
    }
}
