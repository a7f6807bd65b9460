/*
 * Holds the player's town in memory: buildings, soldiers per type, soldier training per building,
 * resource bonuses and destroyed expand object counts, all loaded by the constructor. Queries go
 * through InternalBuilding, which first drops removed buildings, and building checks read building
 * master data for sizes, limits, costs and discounts. Build, BuildWithItem, ReduceSoldiers and
 * TradeResource change local state and player resources at once, then queue a city command through
 * G.commandQueue. The Get...Data methods at the end hand the current records back for saving.
 * Soldier counts keep soldiers still in training inside the pool and subtract them when ready
 * soldiers are reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using DataModel.BuildingClasses;
using DataModel.TroopsClasses;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// The player's town: its buildings, the soldiers in the pool (ready or still in training),
    /// the soldier buildings' training, and the resource bonuses. What changes is queued as town
    /// commands for interior/save.
    /// </summary>
    public class City : ICity
    {
        /// <summary>
        /// Every building held; removed ones stay only until InternalBuilding next prunes them.
        /// </summary>
        private readonly List<Building> buildings;
        /// <summary>
        /// Soldier type id to number held, soldiers still in training included; ready counts
        /// subtract the training buildings' NumberNotReady.
        /// </summary>
        private readonly Dictionary<int, int> soldierPool = new Dictionary<int, int>();
        /// <summary>
        /// One bonus per building id once AddResourceBonus has run for it; GetResourceBonusesData
        /// hands this same list back.
        /// </summary>
        private readonly List<PersonResourceBonus> resourceBonuses;
        /// <summary>
        /// Keyed by expand object size: the constructor fills 1, 2 and 4, and any other size starts
        /// at 0 when first counted.
        /// </summary>
        private readonly Dictionary<int, int> expandObjectDestroyedCounts = new Dictionary<int, int>();

        public City(int max_building_id, List<PersonBuilding> buildings, List<PersonResourceBonus> resource_bonuses, List<PersonSoldier> soldiers,
            List<PersonSoldierProduce> producing_soldiers, int one_x_one_destroyed_count, int two_x_two_destroyed_count, int four_x_four_destroyed_count)
        {
            MaxBuildingId = max_building_id;
            // Null inputs become empty lists.
            this.buildings = (buildings ?? new List<PersonBuilding>()).Select(b => new Building(b)).ToList();
            resourceBonuses = resource_bonuses ?? new List<PersonResourceBonus>();
            foreach (var soldier in soldiers ?? new List<PersonSoldier>())
            {
                // Goes through AddSoldiersInPool, so two records for one soldier type add up
                // instead of the later one replacing the earlier.
                AddSoldiersInPool(soldier.soldier_m_id, soldier.amount);
            }
            ProducingSoldiers = new Dictionary<int, ProduceSoldierBuilding>();
            foreach (var produce in producing_soldiers ?? new List<PersonSoldierProduce>())
            {
                // Keyed by building id; a later record for the same building replaces an earlier
                // one.
                ProducingSoldiers[produce.building_id] = new ProduceSoldierBuilding(produce);
            }
            expandObjectDestroyedCounts[1] = one_x_one_destroyed_count;
            expandObjectDestroyedCounts[2] = two_x_two_destroyed_count;
            expandObjectDestroyedCounts[4] = four_x_four_destroyed_count;
        }

        /// <summary>
        /// The highest building id handed out; AddBuilding raises it before giving a new building
        /// its id.
        /// </summary>
        public int MaxBuildingId { get; private set; }

        public Dictionary<int, ProduceSoldierBuilding> ProducingSoldiers { get; private set; }

        /// <summary>
        /// The buildings standing (removed ones leave the town as soon as they are seen), as a
        /// copy, so the town may change while it is walked through.
        /// </summary>
        public IEnumerable<Building> InternalBuilding
        {
            get
            {
                // Pruning here means every query through InternalBuilding sees only standing
                // buildings, and the held list itself shrinks.
                buildings.RemoveAll(b => b.Status == BuildingStatus.REMOVED);
                // A copy is returned, so callers may add or remove buildings while they walk it.
                return buildings.ToList();
            }
        }

        private IEnumerable<Building> Completed
        {
            // Only buildings above level 0 count toward storage, soldier capacity, the embassy
            // check and the soldier types on offer.
            get { return InternalBuilding.Where(b => b.Level > 0); }
        }

        public IPlayerService Player { get { return G.playerService; } }

        public ITechnologyTree TechnologyTree { get { return G.technologyTree; } }

        public IPlayerCivilization PlayerCivilization { get { return G.playerCivilization; } }

        public int CurrentCivilizationId { get { return G.playerCivilization.CurrentCivilization.CivilizationID; } }

        public DataModel.ResourceSet Resource { get { return G.playerService.Resource; } }

        /// <summary>
        /// What the storehouses of the town hold at most.
        /// </summary>
        public DataModel.ResourceSet Capacity
        {
            get
            {
                var capacity = DataModel.ResourceSet.Empty;
                foreach (var b in Completed)
                {
                    // A building without storage adds the empty set.
                    capacity += b.StockerCapacity ?? DataModel.ResourceSet.Empty;
                }
                return capacity;
            }
        }

        public bool HasResource(DataModel.ResourceSet resource)
        {
            // Subtracts the asked amount from what the player holds; the answer is the valid()
            // result of what would remain.
            return (Resource - resource).valid();
        }

        public bool HasEmbassy()
        {
            return Completed.Any(b => b.BuildingCategory == BuildingCategory.embassy);
        }

        // Buildings

        public IBuilding GetBuilding(int buildingId)
        {
            return InternalBuilding.FirstOrDefault(b => b.BuildingId == buildingId);
        }

        public IBuilding GetBuilding(int x, int y)
        {
            // Finds the building whose footprint holds the cell.
            return InternalBuilding.FirstOrDefault(b => Covers(b.BuildingClassId, b.X, b.Y, x, y));
        }

        private static bool Covers(int buildingClassId, int bx, int by, int x, int y)
        {
            var master = G.buildingMRepos.GetBuildingClassMaster(buildingClassId);
            // Footprints are half open: a 2 by 2 building at (3,3) covers x and y of 3 and 4 only.
            return bx <= x && x < bx + master.size_x && by <= y && y < by + master.size_y;
        }

        public List<IBuilding> GetBuildingsByBuildingClassId(int buildingClassId)
        {
            return InternalBuilding.Where(b => b.BuildingClassId == buildingClassId).Cast<IBuilding>().ToList();
        }

        IList<IBuilding> ICity.GetBuildingsByBuildingClassId(int buildingClassId)
        {
            return GetBuildingsByBuildingClassId(buildingClassId);
        }

        public bool IsExistBuilding(int x, int y, BuildingCategory category)
        {
            var building = GetBuilding(x, y);
            return building != null && building.BuildingCategory == category;
        }

        public List<int> GetBuildingIds()
        {
            return InternalBuilding.Select(b => b.BuildingId).ToList();
        }

        public List<int> GetBuildingIds(BuildingCategory category)
        {
            return InternalBuilding.Where(b => b.BuildingCategory == category).Select(b => b.BuildingId).ToList();
        }

        public int GetNumberBuiltAll()
        {
            return InternalBuilding.Count();
        }

        public int GetNumberBuilt(int buildingClassId)
        {
            return InternalBuilding.Count(b => b.BuildingClassId == buildingClassId);
        }

        public int GetBuildingSize(int buildingClassId)
        {
            // Only size_x is read, so the size is one side of the footprint.
            return G.buildingMRepos.GetBuildingClassMaster(buildingClassId).size_x;
        }

        public int GetBuildingLimitNum(int classId)
        {
            // With no limit master for the class at the player's level the limit is 0, which
            // GetStatusBuild reports as MAX_NUMBER_BUILT.
            var master = G.buildingMRepos.GetBuildingLimitMaster(classId, G.playerService.Level);
            return master != null ? master.build_limit : 0;
        }

        /// <summary>
        /// True when the ground under the building is free (the building itself aside).
        /// </summary>
        public bool IsVacant(int buildingClassId, int x, int y, IBuilding self)
        {
            var master = G.buildingMRepos.GetBuildingClassMaster(buildingClassId);
            // The building being moved is passed as self so its own ground does not block it; null
            // checks against every building.
            foreach (var b in InternalBuilding.Where(b => b != self))
            {
                var other = G.buildingMRepos.GetBuildingClassMaster(b.BuildingClassId);
                // Rectangles clash only when they overlap on both axes with half open edges: a 2
                // wide building at x 0 and a new one at x 2 only touch, so they do not clash.
                if (x < b.X + other.size_x && b.X < x + master.size_x && y < b.Y + other.size_y && b.Y < y + master.size_y)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The buildings at work (built, raised or removed) now.
        /// </summary>
        public int BuildingNum
        {
            // A building counts while its remaining shorten time is above 0.
            get { return InternalBuilding.Count(b => b.RemainShortenTime > 0); }
        }

        public int SameTimeBuildNum
        {
            get
            {
                var master = G.playerMRepos.GetPersonLevelMaster(G.playerService.Level);
                // With no level master, one building at a time is allowed.
                return master == null ? 1 : master.multi_build_limit;
            }
        }

        public bool IsMaxSameTimeBuildNum()
        {
            return BuildingNum >= SameTimeBuildNum;
        }

        public IBuilding GetLowShortenCostBuilding()
        {
            // Among buildings still at work, the one with the lowest CostShortenTime; null when
            // none is at work.
            return InternalBuilding.Where(b => b.RemainShortenTime > 0).OrderBy(b => b.CostShortenTime).FirstOrDefault();
        }

        public BuildStatus GetStatusBuild(int buildingClassId)
        {
            var master = G.buildingMRepos.GetBuildingClassMaster(buildingClassId);
            var civ = G.playerCivilization.CurrentCivilization;
            // Checks run in a fixed order and the first failure is returned: civilization, age,
            // count limit, concurrent work, then resources and money.
            if (master.civilization_m_id != null && master.civilization_m_id.Value != civ.CivilizationID)
            {
                return BuildStatus.CIVILIZATION_DISCREPANCY;
            }
            if (master.age > civ.Age)
            {
                return BuildStatus.INSUFFICIENT_AGE;
            }
            if (GetNumberBuilt(buildingClassId) >= GetBuildingLimitNum(buildingClassId))
            {
                return BuildStatus.MAX_NUMBER_BUILT;
            }
            if (IsMaxSameTimeBuildNum())
            {
                return BuildStatus.MAX_SAME_TIME_BUILD_NUM;
            }
            // Level 0 costs are used, so a running discount is taken into account.
            if (!HasResource(GetCostResourceBuild(buildingClassId, 0)) || G.playerService.VirtualMoney < GetCostMoneyBuild(buildingClassId, 0))
            {
                return BuildStatus.RESOURCE_NOT_ENOUGH;
            }
            return BuildStatus.AVAILABLE;
        }

        public BuildStatus GetStatusBuild(int buildingClassId, int x, int y)
        {
            // Ground is checked first, so occupied ground reports NOT_VACANT whatever else would
            // fail.
            return IsVacant(buildingClassId, x, y, null) ? GetStatusBuild(buildingClassId) : BuildStatus.NOT_VACANT;
        }

        public bool CanBuild(int buildingClassId)
        {
            return GetStatusBuild(buildingClassId) == BuildStatus.AVAILABLE;
        }

        public bool CanBuild(int buildingClassId, int x, int y)
        {
            return GetStatusBuild(buildingClassId, x, y) == BuildStatus.AVAILABLE;
        }

        /// <summary>
        /// Starts a new building: its cost is paid and it stands under construction for the build period.
        /// </summary>
        public ResultBuild Build(int buildingClassId, int x, int y)
        {
            var status = GetStatusBuild(buildingClassId, x, y);
            if (status != BuildStatus.AVAILABLE)
            {
                // Any status other than AVAILABLE aborts before anything is paid, with the status
                // name as the message.
                throw new Exception(status.ToString());
            }
            var cost = GetCostResourceBuild(buildingClassId, 0);
            int money = GetCostMoneyBuild(buildingClassId, 0);
            G.playerService.ConsumeResource(cost);
            G.playerService.VirtualMoney -= money;
            // While a discount runs, the build lasts the discount's remaining seconds instead of
            // the level 1 period: a discount ending 600 seconds from now gives a 600 second build.
            int period = IsDiscounted(buildingClassId) ? DiscountedPeriod(buildingClassId) : G.buildingMRepos.GetBuildingLevelMaster(buildingClassId, 1).PeriodBuild;
            var building = AddBuilding(buildingClassId, x, y, period);
            // The command carries the new building's record plus what was paid; any money paid
            // selects city_build_money.
            var command = new Dictionary<string, object>(building.GetData().Serialize());
            command["used_resource"] = cost.GetData().Serialize();
            command["used_money"] = money;
            G.commandQueue.CityCommand(money > 0 ? CommandCode.city_build_money : CommandCode.city_build, command);
            return new ResultBuild();
        }

        private Building AddBuilding(int buildingClassId, int x, int y, int period)
        {
            // Example: with MaxBuildingId 41 the new building gets 42, so the new id is above
            // every id handed out before.
            MaxBuildingId++;
            var civ = G.playerCivilization.CurrentCivilization;
            var building = new Building(MaxBuildingId, buildingClassId, x, y, civ.CivilizationID, civ.Age, period);
            buildings.Add(building);
            return building;
        }

        /// <summary>
        /// Building items are the interior's building_items records, each naming a building_m_id.
        /// </summary>
        private PersonBuildingItem BuildingItem(int buildingClassId)
        {
            // The first matching item. Records without building_m_id are skipped, and the value is
            // converted because record data values are objects.
            return G.itemService.GetBuildingItemsData().FirstOrDefault(i => i.data != null && i.data.ContainsKey("building_m_id")
                && Convert.ToInt32(i.data["building_m_id"]) == buildingClassId);
        }

        public BuildStatus GetStatusBuildWithItem(int buildingClassId)
        {
            if (BuildingItem(buildingClassId) == null)
            {
                // Without a matching item the status is RESOURCE_NOT_ENOUGH.
                return BuildStatus.RESOURCE_NOT_ENOUGH;
            }
            return IsMaxSameTimeBuildNum() ? BuildStatus.MAX_SAME_TIME_BUILD_NUM : BuildStatus.AVAILABLE;
        }

        public BuildStatus GetStatusBuildWithItem(int buildingClassId, int x, int y)
        {
            return IsVacant(buildingClassId, x, y, null) ? GetStatusBuildWithItem(buildingClassId) : BuildStatus.NOT_VACANT;
        }

        public ResultBuild BuildWithItem(int buildingClassId, int x, int y)
        {
            var status = GetStatusBuildWithItem(buildingClassId, x, y);
            if (status != BuildStatus.AVAILABLE)
            {
                throw new Exception(status.ToString());
            }
            // The item is taken out of the list GetBuildingItemsData returns; no resources or
            // money are paid and no discount period applies.
            G.itemService.GetBuildingItemsData().Remove(BuildingItem(buildingClassId));
            var building = AddBuilding(buildingClassId, x, y, G.buildingMRepos.GetBuildingLevelMaster(buildingClassId, 1).PeriodBuild);
            G.commandQueue.CityCommand(CommandCode.city_build_item, new Dictionary<string, object>(building.GetData().Serialize()));
            return new ResultBuild();
        }

        public IList<IBuildingClassData> GetAvailableBuildingClassData()
        {
            int civId = CurrentCivilizationId;
            // Classes of the current civilization or of none, without expand objects, in master
            // sort order.
            return G.buildingMRepos.GetBuildingClassMasterList()
                .Where(m => m.civilization_m_id == null || m.civilization_m_id.Value == civId)
                .Where(m => m.building_category != BuildingCategory.expand_object)
                .OrderBy(m => m.sort)
                .Select(m => (IBuildingClassData)new BuildingClassData(m.building_m_id))
                .ToList();
        }

        public IBuildingClassData GetAvailableBuildingClassData(int building_m_id)
        {
            // Null when the class is not on offer for the current civilization.
            return GetAvailableBuildingClassData().FirstOrDefault(d => d.BuildingClassID == building_m_id);
        }

        public IList<IBuildingClassData> GetAvailableFilteringBuildingClassData(BuildingFilterType type)
        {
            return GetAvailableBuildingClassData().Where(d => Matches(d, type)).ToList();
        }

        private bool Matches(IBuildingClassData d, BuildingFilterType type)
        {
            switch (type)
            {
                case BuildingFilterType.BuildableAll:
                    return CanBuild(d.BuildingClassID);
                case BuildingFilterType.Resources:
                    // These range checks follow the declaration order of BuildingCategory, so each
                    // filter covers the categories declared between its two ends.
                    return d.BuildingCategory >= BuildingCategory.produce_resource_food && d.BuildingCategory <= BuildingCategory.pool_resource;
                case BuildingFilterType.Soldier:
                    return d.BuildingCategory >= BuildingCategory.produce_soldier_militia && d.BuildingCategory <= BuildingCategory.pool_soldier;
                case BuildingFilterType.Decoration:
                    return d.BuildingCategory == BuildingCategory.decoration;
                case BuildingFilterType.Other:
                    // Whatever falls in none of the three groups above.
                    return !Matches(d, BuildingFilterType.Resources) && !Matches(d, BuildingFilterType.Soldier) && !Matches(d, BuildingFilterType.Decoration);
                default:
                    return true;
            }
        }

        public bool HasReadBuilding(int buildingClassId)
        {
            // Read class ids are kept as longs in person data; a null list means none has been
            // read.
            var read = G.personDataService.CITY_READ_BUILDINGS;
            return read != null && read.Contains(buildingClassId);
        }

        public void ReadBuilding(int buildingClassId)
        {
            // The list is written back only when an id is added.
            var read = G.personDataService.CITY_READ_BUILDINGS ?? new List<long>();
            if (!read.Contains(buildingClassId))
            {
                read.Add(buildingClassId);
                G.personDataService.CITY_READ_BUILDINGS = read;
            }
        }

        /// <summary>
        /// After a civilization change, the town center takes the new civilization.
        /// </summary>
        public void CorrectTownCenterCivilizationId(int civilizationId)
        {
            foreach (var b in InternalBuilding.Where(b => b.BuildingCategory == BuildingCategory.town_center && b.CivilizationId != civilizationId))
            {
                b.SetCivilization(civilizationId);
            }
        }

        public DataModel.ResourceSet GetExteriorChangeCost(IBuilding building)
        {
            // Cost of the building's current level, with level 0 treated as 1, scaled by the rate
            // Permillion.ToRate gives for BUILDING_APPEARANCE_CHANGE_RATE. Without a level master
            // the cost is empty.
            var master = G.buildingMRepos.GetBuildingLevelMaster(building.BuildingClassId, Math.Max(1, building.Level));
            return master == null ? DataModel.ResourceSet.Empty : master.CostBuild * Permillion.ToRate(G.constant.BUILDING_APPEARANCE_CHANGE_RATE);
        }

        // Build costs

        private static BuildingDiscountMaster Discount(int buildingClassId)
        {
            // Looked up for the current civilization at the clock's now, so the answer can change
            // over time.
            return G.buildingMRepos.GetBuildingDiscountMaster(buildingClassId, G.playerCivilization.CurrentCivilization.CivilizationID, G.Clock.Now);
        }

        public static bool IsDiscounted(int buildingClassId)
        {
            return Discount(buildingClassId) != null;
        }

        /// <summary>
        /// Seconds the discount still runs; 0 without one.
        /// </summary>
        public static int DiscountedPeriod(int buildingClassId)
        {
            var discount = Discount(buildingClassId);
            // Example: a discount ending at 1000 with the clock at 400 gives 600; a discount
            // already ended gives 0.
            return discount == null ? 0 : (int)Math.Max(0, discount.discount_end - G.Clock.Now);
        }

        /// <summary>
        /// The resources that take the building from the given level to the next; a new building
        /// (level 0) pays the discounted cost while a discount runs.
        /// </summary>
        public static DataModel.ResourceSet GetCostResourceBuild(int buildingClassId, int level)
        {
            // Only a new building uses the discount; otherwise the next level's master holds the
            // cost, so level 2 reads level 3's cost.
            var discount = level == 0 ? Discount(buildingClassId) : null;
            if (discount != null)
            {
                return new DataModel.ResourceSet(discount.cost_food, discount.cost_wood, discount.cost_stone, discount.cost_gold);
            }
            var master = G.buildingMRepos.GetBuildingLevelMaster(buildingClassId, level + 1);
            // Without a master for the next level the cost is empty.
            return master == null ? DataModel.ResourceSet.Empty : master.CostBuild;
        }

        public static int GetCostMoneyBuild(int buildingClassId, int level)
        {
            // Money follows the same rule as resources: the discount for level 0, otherwise the
            // next level's master, and 0 without one.
            var discount = level == 0 ? Discount(buildingClassId) : null;
            if (discount != null)
            {
                return discount.cost_money;
            }
            var master = G.buildingMRepos.GetBuildingLevelMaster(buildingClassId, level + 1);
            return master == null ? 0 : master.cost_money;
        }

        // Expand objects

        public int GetExpandObjectDestroyedCount(int size)
        {
            int count;
            // A size never counted gives 0.
            return expandObjectDestroyedCounts.TryGetValue(size, out count) ? count : 0;
        }

        public void CountExpandObjectDestroyed(int size)
        {
            // An unknown size starts from 0, so its first count is 1.
            expandObjectDestroyedCounts[size] = GetExpandObjectDestroyedCount(size) + 1;
        }

        /// <summary>
        /// The whole ground of the town is open on this build: no ground is locked.
        /// </summary>
        public bool IsLocked(int x, int y)
        {
            return false;
        }

        public UnlockGroundStatus GetStatusUnlockGround(int x, int y)
        {
            // IsLocked is false here, so the status is UNAVAILABLE and UnlockGround throws with
            // that name.
            return IsLocked(x, y) ? UnlockGroundStatus.NO_ITEM : UnlockGroundStatus.UNAVAILABLE;
        }

        public void UnlockGround(int x, int y)
        {
            throw new Exception(GetStatusUnlockGround(x, y).ToString());
        }

        public int GetNumberGroundUnlockItem()
        {
            return 0;
        }

        // Soldiers

        /// <summary>
        /// The pool holds every soldier of the town, those still in training included.
        /// </summary>
        public void AddSoldiersInPool(int soldierTypeId, int number)
        {
            int have;
            // A type not yet held starts from 0; a negative number takes soldiers away.
            soldierPool.TryGetValue(soldierTypeId, out have);
            soldierPool[soldierTypeId] = have + number;
        }

        public Dictionary<int, int> GetSoldierCounts()
        {
            // Ready soldiers per type: the pool count minus those of that type still in training.
            // Example: 10 archers held with 3 training gives 7.
            return soldierPool.ToDictionary(s => s.Key, s => s.Value - GetNumberSoldiersNotReady(s.Key));
        }

        public int GetSoldierCount(int soldierTypeId)
        {
            int have;
            soldierPool.TryGetValue(soldierTypeId, out have);
            return have - GetNumberSoldiersNotReady(soldierTypeId);
        }

        public int SoldierCount
        {
            // The sum of ready soldiers over all types.
            get { return GetSoldierCounts().Values.Sum(); }
        }

        public int SoldierCapacity
        {
            // Only completed buildings add soldier capacity.
            get { return Completed.Sum(b => b.SoldierCapacity); }
        }

        public int SoldierPoolVacancy
        {
            // Uses the full pool, training soldiers included, so soldiers still in training
            // already take room.
            get { return SoldierCapacity - soldierPool.Values.Sum(); }
        }

        public void ReduceSoldiers(int soldierTypeId, int number)
        {
            // Taken from the pool here, then queued as a reduce_soldiers command.
            AddSoldiersInPool(soldierTypeId, -number);
            G.commandQueue.CityCommand(CommandCode.reduce_soldiers, new Dictionary<string, object>
            {
                { "soldier_m_id", soldierTypeId }, { "number", number }
            });
        }

        public int GetNumberSoldiersNotReady()
        {
            return ProducingSoldiers.Values.Sum(p => p.NumberNotReady);
        }

        public int GetNumberSoldiersNotReady(int soldierTypeId)
        {
            // Only training records of this soldier type count.
            return ProducingSoldiers.Values.Where(p => p.SoldierTypeId == soldierTypeId).Sum(p => p.NumberNotReady);
        }

        public bool IsAnySoldiersTrainingNotReady()
        {
            return GetNumberSoldiersNotReady() > 0;
        }

        /// <summary>
        /// The training of a soldier building; one is made for a building that has not trained yet. Other buildings
        /// have none.
        /// </summary>
        public IProduceSoldierBuilding GetProduceSoldierBuilding(int buildingId)
        {
            ProduceSoldierBuilding produce;
            if (!ProducingSoldiers.TryGetValue(buildingId, out produce))
            {
                var building = GetBuilding(buildingId);
                // Only categories from produce_soldier_militia through produce_soldier_cavalry, by
                // declaration order, get a training record; an unknown building or any other
                // category gives null.
                if (building == null || building.BuildingCategory < BuildingCategory.produce_soldier_militia || building.BuildingCategory > BuildingCategory.produce_soldier_cavalry)
                {
                    return null;
                }
                // A new record with zero counts at the clock's now is stored, so later reads and
                // GetProducingSoldiersData return it too.
                produce = new ProduceSoldierBuilding(new PersonSoldierProduce(buildingId, 0, 0, 0, 0, G.Clock.Now, 0, 0, 0, 0));
                ProducingSoldiers[buildingId] = produce;
            }
            return produce;
        }

        public List<long> GetProducingSoldiersBuildingIds()
        {
            // Buildings that still have soldiers not ready, with their ids as long.
            return ProducingSoldiers.Values.Where(p => p.NumberNotReady > 0).Select(p => (long)p.BuildingId).ToList();
        }

        public int GetPeriod(int buildingClassId, int soldierTypeId)
        {
            return ProduceSoldierBuilding.GetPeriod(buildingClassId, soldierTypeId);
        }

        public DataModel.ResourceSet GetSoldierProductionCost(int buildingClassId, int level, int soldierTypeId, bool honorTech = true)
        {
            return ProduceSoldierBuilding.GetCost(buildingClassId, level, soldierTypeId, honorTech);
        }

        /// <summary>
        /// The soldier types that the town's soldier buildings can train, each with its cost and period, then those held in
        /// the pool that no finished building trains, with no cost and no period.
        /// </summary>
        public IList<ISoldierTypeData> GetAvailableSoldierTypeData(SoldierSortType sortType = SoldierSortType.IDDesc, SoldierGroupType? groupType = null)
        {
            var list = new List<ISoldierTypeData>();
            // True when a group is given and the soldier's type is not in DeckService.SoldierGroup
            // for it; with no group every type passes.
            Func<int, bool> outOfGroup = id => groupType != null && !DeckService.SoldierGroup[groupType.Value].Contains(G.unitMRepos.GetBattleSoldierMaster(id).soldier_type);
            foreach (var b in Completed.Where(b => b.BuildingCategory >= BuildingCategory.produce_soldier_militia && b.BuildingCategory <= BuildingCategory.produce_soldier_cavalry))
            {
                // The cast needs the record GetProduceSoldierBuilding keeps, which it creates for
                // a soldier building that has not trained yet.
                var produce = (ProduceSoldierBuilding)GetProduceSoldierBuilding(b.BuildingId);
                foreach (int id in produce.GetAvailableSoldierClassIds())
                {
                    // The first building that offers a type sets its cost and period; later
                    // buildings with the same type are skipped.
                    if (list.Any(s => s.SoldierTypeId == id))
                    {
                        continue;
                    }
                    if (outOfGroup(id))
                    {
                        continue;
                    }
                    list.Add(new SoldierTypeData(id, produce.GetCost(id), produce.GetPeriod(id)));
                }
            }
            // Types held in the pool but not trainable here are added with zero cost and period,
            // and the group filter applies to them too.
            foreach (int id in soldierPool.Keys.Where(id => !outOfGroup(id) && !list.Any(s => s.SoldierTypeId == id)))
            {
                list.Add(new SoldierTypeData(id, new DataModel.ResourceSet(0, 0, 0, 0), 0));
            }
            return Sort(list, sortType);
        }

        private static IList<ISoldierTypeData> Sort(List<ISoldierTypeData> list, SoldierSortType sortType)
        {
            Func<ISoldierTypeData, double> key;
            switch (sortType)
            {
                case SoldierSortType.SortAsc: key = s => s.Master.Master.sort; break;
                case SoldierSortType.HPAsc: case SoldierSortType.HPDesc: key = s => s.Master.Health; break;
                case SoldierSortType.AttackAsc: case SoldierSortType.AttackDesc: key = s => s.Master.Attack; break;
                case SoldierSortType.DefenceAsc: case SoldierSortType.DefenceDesc: key = s => s.Master.Defense; break;
                case SoldierSortType.RangeDefenceAsc: case SoldierSortType.RangeDefenceDesc: key = s => s.Master.RangeDefense; break;
                case SoldierSortType.MoveSpeedAsc: case SoldierSortType.MoveSpeedDesc: key = s => s.Master.MoveSpeed; break;
                case SoldierSortType.MaxAttackRangeAsc: case SoldierSortType.MaxAttackRangeDesc: key = s => s.Master.MaxAttackRange; break;
                case SoldierSortType.AttackSpeedAsc: case SoldierSortType.AttackSpeedDesc: key = s => s.Master.AttackSpeed; break;
                case SoldierSortType.PreparationTimeAsc: case SoldierSortType.PreparationTimeDesc: key = s => s.Period; break;
                // IDDesc and any unlisted sort use the negated id in ascending order, which puts
                // higher ids first: ids 3 and 7 come out 7, 3.
                default: key = s => -s.SoldierTypeId; break;
            }
            // Other sorts ending in Desc reverse the key; IDDesc is left out because its key is
            // already negated. Ties go to the higher id first in both directions.
            bool descending = sortType.ToString().EndsWith("Desc") && sortType != SoldierSortType.IDDesc;
            var sorted = descending ? list.OrderByDescending(key).ThenByDescending(s => s.SoldierTypeId) : list.OrderBy(key).ThenByDescending(s => s.SoldierTypeId);
            return sorted.ToList();
        }

        public IBatchTrainingResult GetBatchTrainingSoldierBudget()
        {
            return new BatchTrainingSoldier().GetBatchTrainingSoldierBudget();
        }

        // Resource bonuses

        public void AddResourceBonus(PersonResourceBonus bonus)
        {
            // A bonus replaces any already held for the same building, so each building keeps one.
            resourceBonuses.RemoveAll(b => b.building_id == bonus.building_id);
            resourceBonuses.Add(bonus);
        }

        public bool HasResourceBonus(int buildingId)
        {
            // Active only while expired_at lies after the clock's now.
            return resourceBonuses.Any(b => b.building_id == buildingId && b.expired_at > G.Clock.Now);
        }

        // Market

        public int GetTradeRate(DataModel.ResourceType givingType, DataModel.ResourceType takingType)
        {
            return G.buildingMRepos.GetBuildingMarketPlaceTradeRate((int)givingType, (int)takingType);
        }

        public void TradeResource(DataModel.ResourceType givingType, int givingAmount, DataModel.ResourceType takingType, int takingAmount)
        {
            // The caller gives both sides of the trade; the giving side is paid and the taking
            // side added locally before the command is queued.
            var giving = new DataModel.ResourceSet(givingType, givingAmount);
            var taking = new DataModel.ResourceSet(takingType, takingAmount);
            G.playerService.ConsumeResource(giving);
            G.playerService.Resource += taking;
            G.commandQueue.CityCommand(CommandCode.trade_resource, new Dictionary<string, object>
            {
                { "used_resource", giving.GetData().Serialize() }, { "added_resource", taking.GetData().Serialize() }
            });
        }

        // Server

        public void GetLatestRewardAndInformationCount(Action<int, int, OperationMaintenanceNews, long> callback)
        {
            // The callback also gets the clock's now at the time the reply arrives.
            G.interiorServiceRemote.GetLatestRewardAndInformationCount(r =>
                callback(r.reward_count, r.information_count, r.maintenance_news, G.Clock.Now));
        }

        // The interior records sent with interior/save

        public List<PersonBuilding> GetBuildingsData()
        {
            // Records of standing buildings only, since removed ones are pruned first.
            return InternalBuilding.Select(b => b.GetData()).ToList();
        }

        public List<PersonSoldier> GetSoldiersData()
        {
            // Pool counts include soldiers still in training.
            return soldierPool.Select(s => new PersonSoldier(s.Key, s.Value)).ToList();
        }

        public List<PersonSoldierProduce> GetProducingSoldiersData()
        {
            return ProducingSoldiers.Values.Select(p => p.Data).ToList();
        }

        public List<PersonResourceBonus> GetResourceBonusesData()
        {
            // The held list itself is returned.
            return resourceBonuses;
        }
    }
}
