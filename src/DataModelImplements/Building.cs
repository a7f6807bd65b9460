/*
 * Keeps one town building as a string-keyed record and reads everything else from it and from the
 * building master repositories. Reading Status or Level first runs Update, which finishes any
 * timed work whose end time has passed, so the state moves forward whenever it is read. Each
 * action checks its GetStatus method and throws the status text when refused. It then charges or
 * refunds the player, edits the record, and queues a town command built from a copy of the record
 * plus the resources or money involved. Production depends on time: stock grows from harvested_at
 * at the hourly rate up to capacity, and a partial harvest moves harvested_at back so the
 * remainder is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using DataModel.BuildingClasses;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// A building of the player's town. Its state is the record the server keeps (building_id,
    /// building_m_id, x, y, level, status, civilization_id, civilization_age, started_at, end_at,
    /// harvested_at, civ_exp_received); work in progress (building, raising a level, removing)
    /// completes by the clock, and every change is queued as a town command carrying the record.
    /// </summary>
    public class Building : IBuilding
    {
        /// <summary>
        /// The server's record, read through Int and Long by key. Every change to the building is
        /// written here before the matching command is queued.
        /// </summary>
        private readonly Dictionary<string, object> data;

        /// <summary>
        /// Works on the dictionary the loaded record carries, so keys missing from it read as 0
        /// through Int and Long.
        /// </summary>
        public Building(PersonBuilding sister)
        {
            data = sister.data;
        }

        /// <summary>
        /// A new building starts at level 0, under construction, with its clock running for the
        /// build period. harvested_at is set to the end time so production counts from completion.
        /// civ_exp_received starts true, so nothing can be received until Update completes level 1
        /// and clears the flag.
        /// </summary>
        public Building(int buildingId, int buildingClassId, int x, int y, int civilizationId, int civilizationAge, int period)
        {
            long now = G.Clock.Now;
            data = new Dictionary<string, object>
            {
                { "building_id", buildingId }, { "building_m_id", buildingClassId }, { "x", x }, { "y", y },
                { "level", 0 }, { "status", (int)BuildingStatus.UNDER_CONSTRUCTION },
                { "civilization_id", civilizationId }, { "civilization_age", civilizationAge },
                { "started_at", now }, { "end_at", now + period }, { "harvested_at", now + period }, { "civ_exp_received", true },
            };
        }

        private int Int(string key)
        {
            object v;
            // A missing key or a null value reads as 0. Convert accepts whatever numeric type the
            // record holds.
            return data.TryGetValue(key, out v) && v != null ? Convert.ToInt32(v) : 0;
        }

        private long Long(string key)
        {
            object v;
            return data.TryGetValue(key, out v) && v != null ? Convert.ToInt64(v) : 0;
        }

        public PersonBuilding GetData()
        {
            // Completes any due work first, so the returned record never shows work whose end time
            // has passed.
            Update();
            return new PersonBuilding(data);
        }

        /// <summary>
        /// Finishes the work whose time has come: a build or a raise adds a level, and the
        /// civilization experience of the new level becomes receivable.
        /// </summary>
        private void Update()
        {
            // The status is read before the time check. For AVAILABLE or REMOVED the switch does
            // nothing, so a past end_at on a building at rest has no effect.
            var status = (BuildingStatus)Int("status");
            if (Long("end_at") > G.Clock.Now)
            {
                return;
            }
            switch (status)
            {
                case BuildingStatus.UNDER_CONSTRUCTION:
                case BuildingStatus.RAISING_LEVEL:
                    // A completed build goes from 0 to 1, and a completed raise adds one level.
                    // Either way the building becomes AVAILABLE, and the new level's civilization
                    // experience becomes receivable.
                    data["level"] = Int("level") + 1;
                    data["status"] = (int)BuildingStatus.AVAILABLE;
                    data["civ_exp_received"] = false;
                    if (status == BuildingStatus.UNDER_CONSTRUCTION)
                    {
                        // Only a completed build moves harvested_at to the completion time. A
                        // raise leaves it as is, because the building was already producing.
                        data["harvested_at"] = Long("end_at");
                    }
                    break;
                case BuildingStatus.REMOVING:
                    // Removal needs no level change. The building is simply marked REMOVED when
                    // its time is up.
                    data["status"] = (int)BuildingStatus.REMOVED;
                    break;
            }
        }

        private void Queue(CommandCode code, DataModel.ResourceSet? used = null, DataModel.ResourceSet? added = null, int usedMoney = 0)
        {
            // The command is a shallow copy, so later edits to the record do not change a command
            // already queued.
            var command = new Dictionary<string, object>(data);
            if (used.HasValue)
            {
                command["used_resource"] = used.Value.GetData().Serialize();
            }
            if (added.HasValue)
            {
                command["added_resource"] = added.Value.GetData().Serialize();
            }
            // Money is sent only when nonzero. Callers that pay nothing leave used_money out of
            // the command.
            if (usedMoney != 0)
            {
                command["used_money"] = usedMoney;
            }
            G.commandQueue.CityCommand(code, command);
        }

        /// <summary>
        /// Only sets the clock and status. The caller charges the player and queues the command
        /// afterwards.
        /// </summary>
        private void StartWork(BuildingStatus status, int period)
        {
            long now = G.Clock.Now;
            data["status"] = (int)status;
            data["started_at"] = now;
            data["end_at"] = now + period;
        }

        /// <summary>
        /// Looked up again on each read from the repository, by the class id held in the record.
        /// </summary>
        private BuildingMaster Master { get { return G.buildingMRepos.GetBuildingClassMaster(BuildingClassId); } }

        private BuildingLevelMaster LevelMaster(int level)
        {
            return G.buildingMRepos.GetBuildingLevelMaster(BuildingClassId, level);
        }

        // IOtherBuilding

        public int BuildingId { get { return Int("building_id"); } }

        public int BuildingClassId { get { return Int("building_m_id"); } }

        public int X { get { return Int("x"); } }

        public int Y { get { return Int("y"); } }

        public string Name { get { return Master.Name; } }

        public string Description
        {
            // A building under construction is at level 0, so level 1's row is read then. With no
            // row, the text is empty.
            get { var m = LevelMaster(Math.Max(1, Level)); return m == null ? string.Empty : m.Description; }
        }

        public string ShortDescription
        {
            get { var m = LevelMaster(Math.Max(1, Level)); return m == null ? string.Empty : m.ShortDescription; }
        }

        public BuildingCategory BuildingCategory { get { return Master.building_category; } }

        public string SelectSE { get { return Master.select_se; } }

        public string AmbientSE { get { return Master.ambient_se; } }

        public BuildingStatus Status
        {
            get { Update(); return (BuildingStatus)Int("status"); }
        }

        /// <summary>
        /// No work is in progress on the building.
        /// </summary>
        public bool IsStaticStatus
        {
            get
            {
                var status = Status;
                return status != BuildingStatus.UNDER_CONSTRUCTION && status != BuildingStatus.RAISING_LEVEL && status != BuildingStatus.REMOVING;
            }
        }

        public int Level
        {
            get { Update(); return Int("level"); }
        }

        public int CivilizationId { get { return Int("civilization_id"); } }

        public int CivilizationGraphicId { get { return CivilizationId; } }

        public int CivilizationAge { get { return Int("civilization_age"); } }

        // IBuilding

        public int BuildType
        {
            get
            {
                switch (BuildingCategory)
                {
                    // Categories missing from this list, such as expand objects or wonders, fall
                    // to Decoration.
                    case BuildingCategory.town_center: return global::BuildType.TownCenter;
                    case BuildingCategory.pool_soldier: return global::BuildType.ArmyHousing;
                    case BuildingCategory.pool_resource: return global::BuildType.Storehouse;
                    case BuildingCategory.embassy: return global::BuildType.Embassy;
                    case BuildingCategory.marketplace: return global::BuildType.Marketplace;
                    case BuildingCategory.produce_resource_food: return global::BuildType.Mill;
                    case BuildingCategory.produce_resource_wood: return global::BuildType.LumberCamp;
                    case BuildingCategory.produce_resource_stone: return global::BuildType.MiningCamp;
                    case BuildingCategory.produce_resource_gold: return global::BuildType.Forge;
                    case BuildingCategory.produce_soldier_militia: return global::BuildType.Barracks;
                    case BuildingCategory.produce_soldier_spearman: return global::BuildType.SpearmanTraining;
                    case BuildingCategory.produce_soldier_cavalry: return global::BuildType.Stable;
                    case BuildingCategory.produce_soldier_archer: return global::BuildType.ArcheryRange;
                    default: return global::BuildType.Decoration;
                }
            }
        }

        public DataModel.ResourceSet? CostRaiseLevel
        {
            // The next level's build cost. It is null when no row exists for the next level, which
            // GetStatusRaiseLevel reports as MAX_LEVEL.
            get { var m = LevelMaster(Level + 1); return m == null ? (DataModel.ResourceSet?)null : m.CostBuild; }
        }

        public int? PeriodRaiseLevel
        {
            get { var m = LevelMaster(Level + 1); return m == null ? (int?)null : m.PeriodBuild; }
        }

        public int PeriodRemove
        {
            // The current level's removal time, with level 0 read as 1. It is 0 when no row
            // exists.
            get { var m = LevelMaster(Math.Max(1, Level)); return m == null ? 0 : m.PeriodRemove; }
        }

        public int PeriodBuild
        {
            // Always level 1's build time, which is the time to put up a new building.
            get { var m = LevelMaster(1); return m == null ? 0 : m.PeriodBuild; }
        }

        private long Remaining(BuildingStatus status)
        {
            // Status runs Update first, so finished work reads as its new status and gives 0. Time
            // already past is clamped to 0.
            return Status == status ? Math.Max(0, Long("end_at") - G.Clock.Now) : 0;
        }

        private double RemainingRatio(BuildingStatus status)
        {
            long total = Long("end_at") - Long("started_at");
            // For example, started_at 100, end_at 400 and now 250 with a matching status give 150
            // / 300 = 0.5. A zero or negative span gives 0.
            return total <= 0 ? 0 : Remaining(status) / (double)total;
        }

        public long RemainingTimeBuild { get { return Remaining(BuildingStatus.UNDER_CONSTRUCTION); } }

        public long RemainingTimeRaiseLevel { get { return Remaining(BuildingStatus.RAISING_LEVEL); } }

        public long RemainingTimeRemove { get { return Remaining(BuildingStatus.REMOVING); } }

        public double RemainingRatioBuild { get { return RemainingRatio(BuildingStatus.UNDER_CONSTRUCTION); } }

        public double RemainingRatioRaiseLevel { get { return RemainingRatio(BuildingStatus.RAISING_LEVEL); } }

        public double RemainingRatioRemove { get { return RemainingRatio(BuildingStatus.REMOVING); } }

        // Production

        private DataModel.ResourceType GainType
        {
            get { return Master.StorageType; }
        }

        private int Capacity(int level)
        {
            var m = G.buildingMRepos.GetBuildingResourceGainMaster(BuildingClassId, level);
            return m == null ? 0 : m.pool_amount;
        }

        public int StorageCapacity { get { return Capacity(Level); } }

        /// <summary>
        /// Reads the same level and row as StorageCapacity.
        /// </summary>
        public int StaticStorageCapacity { get { return Capacity(Level); } }

        public double StorageSpeedFactor
        {
            get
            {
                var type = Master.gain_resource_type;
                // A building with no gain type has a factor of 0. Otherwise the factor comes from
                // the player's unlocked technologies.
                return type == null ? 0 : BuildingUtil.GetStorageSpeedFactor(type.Value, G.technologyTree.UnlockedTechnologies);
            }
        }

        public int ProducePerHour
        {
            // The hourly rate at the current level, rounded to the nearest integer.
            get { return (int)Math.Round(BuildingUtil.ProducePerHourCalculation(BuildingClassId, Level, StorageSpeedFactor)); }
        }

        public int PeriodFillStorage
        {
            get { return BuildingUtil.PeriodFillStorageCalculation(BuildingClassId, Level, StorageSpeedFactor); }
        }

        /// <summary>
        /// What has been produced since the last harvest, up to the storage capacity.
        /// </summary>
        public int Storage
        {
            get
            {
                // Buildings that gain nothing, and buildings still under construction, hold no
                // stock.
                if (GainType == DataModel.ResourceType.NONE || Status == BuildingStatus.UNDER_CONSTRUCTION)
                {
                    return 0;
                }
                // The clamp covers a harvested_at still in the future, as a new building has.
                long elapsed = Math.Max(0, G.Clock.Now - Long("harvested_at"));
                // For example, 120 per hour over 1800 seconds gives 120 * 1800 / 3600 = 60, capped
                // at StorageCapacity. The division is integer division, so partial units are
                // dropped.
                return (int)Math.Min(StorageCapacity, ProducePerHour * elapsed / 3600);
            }
        }

        public double GetRatioFull()
        {
            // A capacity of 0 gives a ratio of 0, not a division by zero.
            return StorageCapacity == 0 ? 0 : Storage / (double)StorageCapacity;
        }

        public HarvestStatus GetStatusHarvest()
        {
            // The checks run in a fixed order, and the first match decides: no gain type, nothing
            // to take, town storage full, resource bonus, then shown or hidden by fullness.
            if (GainType == DataModel.ResourceType.NONE)
            {
                return HarvestStatus.IMPOSSIBLE;
            }
            if (Status == BuildingStatus.UNDER_CONSTRUCTION || Storage == 0)
            {
                return HarvestStatus.NOT_AVAILABLE;
            }
            // Full means the town's stock of this resource has reached its capacity. A building
            // with stock can then still not be harvested.
            if (G.city.Resource.GetComponentValue(GainType) >= G.city.Capacity.GetComponentValue(GainType))
            {
                return HarvestStatus.STORAGE_FULL;
            }
            if (G.city.HasResourceBonus(BuildingId))
            {
                return HarvestStatus.RESOURCE_BONUS;
            }
            // Half full or more is AVAILABLE_SHOWN. Below that is AVAILABLE_HIDDEN, and both can
            // be harvested.
            return GetRatioFull() >= 0.5 ? HarvestStatus.AVAILABLE_SHOWN : HarvestStatus.AVAILABLE_HIDDEN;
        }

        public bool CanHarvest()
        {
            var status = GetStatusHarvest();
            // STORAGE_FULL, NOT_AVAILABLE and IMPOSSIBLE are the statuses that block a harvest.
            return status == HarvestStatus.AVAILABLE_HIDDEN || status == HarvestStatus.AVAILABLE_SHOWN || status == HarvestStatus.RESOURCE_BONUS;
        }

        /// <summary>
        /// Takes what the storehouses can hold; what is left stays in the building.
        /// </summary>
        public ResultHarvest Harvest()
        {
            if (!CanHarvest())
            {
                throw new Exception(GetStatusHarvest().ToString());
            }
            int stored = Storage;
            // The free room in town storage for this resource caps the gain.
            int room = G.city.Capacity.GetComponentValue(GainType) - G.city.Resource.GetComponentValue(GainType);
            int gain = Math.Min(stored, room);
            int pph = ProducePerHour;
            // Moves harvested_at back by the time the remainder took to produce, so Storage keeps
            // showing it. For example, stored 100, room 40 and 120 per hour leave 60, which is 60
            // * 3600 / 120 = 1800 seconds back. The next read then gives 120 * 1800 / 3600 = 60.
            // With a rate of 0 it becomes now.
            data["harvested_at"] = G.Clock.Now - (pph == 0 ? 0 : (long)(stored - gain) * 3600 / pph);
            var added = new DataModel.ResourceSet(GainType, gain);
            G.playerService.Resource += added;
            // The command carries the added resource and the updated harvested_at from the record.
            Queue(CommandCode.building_harvest, null, added);
            G.objectiveService.SetHarvestObjective(GainType, gain);
            return new ResultHarvest(gain);
        }

        public DataModel.ResourceSet? StockerCapacity { get { return Stock(Level); } }

        public DataModel.ResourceSet? NextLevelStockerCapacity { get { return Stock(Level + 1); } }

        private DataModel.ResourceSet? Stock(int level)
        {
            var m = G.buildingMRepos.GetBuildingResourceStockMaster(BuildingClassId, level);
            // Null when this level has no stock row. GetStatusRemove then skips the storage check.
            return m == null ? (DataModel.ResourceSet?)null : new DataModel.ResourceSet(m.food, m.wood, m.stone, m.gold);
        }

        public int? NextLevelStorageCapacity
        {
            // Null when the next level has no gain row.
            get { return G.buildingMRepos.GetBuildingResourceGainMaster(BuildingClassId, Level + 1) == null ? (int?)null : Capacity(Level + 1); }
        }

        public int NextLevelPeriodFillStorage
        {
            get { return BuildingUtil.PeriodFillStorageCalculation(BuildingClassId, Level + 1, StorageSpeedFactor); }
        }

        public int NextLevelProducePerHour
        {
            get { return (int)Math.Round(BuildingUtil.ProducePerHourCalculation(BuildingClassId, Level + 1, StorageSpeedFactor)); }
        }

        public int SoldierCapacity
        {
            // 0 when this level has no soldier stock row, which GetStatusRemove reads as housing
            // no soldiers.
            get { var m = G.buildingMRepos.GetBuildingSoldierStockMaster(BuildingClassId, Level); return m == null ? 0 : m.capacity; }
        }

        public int? NextLevelSoldierCapacity
        {
            get { var m = G.buildingMRepos.GetBuildingSoldierStockMaster(BuildingClassId, Level + 1); return m == null ? (int?)null : m.capacity; }
        }

        public double SoldierPeriodFactor { get { return new BuildingClassData(BuildingClassId).SoldierPeriodFactor; } }

        public double SoldierCostFactor { get { return CostFactor(Level); } }

        public double NextLevelSoldierCostFactor { get { return CostFactor(Level + 1); } }

        /// <summary>
        /// As BuildingClassData.SoldierCostFactor, at the given level of this building.
        /// </summary>
        private double CostFactor(int level)
        {
            SoldierType type;
            switch (BuildingCategory)
            {
                case BuildingCategory.produce_soldier_militia: type = SoldierType.militia; break;
                case BuildingCategory.produce_soldier_spearman: type = SoldierType.spear_man; break;
                case BuildingCategory.produce_soldier_cavalry: type = SoldierType.cavalry; break;
                case BuildingCategory.produce_soldier_archer: type = SoldierType.archer; break;
                // Buildings that train no soldiers keep the full cost factor of 1.0.
                default: return 1.0;
            }
            var m = G.buildingMRepos.GetBuildingSoldierTrainingLevelMaster(BuildingClassId, level);
            // The type-wide bonus plus this level's reduction, in parts per million. For example,
            // 0.1 plus 250000 (0.25) gives 0.35.
            double factor = ProduceSoldierBuilding.GetCostAdditionalFactor(type) + (m == null ? 0 : Permillion.ToRate(m.cost_resource_rate));
            // Returns one minus the reduction, never below 0. With 0.35 the factor is 0.65, and
            // any reduction above 1.0 gives 0.0.
            return factor > 1.0 ? 0.0 : 1.0 - factor;
        }

        // Levels

        public int MaxLevel
        {
            get
            {
                var max = G.buildingMRepos.GetBuildingMaxLevelMaster(BuildingClassId);
                // With no max level row, the current level counts as the maximum, so no raise is
                // offered.
                return max == null ? Level : max.building_level;
            }
        }

        /// <summary>
        /// The first locked technology that holds the next level back, or null.
        /// </summary>
        public ITechnology LevelLimitTechnology
        {
            get
            {
                // Level 1 is the cap before any technology is unlocked. Each unlocked technology
                // in the sorted list raises the cap to its building_level_limit.
                int limit = 1;
                foreach (var m in G.buildingMRepos.GetSortedBuildingTechnologyMasterList(BuildingClassId))
                {
                    var tech = G.technologyTree.GetTechnology(m.technology_m_id);
                    if (!tech.IsUnlocked)
                    {
                        // The scan stops at the first locked technology. That technology is
                        // returned only if the level has reached the cap so far. For example, with
                        // techA (limit 5) unlocked and techB (limit 10) locked, level 5 returns
                        // techB and level 3 returns null.
                        return Level >= limit ? tech : null;
                    }
                    limit = m.building_level_limit;
                }
                return null;
            }
        }

        public RaiseLevelStatus GetStatusRaiseLevel()
        {
            if (Status != BuildingStatus.AVAILABLE)
            {
                return RaiseLevelStatus.NOT_AVAILABLE;
            }
            // Reaching MaxLevel and having no next-level row both count as the top.
            if (Level >= MaxLevel || CostRaiseLevel == null)
            {
                return RaiseLevelStatus.MAX_LEVEL;
            }
            if (LevelLimitTechnology != null)
            {
                return RaiseLevelStatus.LOCKED;
            }
            if (!G.city.HasResource(CostRaiseLevel.Value))
            {
                return RaiseLevelStatus.RESOURCE_NOT_ENOUGH;
            }
            return RaiseLevelStatus.AVAILABLE;
        }

        public bool CanRaiseLevel()
        {
            // The town's limit on simultaneous builds is checked here, on top of the status.
            return GetStatusRaiseLevel() == RaiseLevelStatus.AVAILABLE && !G.city.IsMaxSameTimeBuildNum();
        }

        public void RaiseLevel()
        {
            if (!CanRaiseLevel())
            {
                throw new Exception(GetStatusRaiseLevel().ToString());
            }
            // The cost is read while Level is still the old one, so it is the next level's cost.
            // StartWork then uses the matching period.
            var cost = CostRaiseLevel.Value;
            G.playerService.ConsumeResource(cost);
            StartWork(BuildingStatus.RAISING_LEVEL, PeriodRaiseLevel.Value);
            Queue(CommandCode.building_raise_level, cost);
        }

        public void CancelRaiseLevel()
        {
            if (Status != BuildingStatus.RAISING_LEVEL)
            {
                throw new Exception("not raising level");
            }
            // Level has not changed yet during the raise, so this is the same next-level cost that
            // RaiseLevel charged.
            var refund = CostRaiseLevel.Value;
            G.playerService.Resource += refund;
            data["status"] = (int)BuildingStatus.AVAILABLE;
            // Moving end_at to now together with AVAILABLE leaves no timed work for Update to
            // complete.
            data["end_at"] = G.Clock.Now;
            Queue(CommandCode.building_cancel_raise_level, null, refund);
        }

        /// <summary>
        /// Gives the cost of the build back; the city drops the building.
        /// </summary>
        public void CancelBuild()
        {
            if (Status != BuildingStatus.UNDER_CONSTRUCTION)
            {
                throw new Exception("not under construction");
            }
            // A building under construction is at level 0, so level 1's build cost is what was
            // paid.
            var refund = LevelMaster(1).CostBuild;
            G.playerService.Resource += refund;
            data["status"] = (int)BuildingStatus.REMOVED;
            Queue(CommandCode.building_cancel_build, null, refund);
        }

        // Exterior

        public IList<ICivilization> ExteriorChangeCivilizations
        {
            get { return G.playerCivilization.GetPlayerCivilizationList(); }
        }

        public ExteriorChangeStatus GetStatusExteriorChange()
        {
            // Expand objects, wonders, and buildings whose master belongs to a civilization cannot
            // change their exterior.
            if (BuildingCategory == BuildingCategory.expand_object || BuildingCategory == BuildingCategory.wonder || Master.civilization_m_id != null)
            {
                return ExteriorChangeStatus.NotAvailableBuilding;
            }
            if (Status != BuildingStatus.AVAILABLE)
            {
                return ExteriorChangeStatus.LevelNotEnough;
            }
            return G.city.HasResource(G.city.GetExteriorChangeCost(this)) ? ExteriorChangeStatus.Available : ExteriorChangeStatus.ResourceNotEnough;
        }

        public bool IsLockedForExteriorChange(int civilizationId)
        {
            // A civilization counts as locked unless the player's list has it and it is unlocked.
            return !ExteriorChangeCivilizations.Any(c => c.CivilizationID == civilizationId && c.IsUnlocked);
        }

        public void ChangeExterior(int civ)
        {
            if (GetStatusExteriorChange() != ExteriorChangeStatus.Available || IsLockedForExteriorChange(civ))
            {
                throw new Exception("exterior change not available");
            }
            var cost = G.city.GetExteriorChangeCost(this);
            G.playerService.ConsumeResource(cost);
            // The civilization is set before queueing, so the command carries the new civilization
            // id and age.
            SetCivilization(civ);
            Queue(CommandCode.change_building_exterior, cost);
        }

        /// <summary>
        /// After an age advance, the buildings of that civilization take the new age.
        /// </summary>
        public void ChangeExteriorForAgeEvolved(int civilizationId)
        {
            // Only buildings already of the evolved civilization are touched. The command carries
            // no cost.
            if (CivilizationId == civilizationId)
            {
                SetCivilization(civilizationId);
                Queue(CommandCode.change_building_exterior);
            }
        }

        internal void SetCivilization(int civilizationId)
        {
            data["civilization_id"] = civilizationId;
            var civ = G.playerCivilization.GetPlayerCivilizationList().FirstOrDefault(c => c.CivilizationID == civilizationId);
            // Takes the age from the player's civilization, or 1 when the player's list lacks it.
            data["civilization_age"] = civ == null ? 1 : civ.Age;
        }

        // Move and remove

        public MoveStatus GetStatusMove(int x, int y)
        {
            // The building passes itself to the vacancy check.
            return G.city.IsVacant(BuildingClassId, x, y, this) ? MoveStatus.AVAILABLE : MoveStatus.NOT_VACANT;
        }

        public bool CanMove(int x, int y)
        {
            return GetStatusMove(x, y) == MoveStatus.AVAILABLE;
        }

        public void Move(int x, int y)
        {
            if (!CanMove(x, y))
            {
                throw new Exception(MoveStatus.NOT_VACANT.ToString());
            }
            // The coordinates are written before queueing, so the command carries the new
            // position.
            data["x"] = x;
            data["y"] = y;
            Queue(CommandCode.building_move);
        }

        public RemoveStatus GetStatusRemove()
        {
            // Expand objects have their own removal through RemoveExpand. Masters with
            // destroy_enabled off cannot be removed at all.
            if (BuildingCategory == BuildingCategory.expand_object || !Master.destroy_enabled)
            {
                return RemoveStatus.IMPOSSIBLE;
            }
            if (BuildingCategory == BuildingCategory.town_center)
            {
                return RemoveStatus.LAST_ONE;
            }
            if (Status != BuildingStatus.AVAILABLE)
            {
                return RemoveStatus.NOT_AVAILABLE;
            }
            // Only soldiers not yet ready count. Finished ones do not block removal.
            var producing = G.city.ProducingSoldiers.ContainsKey(BuildingId) ? G.city.ProducingSoldiers[BuildingId] : null;
            if (producing != null && producing.NumberNotReady > 0)
            {
                return RemoveStatus.SOLDIER_TRAINING;
            }
            // Removal is refused when the free soldier room is less than this building's capacity.
            if (SoldierCapacity > 0 && G.city.SoldierPoolVacancy < SoldierCapacity)
            {
                return RemoveStatus.SOLDIER_OVERFLOW;
            }
            // Checks town capacity minus this building's stock minus current resources. When the
            // result is not valid, the status is RESOURCE_DESTROY_CHECK.
            if (StockerCapacity.HasValue && !(G.city.Capacity - StockerCapacity.Value - G.city.Resource).valid())
            {
                return RemoveStatus.RESOURCE_DESTROY_CHECK;
            }
            return RemoveStatus.AVAILABLE;
        }

        public bool CanRemove()
        {
            var status = GetStatusRemove();
            // RESOURCE_DESTROY_CHECK still allows removal. Every other status except AVAILABLE
            // blocks it.
            return status == RemoveStatus.AVAILABLE || status == RemoveStatus.RESOURCE_DESTROY_CHECK;
        }

        public void Remove()
        {
            if (!CanRemove())
            {
                throw new Exception(GetStatusRemove().ToString());
            }
            // Removal is timed. Update marks the building REMOVED once PeriodRemove has passed.
            StartWork(BuildingStatus.REMOVING, PeriodRemove);
            Queue(CommandCode.building_remove);
        }

        public void CancelRemove()
        {
            if (Status != BuildingStatus.REMOVING)
            {
                throw new Exception("not removing");
            }
            // Cancelling a removal returns nothing, since starting one charged nothing.
            data["status"] = (int)BuildingStatus.AVAILABLE;
            data["end_at"] = G.Clock.Now;
            Queue(CommandCode.building_cancel_remove);
        }

        private DataModel.ResourceSet RemoveExpandCost
        {
            get
            {
                var size = Master;
                // The price depends on the object's footprint and on how many objects of that
                // width the town has already cleared. It is empty when no row matches.
                var m = G.buildingMRepos.GetCityExpandObjectCostMaster(G.city.GetExpandObjectDestroyedCount(size.size_x), size.size_x, size.size_y);
                return m == null ? DataModel.ResourceSet.Empty : new DataModel.ResourceSet(m.cost_food, m.cost_wood, m.cost_stone, m.cost_gold);
            }
        }

        public int RemoveGoldCost { get { return RemoveExpandCost.Gold; } }

        /// <summary>
        /// The money price comes from the same resource cost, through TotalBuyingCost.
        /// </summary>
        public int RemoveMoneyCost { get { return RemoveExpandCost.TotalBuyingCost; } }

        public RemoveExpandStatus GetStatusRemoveExpand(bool removeByMoney)
        {
            if (BuildingCategory != BuildingCategory.expand_object)
            {
                return RemoveExpandStatus.IMPOSSIBLE;
            }
            if (removeByMoney)
            {
                return G.playerService.VirtualMoney >= RemoveMoneyCost ? RemoveExpandStatus.AVAILABLE : RemoveExpandStatus.NOT_ENOUGH_MONEY;
            }
            return G.city.HasResource(RemoveExpandCost) ? RemoveExpandStatus.AVAILABLE : RemoveExpandStatus.NOT_ENOUGH_RESOURCE;
        }

        /// <summary>
        /// Clears an object off the ground, paid in money or in resources.
        /// </summary>
        public void RemoveExpand(bool removeByMoney)
        {
            var status = GetStatusRemoveExpand(removeByMoney);
            if (status != RemoveExpandStatus.AVAILABLE)
            {
                throw new Exception(status.ToString());
            }
            var cost = RemoveExpandCost;
            int money = removeByMoney ? RemoveMoneyCost : 0;
            if (removeByMoney)
            {
                // Paying in money leaves resources untouched, and paying in resources leaves money
                // untouched.
                G.playerService.VirtualMoney -= money;
            }
            else
            {
                G.playerService.ConsumeResource(cost);
            }
            // Counted before this object's removal is queued, so the next object of this width
            // reads its price at the higher count.
            G.city.CountExpandObjectDestroyed(Master.size_x);
            // Expand objects are marked REMOVED at once, with no timed work.
            data["status"] = (int)BuildingStatus.REMOVED;
            // The command carries only what was actually spent: resources when paid in resources,
            // money when paid in money.
            Queue(CommandCode.destroy_expand_object, removeByMoney ? (DataModel.ResourceSet?)null : cost, null, money);
        }

        // Time

        public long RemainShortenTime
        {
            // Each term is 0 unless the status matches, so the sum is the time left on whichever
            // work is running.
            get { return RemainingTimeBuild + RemainingTimeRaiseLevel + RemainingTimeRemove; }
        }

        public int CostShortenTime { get { return CalculateCostShortenTime(RemainShortenTime); } }

        /// <summary>
        /// Finishes the work in progress now, for money.
        /// </summary>
        public void ShortenTime()
        {
            var status = Status;
            CommandCode code = status == BuildingStatus.UNDER_CONSTRUCTION ? CommandCode.building_shorten_time_build
                : status == BuildingStatus.RAISING_LEVEL ? CommandCode.building_shorten_time_raise_level
                : status == BuildingStatus.REMOVING ? CommandCode.building_shorten_time_remove
                : (CommandCode)0;
            if (code == 0)
            {
                throw new Exception("nothing in progress");
            }
            // Before the tutorial is cleared, shortening costs nothing.
            int cost = G.playerService.IsTutorialClear ? CostShortenTime : 0;
            G.playerService.VirtualMoney -= cost;
            data["end_at"] = G.Clock.Now;
            // Queued before Update, so the command still carries the status being shortened, with
            // end_at at now. Update then completes the work.
            Queue(code, null, null, cost);
            Update();
        }

        /// <summary>
        /// Starts the work in progress again from now.
        /// </summary>
        public void ResetTime()
        {
            // Keeps the work's length and starts it again from now. No command is queued.
            long length = Long("end_at") - Long("started_at");
            data["started_at"] = G.Clock.Now;
            data["end_at"] = G.Clock.Now + length;
        }

        /// <summary>
        /// Money for the given seconds: piecewise linear over the GEM_VALUE segments, rounded half up.
        /// </summary>
        public static int CalculateCostShortenTime(long seconds)
        {
            long A = G.constant.GEM_VALUE_SEGM_A;
            long B = G.constant.GEM_VALUE_SEGM_B;
            long C = G.constant.GEM_VALUE_SEGM_C;
            long D = G.constant.GEM_VALUE_SEGM_D;
            long p = G.constant.GEM_VALUE_BASE_P;
            long q = G.constant.GEM_VALUE_BASE_Q;
            long r = G.constant.GEM_VALUE_BASE_R;
            long s = G.constant.GEM_VALUE_BASE_S;
            // No time left costs nothing, and any time up to A costs the flat base p.
            if (seconds <= 0)
            {
                return 0;
            }
            if (seconds <= A)
            {
                return (int)p;
            }
            if (seconds <= B)
            {
                // Between segment ends the price runs on the line through the two neighbouring
                // points. Past C the line through (C, r) and (D, s) keeps going without a cap at
                // D.
                return (int)Line(seconds, A, B, p, q);
            }
            if (seconds <= C)
            {
                return (int)Line(seconds, B, C, q, r);
            }
            return (int)Line(seconds, C, D, r, s);
        }

        private static long Line(long x, long x0, long x1, long y0, long y1)
        {
            long num = (y1 - y0) * (x - x0);
            long den = x1 - x0;
            // Integer division rounded half up. For example, x 125 on (100, 10) to (200, 20) gives
            // num 250 and den 100. That is 250 / 100 = 2 with a remainder of 50, and 2 * 50 ≥ 100
            // adds 1, so the result is 13.
            return y0 + num / den + ((num % den) * 2 >= den ? 1 : 0);
        }

        // Civilization experience

        public bool IsReceivableCivExp()
        {
            // Only an AVAILABLE building whose flag was cleared by a completed level can give
            // experience.
            if (Status != BuildingStatus.AVAILABLE || Convert.ToBoolean(data["civ_exp_received"]))
            {
                return false;
            }
            var m = LevelMaster(Level);
            // Levels with no row, or with zero gain, have nothing to receive.
            return m != null && m.gain_civ_exp > 0;
        }

        public ResultCivilzationExp ReceiveCivilizationExp()
        {
            if (!IsReceivableCivExp())
            {
                throw new Exception("no civilization exp to receive");
            }
            int exp = LevelMaster(Level).gain_civ_exp;
            var civ = G.playerCivilization.CurrentCivilization;
            // The level and experience are taken before adding, so the result can report the level
            // before and the starting experience.
            int beforeLevel = civ.Level;
            int startExp = civ.Exp;
            civ.AddCivilizationExp(exp);
            data["civ_exp_received"] = true;
            // Built here instead of through Queue, so the command can carry added_civ_exp along
            // with the flag already set true.
            var command = new Dictionary<string, object>(data);
            command["added_civ_exp"] = exp;
            G.commandQueue.CityCommand(CommandCode.building_receive_civilization_exp, command);
            return new ResultCivilzationExp(civ.CivilizationID, beforeLevel, civ.Level, startExp, exp);
        }
    }
}
