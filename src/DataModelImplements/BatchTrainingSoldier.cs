/*
 * Plans batch training so that the active deck's formation can be filled one, two or more whole
 * sets over, and returns one budget per set count until a limit is hit. Initialize collects the
 * idle soldier-producing buildings and turns the formation into per-soldier orders, grouped by
 * building class. GetBatchTrainingSoldierBudget then raises the set count one step at a time,
 * recomputes each order's need and asks GetBudgetBySetNumber for a building assignment. That
 * method tries a cost-first search and, when it reports NoAvailableBuilding, falls back to a
 * count-first greedy packing. The calculators write NeedToTrain on shared order objects, so the
 * needs must be recomputed before each budget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;

namespace DataModelImplements
{
	/// <summary>
	/// The private fields are state for one planning run. Each call to
	/// GetBatchTrainingSoldierBudget rebuilds them through Initialize, and the private calculators
	/// then read them.
	/// </summary>
	public class BatchTrainingSoldier
	{
        // For each building type (key: buildingClassID, value: list of order), one order (it contains a single soldier type)
        private Dictionary<int, List<BatchTrainingOrder>> AllOrders;

        /// <summary>
        /// One set is the sum of NumberOfSoldier over every formation hero that uses that soldier
        /// id. Two heroes with 10 and 15 of the same soldier give 25.
        /// </summary>
        private Dictionary<int, int> SoldierTemplate; // key: soldierId, value: number of soldiers in one set
        /// <summary>
        /// Holds only buildings whose status is AVAILABLE and that are not already producing
        /// soldiers. Each list is sorted by LimitTraining, largest first, so index 0 is the biggest
        /// building.
        /// </summary>
        private Dictionary<int, List<IProduceSoldierBuilding>> BuildingData;    // key: buildingClassId, value: list of building

        /// <summary>
        /// City capacity. A budget whose running cost is not covered by it is rejected while it is
        /// being built.
        /// </summary>
        private ResourceSet maxResource;
        /// <summary>
        /// Resources on hand. They are used only to move StartIndex past budgets the player can
        /// already pay for.
        /// </summary>
        private ResourceSet currentResource;
        /// <summary>
        /// Free room in the soldier pool. Set counts are tried only while their total need fits in
        /// it.
        /// </summary>
        private int remaining;
        /// <summary>
        /// Ends true only if every soldier type in the formation found a producing building. It
        /// stays false when the formation has no heroes.
        /// </summary>
        private bool foundAvailableBuilding;

        /// <summary>
        /// Fills the fields in a fixed order: buildings first, then the set template, then orders.
        /// Orders need the per-class soldier sets gathered from the buildings.
        /// </summary>
        private void Initialize() 
        {
            foundAvailableBuilding = false;
            maxResource = G.city.Capacity;
            currentResource = G.city.Resource;
            AllOrders = new Dictionary<int, List<BatchTrainingOrder>>();
            BuildingData = new Dictionary<int, List<IProduceSoldierBuilding>>();

            // Maps each building class to the union of soldier ids that its idle buildings can
            // train. It decides which class receives each order.
            Dictionary<int, HashSet<int>> buildingTypesAndAvailableSoldierIds = new Dictionary<int, HashSet<int>>();
            
            // Get all available soldier-producing buildings (key: buildingclassId, value list of building)
            IList<IBuildingClassData> buildingClassAvailableIList = G.city.GetAvailableBuildingClassData();
            // Buildings already busy with training are left out, so every plan uses only free
            // buildings.
            List<long> buildingProducingSoldierIDs = G.city.GetProducingSoldiersBuildingIds();
            for (int i = 0; i < buildingClassAvailableIList.Count; i++)
            {
                // Only the four soldier-producing categories are considered. Other building
                // classes get no entries in the dictionaries.
                if (
                    buildingClassAvailableIList[i].BuildingCategory == Sisters.BuildingCategory.produce_soldier_militia
                    || buildingClassAvailableIList[i].BuildingCategory == Sisters.BuildingCategory.produce_soldier_archer
                    || buildingClassAvailableIList[i].BuildingCategory == Sisters.BuildingCategory.produce_soldier_cavalry
                    || buildingClassAvailableIList[i].BuildingCategory == Sisters.BuildingCategory.produce_soldier_spearman)
                {
                    int buildingClassId = buildingClassAvailableIList[i].BuildingClassID;
                    // An entry is created for every matching class even when none of its buildings
                    // is idle. Such a class then has an empty building list and an empty order
                    // list.
                    if (!BuildingData.ContainsKey(buildingClassId))
                    {
                        BuildingData.Add(buildingClassId, new List<IProduceSoldierBuilding>());
                    }
                    if (!AllOrders.ContainsKey(buildingClassId))
                    {
                        AllOrders.Add(buildingClassId, new List<BatchTrainingOrder>());
                    }
                    if (!buildingTypesAndAvailableSoldierIds.ContainsKey(buildingClassId))
                    {
                        buildingTypesAndAvailableSoldierIds.Add(buildingClassId, new HashSet<int>());
                    }

                    List<IBuilding> buildings = G.city.GetBuildingsByBuildingClassId(buildingClassId);
                    foreach (var building in buildings)
                    {
                        // Buildings that are not AVAILABLE add neither capacity nor trainable
                        // soldier ids.
                        if (building.Status != Sisters.BuildingStatus.AVAILABLE) 
                        {
							continue;
                        }
						if(buildingProducingSoldierIDs.Contains(building.BuildingId))
						{
							continue;
						}
						IProduceSoldierBuilding produceSoldierBuilding = G.city.GetProduceSoldierBuilding(building.BuildingId);
						// The union means the class can train a soldier if any one of its idle
						// buildings can.
						buildingTypesAndAvailableSoldierIds[buildingClassId].UnionWith(produceSoldierBuilding.GetAvailableSoldierClassIds());
						BuildingData[buildingClassId].Add(produceSoldierBuilding);
                    }
                }
            }

            // Sort the training capacity
            foreach (var pair in BuildingData)
            {
                // Descending order by capacity. The cost-first search fills the largest buildings
                // first, and the count-first packing reads index 0 as the largest and scans from
                // the end for the smallest building that fits.
                pair.Value.Sort((IProduceSoldierBuilding a, IProduceSoldierBuilding b) =>
                {
                    return b.LimitTraining.CompareTo(a.LimitTraining);
                });
            }

            // Create order
            SoldierTemplate = new Dictionary<int, int>();
            Deck playerSelectDeck = G.deckService.ActiveDeckInternal;
            IHero[] formation = playerSelectDeck.GetHeroes();
            IList<Soldier> formationSoldiers = playerSelectDeck.GetSoldiers();
            for(int i = 0; i < formation.Length; i++)
            {
                // Empty formation slots are skipped. The soldier list is read at the same index as
                // the hero list, so the two must line up slot by slot.
                if(formation[i] != null)
                {
                    if (!SoldierTemplate.ContainsKey(formationSoldiers[i].ID))
                    {
                        SoldierTemplate.Add(formationSoldiers[i].ID, 0);
                    }
					SoldierTemplate[formationSoldiers[i].ID] += formation[i].NumberOfSoldier;
                }
            }

            foreach (var soldier in SoldierTemplate)                // for each soldierid in the team
            {
                // Reset for each soldier type, so after the loop the flag says whether the last
                // type examined found a building.
                foundAvailableBuilding = false;
                // Add order    
                foreach (var pair in buildingTypesAndAvailableSoldierIds)           // for each available producing building in the city, key is the buildingClassId, value is a set of soldierId which the building can produce
                {
                    // The order goes to the first class met in enumeration that can train this
                    // soldier. Other classes that could train it get no order for it.
                    if (pair.Value.Contains(soldier.Key))
                    {
                        // One order is made, for the first building type that can train this soldier.
                        // The holding count includes soldiers still being trained.
                        BatchTrainingOrder order = new BatchTrainingOrder(soldier.Key, pair.Key, SoldierTemplate[soldier.Key], G.city.GetSoldierCount(soldier.Key) + G.city.GetNumberSoldiersNotReady(soldier.Key)); // createing an order
                        AllOrders[pair.Key].Add(order);                     // pair.key is buildingClassId
                        foundAvailableBuilding = true;
                        break;
                    }
                }
                // Stops at the first soldier type with no building. The remaining orders are not
                // created and the cost sort is skipped, and the public method ends on this flag.
                if (!foundAvailableBuilding)
                {
                    return;
                }
            }

            // Sort the orders by estimated resource cost
            foreach (var pair in AllOrders)
            {
                // Most expensive per-unit soldier first. This is the initial order the cost-first
                // search tries.
                pair.Value.Sort((BatchTrainingOrder a, BatchTrainingOrder b) =>
                {
                    return b.EstimatedResourceCost.CompareTo(a.EstimatedResourceCost);
                });
            }
        }

        /// <summary>
        /// Compares total soldiers still needed with the summed LimitTraining of the class's
        /// buildings. Example: needs 30 and 25 against limits 40 and 10 gives 55 &gt; 50, so false.
        /// Equal totals pass.
        /// </summary>
        private bool IsSoldierBuildingEnough(int orderKey)
        {
            int sum_soldiers = 0;
            int sum_building = 0;
            foreach (var order in AllOrders[orderKey])
            {
                sum_soldiers += order.NeedToTrain;
            }
            foreach (var building in BuildingData[orderKey])
            {
                sum_building += building.LimitTraining;
            }

            if (sum_building < sum_soldiers)
            {
                // Not Enough building
                return false;
            }

            return true;
        }
        /// <summary>
        /// For each building class it tries each order as the first in line. It walks the buildings
        /// from largest to smallest and gives each building one slice of one order. The first
        /// arrangement that places every soldier is added to the total. Only for the very first
        /// budget can the count argument turn a capacity overrun into ResourceLimitNotEnough.
        /// </summary>
        private Tuple<BatchTrainingError, BatchTrainingBudget> CalculateBudgetByCostFirst(int count)
        {
            BatchTrainingBudget totalBudget = new BatchTrainingBudget();

			foreach (var pair in AllOrders)
            {
                // Classes with no orders add nothing to the budget.
                if(AllOrders[pair.Key].Count <= 0)
                {
                    continue;
                }

                if(!IsSoldierBuildingEnough(pair.Key))
                {
                    return new Tuple<BatchTrainingError, BatchTrainingBudget>(
                        BatchTrainingError.TrainingLimitBuildCapacity,
                        null
                        );
                }

                // The linked list is a working copy, so moving an order to the front does not
                // reorder AllOrders.
                LinkedList<BatchTrainingOrder> orders = new LinkedList<BatchTrainingOrder>(AllOrders[pair.Key]);
                List<IProduceSoldierBuilding> buildings = BuildingData[pair.Key];

				int count_order = orders.Count;
                for (int i = 0; i < count_order; i++) // try each order as the first one
                {
                    BatchTrainingBudget budget = new BatchTrainingBudget();
                    // The i-th order of the stored list is moved to the front of the working list.
                    // Moves from earlier passes stay, so the remaining orders keep the positions
                    // those passes left.
                    if (i != 0)
                    {
                        BatchTrainingOrder first = AllOrders[pair.Key][i];
                        orders.Remove(first);
                        orders.AddFirst(first);
                    }

                    LinkedListNode<BatchTrainingOrder> currentOrder = orders.First;
                    int currentBuildingIndex = 0;
                    bool flagMoveToNext = false;
                    // Orders already covered by held soldiers are skipped so they take no
                    // building.
                    while (currentOrder != null && currentOrder.Value.NeedToTrain <= 0)
                    {
                        currentOrder = currentOrder.Next;
                    }
                    int numbersToTrain = currentOrder != null ? currentOrder.Value.NeedToTrain : 0;
                    // Each building takes exactly one slice. The loop ends when the current order
                    // chain is exhausted or the buildings run out.
                    while (numbersToTrain > 0 && currentBuildingIndex < buildings.Count)
                    {
                        int numberForThisBuilding;
                        // The rest of the order fits in this building. Any spare capacity of this
                        // building is left unused, because the next order starts at the next
                        // building.
                        if (buildings[currentBuildingIndex].LimitTraining >= numbersToTrain)
                        {
                            numberForThisBuilding = numbersToTrain;
                            flagMoveToNext = true;
                        }
                        else
                        {
                            // The order overflows this building. It takes the building's full
                            // limit and continues at the next one. Example: need 70 with limits 50
                            // and 30 gives 50 here and 20 in the next building.
                            numberForThisBuilding = buildings[currentBuildingIndex].LimitTraining;
                            numbersToTrain -= numberForThisBuilding;
                        }
						// Cost is the per-unit cost in this building times the slice, summed over
						// every slice of this arrangement.
						budget.ResourceCost += buildings [currentBuildingIndex].GetCost (currentOrder.Value.SoldierId) * numberForThisBuilding;
					
						// Any arrangement that overruns capacity ends the whole search at once,
						// without trying the other arrangements.
						if (!maxResource.IsEnough(budget.ResourceCost))
                        {
                            // Only the first arrangement of the first budget reports
                            // ResourceLimitNotEnough. Every other overrun is reported as
                            // NoAvailableBuilding, which makes GetBudgetBySetNumber try the
                            // count-first packing.
                            if (count == 1 && i == 0)
                            {
                                return new Tuple<BatchTrainingError, BatchTrainingBudget>(
                                    BatchTrainingError.ResourceLimitNotEnough,
                                    null
                                    );
                            }
                            else
                            {
                                return new Tuple<BatchTrainingError, BatchTrainingBudget>(
                                    BatchTrainingError.NoAvailableBuilding,
                                    null
                                    );
                            }
                        }
                        // Buildings run in parallel, so the time is the longest single slice:
                        // period per soldier times the slice size.
                        budget.TimeCost = Math.Max((long)(buildings[currentBuildingIndex].GetPeriod(currentOrder.Value.SoldierId) * numberForThisBuilding), budget.TimeCost);
						budget.Plan.Add(new BatchTrainingPlan(buildings[currentBuildingIndex], currentOrder.Value.SoldierId, numberForThisBuilding));
                        // Advances past the finished order and any zero-need orders, then picks up
                        // the next need or 0 when none is left.
                        if (flagMoveToNext)
                        {
                            currentOrder = currentOrder.Next;
                            while (currentOrder != null && currentOrder.Value.NeedToTrain <= 0)
                            {
                                currentOrder = currentOrder.Next;
                            }
                            numbersToTrain = currentOrder != null ? currentOrder.Value.NeedToTrain : 0;
                            flagMoveToNext = false;
                        }
                        currentBuildingIndex++;
                    }
                    // A need is still left when the buildings run out. The next arrangement is
                    // tried, and after the last one the search fails.
                    if (numbersToTrain > 0)
                    {
                        if (i + 1 >= count_order)
                        {
                            return new Tuple<BatchTrainingError, BatchTrainingBudget>(
                                BatchTrainingError.NoAvailableBuilding,
                                null
                                );
                        }
                    }
                    else
                    {
                        // The arrangement that worked is merged: resource costs add up, time keeps
                        // the maximum across classes, and plan entries are appended.
                        totalBudget.ResourceCost += budget.ResourceCost;
                        totalBudget.TimeCost = Math.Max(budget.TimeCost, totalBudget.TimeCost);
                        foreach (var p in budget.Plan)
                        {
                            totalBudget.Plan.Add(p);
                        }
                        break;
                    }
                }
            }
			return new Tuple<BatchTrainingError, BatchTrainingBudget>(
			BatchTrainingError.NoError,
			totalBudget
				);
        }
        /// <summary>
        /// Each pass takes the order with the largest remaining need. If even the largest free
        /// building cannot hold it, that building is filled and the orders are re-ranked. Otherwise
        /// the smallest building that can hold the whole need takes it.
        /// </summary>
        private Tuple<BatchTrainingError, BatchTrainingBudget> CalculateBudgetByCountFirst()
        {
            // The order dictionary is a shallow copy. Its lists and order objects are the same ones
            // held in AllOrders, so the sorting and NeedToTrain changes below change them too. The
            // building lists are copied, so the RemoveAt calls leave BuildingData intact.
            Dictionary<int, List<BatchTrainingOrder>> copyAllOrders = new Dictionary<int, List<BatchTrainingOrder>>(AllOrders);
            foreach (var pair in copyAllOrders)
            {
                // Largest need first, so the biggest order meets the biggest building.
                pair.Value.Sort((BatchTrainingOrder a, BatchTrainingOrder b) =>
                {
                    return b.NeedToTrain.CompareTo(a.NeedToTrain);
                });
            }

            // Each class gets a new list, so removing used buildings below never changes
            // BuildingData.
            Dictionary<int, List<IProduceSoldierBuilding>> copyBuildingData = BuildingData.ToDictionary(kv => kv.Key, kv => new List<IProduceSoldierBuilding>(kv.Value));

            BatchTrainingBudget totalBudget = new BatchTrainingBudget();
            foreach (var pair in copyAllOrders)
            {
                if (copyAllOrders[pair.Key].Count <= 0)
                {
                    continue;
                }
				if(!IsSoldierBuildingEnough(pair.Key))
				{
					return new Tuple<BatchTrainingError, BatchTrainingBudget>(
						BatchTrainingError.TrainingLimitBuildCapacity,
						null
						);
				}
				List<BatchTrainingOrder> orders = copyAllOrders[pair.Key];
				List<IProduceSoldierBuilding> buildings = copyBuildingData[pair.Key];

                // i returns to 0 after every split, so the loop always restarts from the order
                // with the largest remaining need.
                for (int i = 0; i < orders.Count && buildings.Count > 0; )
                {
                    int numberForThisBuilding;
                    // Even the largest free building cannot hold the whole need, so it takes as
                    // many as it can. Example: limits 50, 30 and 10 with a need of 60 give 50
                    // here, which leaves 10.
                    if (buildings[0].LimitTraining < orders[i].NeedToTrain)
                    {
                        numberForThisBuilding = buildings[0].LimitTraining;
						totalBudget.ResourceCost += buildings [0].GetCost (orders [i].SoldierId) * numberForThisBuilding;
						if (!maxResource.IsEnough(totalBudget.ResourceCost))
                        {
                            return new Tuple<BatchTrainingError, BatchTrainingBudget>(
                                BatchTrainingError.NoAvailableBuilding,
                                null
                                );
                        }
                        totalBudget.TimeCost = Math.Max((long)(buildings[0].GetPeriod(orders[i].SoldierId) * numberForThisBuilding), totalBudget.TimeCost);
                        totalBudget.Plan.Add(new BatchTrainingPlan(buildings[0], orders[i].SoldierId, numberForThisBuilding));
                        orders[i].NeedToTrain -= numberForThisBuilding;
                        // buildings[0] is used up, remove it from the list
                        buildings.RemoveAt(0);

                        // The split lowered one need, so every list is re-ranked before the next
                        // pass.
                        foreach (var p in copyAllOrders)
                        {
                            p.Value.Sort((BatchTrainingOrder a, BatchTrainingOrder b) =>
                            {
                                return b.NeedToTrain.CompareTo(a.NeedToTrain);
                            });
                        }
                        i = 0;
                    }
                    else
                    {
                        // The list is sorted largest first, so scanning from the end finds the
                        // smallest building that still fits. Example: a need of 10 against 30 and
                        // 10 picks 10 and keeps 30 free.
                        for (int j = buildings.Count - 1; j >= 0; j--)
                        {
                            if (buildings[j].LimitTraining >= orders[i].NeedToTrain)
                            {
                                numberForThisBuilding = orders[i].NeedToTrain;
								totalBudget.ResourceCost += buildings [j].GetCost (orders [i].SoldierId) * numberForThisBuilding;
								if (!maxResource.IsEnough(totalBudget.ResourceCost))
                                {
                                    return new Tuple<BatchTrainingError, BatchTrainingBudget>(
                                        BatchTrainingError.NoAvailableBuilding,
                                        null
                                        );
                                }
                                totalBudget.TimeCost = Math.Max((long)(buildings[j].GetPeriod(orders[i].SoldierId) * numberForThisBuilding), totalBudget.TimeCost);
                                totalBudget.Plan.Add(new BatchTrainingPlan(buildings[j], orders[i].SoldierId, numberForThisBuilding));
                                orders[i].NeedToTrain = 0;
                                buildings.RemoveAt(j);
                                break;
                            }
                        }
                        // No free building could take the whole need.
                        if (orders[i].NeedToTrain > 0)
                        {
                            return new Tuple<BatchTrainingError, BatchTrainingBudget>(
                                BatchTrainingError.NoAvailableBuilding,
                                null
                                );
                        }
                        i++;
                    }
                }

                // Any order with a positive need left here means buildings ran out before every
                // order was placed.
                if(orders.Exists(o => o.NeedToTrain > 0))
                {
                    return new Tuple<BatchTrainingError, BatchTrainingBudget>(
                        BatchTrainingError.NoAvailableBuilding,
                        null
                        );
                }
            }
            return new Tuple<BatchTrainingError, BatchTrainingBudget>(
                BatchTrainingError.NoError,
                totalBudget
                );
        }
        /// <summary>
        /// Needs must already be set for the current set count. The count only tells the cost-first
        /// search whether this is the first budget.
        /// </summary>
        private Tuple<BatchTrainingError, BatchTrainingBudget> GetBudgetBySetNumber(int count)
        {
            Tuple<BatchTrainingError, BatchTrainingBudget> pair = CalculateBudgetByCostFirst(count);           // Cost first
            if (pair.A == BatchTrainingError.NoAvailableBuilding)
            {
                pair = CalculateBudgetByCountFirst();
            }
            return pair;
        }
		/// <summary>
		/// Returns budgets for 1, 2, … more sets beyond those already covered by held soldiers. It
		/// stops at the first set count that does not fit the pool, or at the first calculation
		/// error. Any error after at least one budget was made is reported as NoError.
		/// </summary>
		public IBatchTrainingResult GetBatchTrainingSoldierBudget() 
		{
            BatchTrainingResult result = new BatchTrainingResult();

            // Check the Holding Limit
            remaining = G.city.SoldierPoolVacancy;
            // The pool is full, so no budget is computed and Initialize is never run.
            if (remaining <= 0) 
			{
                result.Error = BatchTrainingError.ReachHoldingLimit;
                return result;
			}

            // Initialize needed data
            this.Initialize();

            // No formation soldier, or some formation soldier with no idle building, ends the run
            // here.
            if(!foundAvailableBuilding)
            {
                result.Error = BatchTrainingError.NoAvailableBuilding;
                return result;
            }

            foreach(var pair in AllOrders)
            {
                // Every order needs at least one building of its class, so fewer buildings than
                // orders cannot be planned.
                if(BuildingData[pair.Key].Count < pair.Value.Count)
                {
                    result.Error = BatchTrainingError.TrainingLimitBuildNumber;
                     return result;
                }
            }

			// Calculate budget of each N
		    int index = 1;
            // Counts the set counts that held soldiers already cover, so index - skippedCount is
            // the 1-based position of the budget being computed.
            int skippedCount = 0;
               // Points into result.Budgets. It starts at the first budget and moves forward for
               // each later budget the current resources can pay for.
               result.StartIndex = 0;
            while (true)
            {
                int totalNeedToTrain = 0;
				foreach (var order in AllOrders.Values)           // for each type of producing building
				{
					foreach (var o in order)      // o: an order for one soldier type in this type of producing building
					{
						// Recomputed on every pass, which also undoes the NeedToTrain changes
						// written by CalculateBudgetByCountFirst.
						o.CalcNumbersNeedToTrain(index);
						totalNeedToTrain += o.NeedToTrain;
					}
				}

                // Soldiers already held cover this number of sets
                if (totalNeedToTrain == 0)
                {
                    index++;
                    // A covered set count adds no budget, and the next count is tried.
                    skippedCount++;
                    continue;
                }
               
				// Needs grow with each set, so the first count that exceeds the free pool room
				// ends the loop. Earlier budgets stay valid.
				if (remaining < totalNeedToTrain)
                {
                    if (result.Budgets.Count == 0)
                    {
                        result.Error = BatchTrainingError.ReachHoldingLimit;
                    }
                    else
                    {
                        result.Error = BatchTrainingError.NoError;
                    }
                    break;
                }

                // Passing the budget position rather than index lets ResourceLimitNotEnough appear
                // only for the first budget made.
                Tuple<BatchTrainingError, BatchTrainingBudget> pair = GetBudgetBySetNumber(index - skippedCount);
				switch(pair.A)
                {
                    case BatchTrainingError.NoError:
                        result.Budgets.Add(pair.B);
                        // Find the most affordable
                        if ((index - skippedCount) > 1                                   // more than one set
                            && this.currentResource.IsEnough(pair.B.ResourceCost))
                        {
                            // Only budgets after the first are counted. When costs rise with the
                            // set count, the budgets counted are the first ones, so StartIndex
                            // lands on the largest affordable budget.
                            result.StartIndex += 1;
                        }
                        break;
                    case BatchTrainingError.ReachHoldingLimit:       // If holding soldiers (including soldiers training or ready to duty) reach the maximum, stop next training
                        result.Error = BatchTrainingError.ReachHoldingLimit;
                        if (result.Budgets.Count > 0)
                        {
                            result.Error = BatchTrainingError.NoError;
                        }
                        return result;
                    case BatchTrainingError.NoAvailableBuilding:
                        result.Error = BatchTrainingError.NoAvailableBuilding;
                        if (result.Budgets.Count > 0)
                        {
                            result.Error = BatchTrainingError.NoError;
                        }
                        return result;
					case BatchTrainingError.TrainingLimitBuildCapacity:
						result.Error = BatchTrainingError.TrainingLimitBuildCapacity;
						if (result.Budgets.Count > 0)
						{
							result.Error = BatchTrainingError.NoError;
						}
						return result;
					// This can only come from the first budget, so Budgets is empty and no earlier
					// result is kept.
					case BatchTrainingError.ResourceLimitNotEnough:
                        result.Error = BatchTrainingError.ResourceLimitNotEnough;
                        return result;
                }
                index++;
            }
            return result;
		}

        /// <summary>
        /// A small two-value holder: A is the error and B is the budget, which is null on any
        /// error.
        /// </summary>
        private class Tuple<T1, T2>
        {
            private readonly T1 a;
            private readonly T2 b;

            // constructor to create A object
            public Tuple(T1 A, T2 B)
            {
                this.a = A;
                this.b = B;
            }

            public T1 A
            {
                get
                {
                    return a;
                }
            }

            public T2 B
            {
                get
                {
                    return b;
                }
            }
        }

        /// <summary>
        /// One soldier type's demand within one building class. The set size and holding count are
        /// fixed when it is built, and NeedToTrain is recomputed for each set count.
        /// </summary>
        private class BatchTrainingOrder
        {
            public int SoldierId;
            /// <summary>
            /// Soldiers already counted toward sets: the city's count plus those not ready yet.
            /// </summary>
            public int HoldingNumber;
            /// <summary>
            /// Soldiers still to train for the current set count. The calculators lower it as they
            /// place soldiers.
            /// </summary>
            public int NeedToTrain;
			/// <summary>
			/// One number from the four unit costs of this soldier in this class. It is used only
			/// to rank orders in the cost-first search.
			/// </summary>
			public long EstimatedResourceCost;

			private int numberToFormOneSet;
            private int oneSetNumber;

            public BatchTrainingOrder(int soldierId, int buildingClassId, int setNumber, int holdingNumber)
            {
                this.SoldierId = soldierId;
                this.oneSetNumber = setNumber;
                this.HoldingNumber = holdingNumber;
                // Soldiers still needed to complete the next set, given what is already held.
                // Example: set of 10, holding 23, so 23 % 10 = 3 and 7 more finish the third set.
                // If holding is an exact multiple (holding 20), this gives 10, a whole new set. A
                // set size of zero gives zero here, and CalcNumbersNeedToTrain guards it.
                this.numberToFormOneSet = this.oneSetNumber > 0 ? this.oneSetNumber - this.HoldingNumber % this.oneSetNumber : 0;
                this.NeedToTrain = 0;
				// The per-unit costs come from this building class's training data for the
				// soldier.
				Sisters.BuildingSoldierTrainingTypeMaster buildingSoldierTrainingTypeMaster = G.buildingMRepos.GetBuildingSoldierTrainingTypeMaster(buildingClassId, soldierId);
				ResourceSet rs = new ResourceSet(
					buildingSoldierTrainingTypeMaster.cost_food, buildingSoldierTrainingTypeMaster.cost_wood, buildingSoldierTrainingTypeMaster.cost_stone, buildingSoldierTrainingTypeMaster.cost_gold
				);
                this.EstimatedResourceCost = rs.sum();
            }

            /// <summary>
            /// Sets NeedToTrain for count total sets. Example: a set of 10 and holding 23 give 2
            /// finished sets. Counts 1 and 2 need 0, count 3 needs 7, and count 4 needs 17.
            /// </summary>
            public void CalcNumbersNeedToTrain(int count)
            {
                // A zero set size means this soldier never needs training, and it also avoids
                // dividing by zero below.
                if(this.oneSetNumber <= 0)
                {
                    this.NeedToTrain = 0;
                    return;
                }
                // Whole sets already formed by held soldiers. Integer division drops the partial
                // set.
                int numberToTrainForFinishedSoldiers = (int)(this.HoldingNumber / this.oneSetNumber);
                if (numberToTrainForFinishedSoldiers >= count)
                {
                    this.NeedToTrain = 0;
                }
                else
                {
                    // The partial set is finished first, then one full set is added for each count
                    // beyond it. Holding 20 with a set of 10 gives 10 + 0 for count 3.
                    this.NeedToTrain = this.numberToFormOneSet + this.oneSetNumber * (count - numberToTrainForFinishedSoldiers - 1);
                }
            }
        }
	}
}
