/*
 * Tracks a player's objectives by keeping a progress total per objective group, working out which
 * objectives have met their criterion, and reporting those to the server before treating them as
 * achieved. Progress comes in through the Set... and UpdateObjectiveCriteria methods, and also
 * from a scan of city buildings. Each update changes a statistic and then runs
 * CheckAchievementByGroup, which moves objectives that have met their criterion into the pending
 * preAchievedObjs map. GetEvents runs every second: it rescans buildings, sends the pending ids
 * through AchieveObjectives, and on the reply moves them into the achieved sets and queues an
 * ObjectiveEvent. Group unlocks and guide objectives gate both detection and listing: while any
 * guide is unfinished, only guide or invisible objectives become pending, and only guides are
 * listed.
 */
namespace DataModelImplements {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using DataModel;
	using Sisters;
	using ResourceType = DataModel.ResourceType;

	public class ObjectiveService : IEventTriggerable, IObjectiveService {
		/// <summary>
		/// Holds the new-objective count between computing it and emitting it in GetEvents; null
		/// means there is nothing to emit.
		/// </summary>
		private int? objectiveCount = 0;
		/// <summary>
		/// Set by the AchieveObjectives callback when the server confirms visible objectives, then
		/// emitted and cleared by GetEvents. If the reply arrives after GetEvents has returned, the
		/// event goes out on the next call.
		/// </summary>
		private ObjectiveEvent objectiveEvent;
		/// <summary>
		/// True while an AchieveObjectives request is outstanding, so GetEvents starts at most one
		/// at a time; the callback clears it.
		/// </summary>
		private bool waitResponse = false;
		private bool objectiveInited = false;

		/// <summary>
		/// Progress total per group. A group gets an entry on its first update, starting from 0.
		/// </summary>
		private Dictionary<ObjectiveGroup, PersonObjectiveStatistic> objectiveStatistic;

		/// <summary>
		/// Every master objective, grouped and keyed by group_sort_id. InvertedComparer keeps each
		/// list in descending key order, so direct iteration goes from the highest sort id down.
		/// </summary>
		private Dictionary<ObjectiveGroup, SortedList<int, PersonObjective>> objectiveList;

		/// <summary>
		/// Clock time of the last server reply to AchieveObjectives; 0 until a reply arrives.
		/// </summary>
		private long lastFetch = 0;
		/// <summary>
		/// Ids the server has confirmed as achieved. achievedObjectives holds the same ids with
		/// their CreatedAt, and both are filled together.
		/// </summary>
		private HashSet<int> achievedObjective;
		private Dictionary<int, long> achievedObjectives;

		/// <summary>
		/// Objectives whose criterion is met but that the server has not yet confirmed, keyed by
		/// objective id. Lock checks count these as done, so dependent groups and guides open
		/// before the reply arrives.
		/// </summary>
		private Dictionary<int, PersonObjective> preAchievedObjs;
		/// <summary>
		/// Groups completed by having one finished building of the category; buildingCheck sets
		/// their total to 1.
		/// </summary>
		private readonly Dictionary<ObjectiveGroup, BuildingCategory> buildingCheckerMap = new Dictionary<ObjectiveGroup, BuildingCategory>() {
			{ObjectiveGroup.build_embassy, BuildingCategory.embassy},
			{ObjectiveGroup.build_produce_soldier_archer, BuildingCategory.produce_soldier_archer},
			{ObjectiveGroup.build_produce_soldier_spearman, BuildingCategory.produce_soldier_spearman},
			{ObjectiveGroup.build_produce_soldier_cavalry, BuildingCategory.produce_soldier_cavalry},
		};

		/// <summary>
		/// Groups whose total follows the highest finished building level in the category.
		/// </summary>
		private readonly Dictionary<ObjectiveGroup, BuildingCategory> buildingLevelCheckerMap = new Dictionary<ObjectiveGroup, BuildingCategory>() {
			{ObjectiveGroup.build_upgrade_pool_resource, BuildingCategory.pool_resource},
			{ObjectiveGroup.build_upgrade_produce_soldier_militia, BuildingCategory.produce_soldier_militia},
			{ObjectiveGroup.build_upgrade_produce_soldier_spearman, BuildingCategory.produce_soldier_spearman},
			{ObjectiveGroup.build_upgrade_produce_soldier_cavalry, BuildingCategory.produce_soldier_cavalry},
			{ObjectiveGroup.build_upgrade_produce_soldier_archer, BuildingCategory.produce_soldier_archer},
			{ObjectiveGroup.build_upgrade_produce_resource_food, BuildingCategory.produce_resource_food},
			{ObjectiveGroup.build_upgrade_produce_resource_wood, BuildingCategory.produce_resource_wood},
			{ObjectiveGroup.build_upgrade_produce_resource_gold, BuildingCategory.produce_resource_gold},
			{ObjectiveGroup.build_upgrade_produce_resource_stone, BuildingCategory.produce_resource_stone},
			{ObjectiveGroup.build_upgrade_pool_soldier, BuildingCategory.pool_soldier},
		};

		/// <summary>
		/// Civilization to group; choosing that civilization sets the group's total to 1.
		/// </summary>
		private readonly Dictionary<CivilizationType, ObjectiveGroup> changeCivilizaionMap = new Dictionary<CivilizationType, ObjectiveGroup>() {

			{ CivilizationType.BRITONS,ObjectiveGroup.trigger_select_britons},
			{ CivilizationType.CELTS,ObjectiveGroup.trigger_select_celts},
			{ CivilizationType.CHINESE,ObjectiveGroup.trigger_select_chinese},
			{ CivilizationType.FRANKS,ObjectiveGroup.trigger_select_franks},
			{ CivilizationType.HUNS,ObjectiveGroup.trigger_select_huns},
			{ CivilizationType.JAPANESE,ObjectiveGroup.trigger_select_japanese},
			{ CivilizationType.SARACENS,ObjectiveGroup.trigger_select_saracens},
			{ CivilizationType.VIKINGS,ObjectiveGroup.trigger_select_vikings},
		};

		private readonly Dictionary<CivilizationType, ObjectiveGroup> increaseAgeMap = new Dictionary<CivilizationType, ObjectiveGroup>() {
			{ CivilizationType.BRITONS,ObjectiveGroup.increase_age_britons},
			{ CivilizationType.CELTS,ObjectiveGroup.increase_age_celts},
			{ CivilizationType.CHINESE,ObjectiveGroup.increase_age_chinese},
			{ CivilizationType.FRANKS,ObjectiveGroup.increase_age_franks},
			{ CivilizationType.HUNS,ObjectiveGroup.increase_age_huns},
			{ CivilizationType.JAPANESE,ObjectiveGroup.increase_age_japanese},
			{ CivilizationType.SARACENS,ObjectiveGroup.increase_age_saracens},
			{ CivilizationType.VIKINGS,ObjectiveGroup.increase_age_vikings},
		};

		private readonly Dictionary<CivilizationType, ObjectiveGroup> increaseCivilizaionLevelMap = new Dictionary<CivilizationType, ObjectiveGroup>() {
			{ CivilizationType.BRITONS,ObjectiveGroup.increase_civilization_level_britons},
			{ CivilizationType.CELTS,ObjectiveGroup.increase_civilization_level_celts},
			{ CivilizationType.CHINESE,ObjectiveGroup.increase_civilization_level_chinese},
			{ CivilizationType.FRANKS,ObjectiveGroup.increase_civilization_level_franks},
			{ CivilizationType.HUNS,ObjectiveGroup.increase_civilization_level_huns},
			{ CivilizationType.JAPANESE,ObjectiveGroup.increase_civilization_level_japanese},
			{ CivilizationType.SARACENS,ObjectiveGroup.increase_civilization_level_saracens},
			{ CivilizationType.VIKINGS,ObjectiveGroup.increase_civilization_level_vikings},
		};

		/// <summary>
		/// Groups whose total is the number of finished buildings in the category.
		/// </summary>
		private readonly Dictionary<ObjectiveGroup, BuildingCategory> buildingCountCheckerMap = new Dictionary<ObjectiveGroup, BuildingCategory>() {
			{ObjectiveGroup.build_produce_resource_food, BuildingCategory.produce_resource_food},
		};

		/// <summary>
		/// Soldier types whose produced numbers are added to a group; other types are not counted.
		/// </summary>
		private readonly Dictionary<SoldierType, ObjectiveGroup> increaseProduceSoldierMap = new Dictionary<SoldierType, ObjectiveGroup>()
        {
            {SoldierType.archer,ObjectiveGroup.produce_soldier_archer},
            {SoldierType.spear_man,ObjectiveGroup.produce_soldier_spearman},
            {SoldierType.cavalry,ObjectiveGroup.produce_soldier_cavalry},
        };

		/// <summary>
		/// Loads the confirmed achievements and saved statistics, and builds objectiveList from the
		/// master repository. An objective id repeated in achieved_objectives, or a group repeated
		/// in statistics, makes Dictionary.Add throw.
		/// </summary>
		public ObjectiveService(IList<PersonAchievedObjective> achieved_objectives, IList<PersonObjectiveStatistic> statistics) {
			objectiveStatistic = new Dictionary<ObjectiveGroup, PersonObjectiveStatistic>();
			objectiveList = new Dictionary<ObjectiveGroup, SortedList<int, PersonObjective>>();
			achievedObjective = new HashSet<int>();
			achievedObjectives = new Dictionary<int, long>();
			preAchievedObjs = new Dictionary<int, PersonObjective>();
			lastFetch = 0;
			foreach (PersonAchievedObjective a in achieved_objectives) {
				achievedObjective.Add(a.ObjectiveID);
				achievedObjectives.Add(a.ObjectiveID, a.CreatedAt);
			}
			foreach (PersonObjectiveStatistic p in statistics) {
				objectiveStatistic.Add(p.ObjectiveGroup, p);
			}
			foreach (ObjectiveMaster objective_M in G.objectiveMRepos.GetObjectiveMasterList()) {
				PersonObjective po = new PersonObjective(objective_M.id);
				if (!objectiveList.ContainsKey(objective_M.objective_group)) {
					objectiveList.Add(objective_M.objective_group, new SortedList<int, PersonObjective>(new InvertedComparer()));
				}
				// Two objectives in one group with the same group_sort_id make SortedList.Add
				// throw.
				objectiveList[objective_M.objective_group].Add(po.Objective.group_sort_id, po);
			}

			// Rechecks each group that has a saved statistic, so objectives already met by the
			// loaded progress become pending. Groups without a statistic stay unchecked until they
			// are first updated.
			foreach (KeyValuePair<ObjectiveGroup, PersonObjectiveStatistic> pairs in objectiveStatistic) {
				CheckAchievementByGroup(pairs.Key);
			}
			objectiveInited = true;
		}

		public int IntervalSeconds {
			get { return 1; }
		}

		/// <summary>
		/// Returns null until the tutorial is clear. After that it refreshes building progress,
		/// starts a report if none is outstanding, and returns any ready ObjectiveEvent.
		/// GetNewObjectiveCount returns a plain int, so objectiveCount is non-null here, and every
		/// call past the tutorial check also adds an ObjectiveCountEvent, even when the count is 0.
		/// </summary>
		public List<CityEvent> GetEvents() {
			List<CityEvent> events = null;
			if (!G.playerService.IsTutorialClear) {
				return events;
			}
			UpdateStatisticForInteriror();

			if (!waitResponse) {
				waitResponse = true;
				// The callback runs at once with an empty list when nothing is pending, or later
				// when the server replies. Either way it clears waitResponse; a null or empty list
				// leaves objectiveEvent as it was.
				AchieveObjectives((IList<PersonObjective> newList) => {
					if (newList != null && newList.Count > 0) {
						objectiveEvent = new ObjectiveEvent(newList);
					}
					waitResponse = false;
				});
			}
			objectiveCount = GetNewObjectiveCount();
			if (objectiveEvent != null || objectiveCount != null) {
				if (events == null) {
					events = new List<CityEvent>();
				}
				if (objectiveEvent != null) {
					events.Add(objectiveEvent);
					objectiveEvent = null;
				}
				if (objectiveCount != null) {
					events.Add(new ObjectiveCountEvent((int) objectiveCount, lastFetch));
					objectiveCount = null;
				}
			}
			return events;
		}

		public void Save(CityEvent cityEvent) {

		}

		public bool IsObjectiveServiceInited {
			get { return objectiveInited; }
		}

		public IList<PersonObjectiveStatistic> ObjectiveStatisticList {
			get { return objectiveStatistic.Values.ToList(); }
		}

		public long LastFetchTime {
			get { return lastFetch; }
		}

		/// <summary>
		/// Caps the group's total at the objective's criterion, so progress never reads past
		/// completion: a total of 7 with criterion 5 gives 5. A group with no statistic gives 0.
		/// </summary>
		public long GetProgressValue(int objective_id) {
			ObjectiveMaster objective = G.objectiveMRepos.GetObjectiveMaster(objective_id);
			if (objectiveStatistic.ContainsKey(objective.objective_group)) {
				return Math.Min(objectiveStatistic[objective.objective_group].TotalValue, objective.criterion);
			}
			return 0;
		}

		public long GetTotalProgressValue(ObjectiveGroup group) {
			if (objectiveStatistic.ContainsKey(group)) {
				return objectiveStatistic[group].TotalValue;
			}
			return 0;
		}

		public bool GetIsAchievedFlag(int objective_id) {
			return achievedObjective.Contains(objective_id);
		}

		/// <summary>
		/// Gives 0 for any id the server has not confirmed, pending ones included.
		/// </summary>
		public long GetAchievedObjectiveCreatedAt(int objective_id) {
			return achievedObjectives.ContainsKey(objective_id) ? achievedObjectives[objective_id] : 0;
		}

		/// <summary>
		/// Counts only the achieved entries that getObjectiveList returns, not every id in
		/// achievedObjective.
		/// </summary>
		public int GetAchievedObjectiveCount() {
			var tuple = getObjectiveList();
			return tuple.B.Count;
		}

		/// <summary>
		/// Counts the IsNew entries in the unachieved list, which holds at most one objective per
		/// unlocked group.
		/// </summary>
		public int GetNewObjectiveCount() {
			var tuple = getObjectiveList();
			int count = 0;
			List<PersonObjective> unAchievedObjectiveList = tuple.A;
			foreach (PersonObjective personObjective in unAchievedObjectiveList) {
				if (personObjective.IsNew) {
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Walks each unlocked group in ascending sort id, skipping guide-locked and invisible
		/// objectives. While a guide is unfinished it also skips non-guides. Achieved entries go to
		/// list B, and the first unachieved one goes to list A and ends that group. Example: sort
		/// ids 1 (achieved), 2 (not), 3 give B=[1], A=[2], and 3 is never looked at.
		/// </summary>
		private Tuple<List<PersonObjective>, List<PersonObjective>> getObjectiveList() {
			List<PersonObjective> unachievedList = new List<PersonObjective>();
			List<PersonObjective> achievedList = new List<PersonObjective>();
			var hasUnachievedGuide = HasUnachievedGuide();
			foreach (var element in objectiveList) {
				if (IsObjectiveGroupLocked(element.Key)) {
					continue;
				}
				// Reverses the descending SortedList order back to ascending sort id.
				var objectivePairs = element.Value.Reverse();
				foreach (KeyValuePair<int, PersonObjective> pairs in objectivePairs) {
					if (hasUnachievedGuide && !pairs.Value.IsGuide) {
						continue;
					}
					if (IsGuideObjectiveLocked(pairs.Value.ObjectiveId)) {
						continue;
					}
					if (!G.objectiveMRepos.GetObjectiveMaster(pairs.Value.ObjectiveId).visible) {
						continue;
					}
					if (!pairs.Value.IsAchieved) {
						unachievedList.Add(pairs.Value);
						break;
					} else {
						achievedList.Add(pairs.Value);
					}
				}
			}
			return new Tuple<List<PersonObjective>, List<PersonObjective>>(unachievedList, achievedList);
		}

		/// <summary>
		/// Sorts both lists in place, then calls the callback synchronously.
		/// </summary>
		private void getUIObjectiveList(Action<IList<PersonObjective>, IList<PersonObjective>> callback) {
			Tuple<List<PersonObjective>, List<PersonObjective>> tuple = getObjectiveList();
			tuple.A.Sort(CompareUnachievedList);
			tuple.B.Sort(CompareAchievedList);
			callback(tuple.A, tuple.B);
		}

		/// <summary>
		/// Puts guides first and treats all other pairs as equal. List.Sort is not stable, so the
		/// order among equal entries can change.
		/// </summary>
		private int CompareUnachievedList(PersonObjective x, PersonObjective y) {
			if (!x.IsGuide && y.IsGuide) {
				return 1;
			}
			if (x.IsGuide && !y.IsGuide) {
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Orders daily objectives first, then event objectives, then non-guides before guides,
		/// then the newest ArchivedDate first.
		/// </summary>
		private int CompareAchievedList(PersonObjective x, PersonObjective y) {
			if (!x.IsDaily && y.IsDaily) {
				return 1;
			}
			if (x.IsDaily && !y.IsDaily) {
				return -1;
			}
			if (!x.IsEvent && y.IsEvent) {
				return 1;
			}
			if (x.IsEvent && !y.IsEvent) {
				return -1;
			}
			// Unlike the unachieved order, guides come after non-guides here.
			if (x.IsGuide && !y.IsGuide) {
				return 1;
			}
			if (!x.IsGuide && y.IsGuide) {
				return -1;
			}
			if (x.ArchivedDate < y.ArchivedDate) {
				return 1;
			}
			if (x.ArchivedDate > y.ArchivedDate) {
				return -1;
			}
			return 0;
		}

		public void GetObjectiveList(Action<IList<PersonObjective>, IList<PersonObjective>> callback) {
			getUIObjectiveList(callback);
		}

		/// <summary>
		/// A group is locked only when it has an unlock master whose required objective is neither
		/// confirmed nor pending. A group with no master is always open.
		/// </summary>
		private Boolean IsObjectiveGroupLocked(ObjectiveGroup objective_group) {
			var master = G.objectiveMRepos.GetObjectiveGroupUnlockMaster(objective_group);
			if (master != null && !achievedObjective.Contains(master.requires_objective_id) && !preAchievedObjs.ContainsKey(master.requires_objective_id)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// A guide is locked only when its guide master names a required objective that is neither
		/// confirmed nor pending. A null requirement or a missing master leaves it open.
		/// </summary>
		private Boolean IsGuideObjectiveLocked(int objective_id) {
			var master = G.objectiveMRepos.GetObjectiveGuideMaster(objective_id);
			if (master != null) {
				if (master.requires_objective_id != null) {
					if (!achievedObjective.Contains((int) master.requires_objective_id)) {
						if (!preAchievedObjs.ContainsKey((int) master.requires_objective_id)) {
							return true;
						}
					}
				}
			}			
			return false;
		}

		/// <summary>
		/// A group missing from objectiveList counts as achieved, so callers skip updating it. Only
		/// confirmed ids count here, not pending ones, so updates continue until the server reply.
		/// </summary>
		private Boolean HasObjectiveGroupAchieved(ObjectiveGroup group) {
			if (!objectiveList.ContainsKey(group)) {
				return true;
			}

			return objectiveList[group].Values.All(x => {
				return GetIsAchievedFlag(x.ObjectiveId);
			});
		}

		/// <summary>
		/// True while any guide master's objective is neither confirmed nor pending.
		/// </summary>
		public Boolean HasUnachievedGuide() {
			IEnumerable<ObjectiveGuideMaster> list = G.objectiveMRepos.GetObjectiveGuideMasterList();
			foreach (ObjectiveGuideMaster guideMaster in list) {
				if (!achievedObjective.Contains(guideMaster.objective_m_id) && !preAchievedObjs.ContainsKey(guideMaster.objective_m_id)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first guide in the unsorted unachieved list, in objectiveList's enumeration
		/// order, or null if there is none.
		/// </summary>
		public PersonObjective GetAvailableGuideObject() {
			List<PersonObjective> unachievedObjectives = getObjectiveList().A;
			foreach (PersonObjective objective in unachievedObjectives) {
				if (!objective.IsGuide) {
					continue;
				}
				return objective;
			}
			return null;
		}

		/// <summary>
		/// Returns null when the id has no guide master. Otherwise returns its sequences in
		/// ascending SequenceNo order.
		/// </summary>
		public IList<IObjectiveGuideSequence> GetSequenceList(int objective_id) {
			ObjectiveGuideMaster master = G.objectiveMRepos.GetObjectiveGuideMaster(objective_id);
			if (master == null) {
				return null;
			}
			List<IObjectiveGuideSequence> sequenceList = new List<IObjectiveGuideSequence>();
			foreach (ObjectiveGuideSequenceMaster sequence in G.objectiveMRepos.GetObjectiveGuideSequenceMaster(master.objective_m_id)) {
				sequenceList.Add(new ObjectiveGuideSequence(sequence));
			}

			// Sort by sequenceno
			sequenceList.Sort((IObjectiveGuideSequence a, IObjectiveGuideSequence b) => {
				return a.SequenceNo.CompareTo(b.SequenceNo);
			});
			return sequenceList;
		}

		/// <summary>
		/// When a pending objective passes HasInteriorPreAchievedId, interior state is saved first
		/// and the report is sent only from that save's callback.
		/// </summary>
		public void AchieveObjectives(Action<IList<PersonObjective>> callback) {
			if (HasInteriorPreAchievedId) {
				G.interiorServiceRemote.Save(() => {
					ReportNewAcievements(callback);
				}, false);
			} else {
				ReportNewAcievements(callback);
			}
		}

		private void ReportNewAcievements(Action<IList<PersonObjective>> callback) {
			if (preAchievedObjs.Any()) {
				// Sends every pending id, then matches the reply's achieved objectives back
				// against preAchievedObjs.
				G.objectiveServiceRemote.AchieveObjectives(preAchievedObjs.Keys.ToList(), (AchieveObjectivesResponse res) => {
					lastFetch = G.Clock.Now;
					List<PersonObjective> newList = new List<PersonObjective>();
					foreach (PersonAchievedObjective achieved_Objective in res.achieved_objectives) {
						// Ids in the reply that are not pending are ignored. Pending ids missing
						// from the reply stay pending and are sent again with the next report.
						if (!preAchievedObjs.ContainsKey(achieved_Objective.ObjectiveID)) {
							continue;
						}
						PersonObjective po = preAchievedObjs[achieved_Objective.ObjectiveID];
						achievedObjectives.Add(achieved_Objective.ObjectiveID, achieved_Objective.CreatedAt);
						achievedObjective.Add(achieved_Objective.ObjectiveID);

						// Invisible objectives are confirmed but not announced.
						if (po.Objective.visible) {
							newList.Add(po);
						}
						preAchievedObjs.Remove(achieved_Objective.ObjectiveID);
					}
					if (res.rewards.Any()) {
						G.rewardService.AddNotOpenedList(res.rewards);
					}
					//Sort by event, guide, objective_group and group id
					newList.Sort((PersonObjective x, PersonObjective y) => {
						if (!x.IsEvent && y.IsEvent) {
							return 1;
						}
						if (x.IsEvent && !y.IsEvent) {
							return -1;
						}
						if (!x.IsGuide && y.IsGuide) {
							return 1;
						}
						if (x.IsGuide && !y.IsGuide) {
							return -1;
						}
						if (x.Objective.objective_group > y.Objective.objective_group) {
							return 1;
						}
						if (x.Objective.objective_group < y.Objective.objective_group) {
							return -1;
						}
						return x.Objective.group_sort_id.CompareTo(y.Objective.group_sort_id);
					});
					callback(newList);
				});
			} else {
				// Calls the callback synchronously with an empty list, so GetEvents sees
				// waitResponse cleared at once.
				callback(new List<PersonObjective>());
			}
		}

		/// <summary>
		/// Builds a new list on each read.
		/// </summary>
		public List<int> PreAchievedIds {
			get {
				List<int> detectedIdList = new List<int>();
				foreach (PersonObjective po in preAchievedObjs.Values) {
					detectedIdList.Add(po.ObjectiveId);
				}
				return detectedIdList;
			}
		}

		/// <summary>
		/// True when any pending objective's group, read as an integer, is 5000 or less.
		/// AchieveObjectives uses this to decide whether to save through interiorServiceRemote
		/// first.
		/// </summary>
		public bool HasInteriorPreAchievedId {
			get { return preAchievedObjs.Values.Any(x => (int) x.Objective.objective_group <= 5000); }
		}

		/// <summary>
		/// Set to true by progress updates; nothing in this class clears it.
		/// </summary>
		public Boolean Updated { get; set; }

		/// <summary>
		/// Marks newly met objectives in one group as pending and follows the chains this opens.
		/// Locked groups and groups with no objectives are ignored.
		/// </summary>
		private void CheckAchievementByGroup(ObjectiveGroup objective_group) {
			if (!objectiveList.ContainsKey(objective_group)) {
				return;
			}

			if (IsObjectiveGroupLocked(objective_group)) {
				return;
			}

			// Direct iteration runs from the highest group_sort_id down.
			foreach (KeyValuePair<int, PersonObjective> pairs in objectiveList[objective_group]) {
				if (IsGuideObjectiveLocked(pairs.Value.ObjectiveId)) {
					continue;
				}
				// Progress is capped at the criterion, so this holds exactly when the group total
				// has reached the criterion.
				if (GetProgressValue(pairs.Value.ObjectiveId) >= pairs.Value.Objective.criterion) {

					if (!achievedObjective.Contains(pairs.Value.Objective.id) && !preAchievedObjs.ContainsKey(pairs.Value.Objective.id)) {
						// While a guide is unfinished, only guides or invisible objectives are
						// queued. Visible non-guides are left for a later check of the group.
						if (HasUnachievedGuide()) {
							if (pairs.Value.IsGuide || !G.objectiveMRepos.GetObjectiveMaster(pairs.Value.ObjectiveId).visible) {
								preAchievedObjs.Add(pairs.Value.Objective.id, pairs.Value);
							}
						} else {
							preAchievedObjs.Add(pairs.Value.Objective.id, pairs.Value);
						}
						// A newly met guide can open the next guide, so the group of the guide
						// that requires it is rechecked. When no guide requires it, every group
						// with a statistic is rechecked and Updated is set.
						if (pairs.Value.IsGuide) {
							ObjectiveGuideMaster guideMaster = G.objectiveMRepos.GetObjectiveGuideMasterByRequiredId(pairs.Value.Objective.id);
							if (guideMaster != null) {
								ObjectiveMaster objectiveMaster = G.objectiveMRepos.GetObjectiveMaster(guideMaster.objective_m_id);
								CheckAchievementByGroup(objectiveMaster.objective_group);
							} else {
								foreach (KeyValuePair<ObjectiveGroup, PersonObjectiveStatistic> al in objectiveStatistic) {
									CheckAchievementByGroup(al.Key);
									Updated = true;
								}
							}
						}
						// Groups unlocked by this objective are rechecked now that it counts as
						// pending. This can recurse through further chains.
						IEnumerable<ObjectiveGroupUnlockMaster> tasks = G.objectiveMRepos.GetObjectiveGroupUnlockMasterByRequiredId(pairs.Value.Objective.id);
						if (tasks != null) {
							foreach (ObjectiveGroupUnlockMaster task in tasks) {
								CheckAchievementByGroup(task.id);
							}
						}
					} else {
						// Stops at the first met objective that is already confirmed or pending;
						// entries with lower sort ids are not visited.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Throws for zero or negative increments. Progress for a locked group is dropped, not
		/// stored. A missing statistic is created at 0, and Updated is always set before the
		/// recheck.
		/// </summary>
		public void UpdateObjectiveCriteriaIncr(ObjectiveGroup objective_group, Int64 incr_value) {
			if (incr_value <= 0) {
				throw new Exception("value in UpdateObjectiveCriteria is less than or equal to 0");
			}

			if (IsObjectiveGroupLocked(objective_group)) {
				return;
			}

			if (!objectiveStatistic.ContainsKey(objective_group)) {
				objectiveStatistic.Add(objective_group, new PersonObjectiveStatistic(objective_group, 0));
			}
			objectiveStatistic[objective_group].UpdateStatisticValueIncr(incr_value);
			Updated = true;
			CheckAchievementByGroup(objective_group);
		}

		/// <summary>
		/// Accepts 0 and throws only for negative totals. The recheck and the Updated flag happen
		/// only when UpdateStatisticValueTotal returns true.
		/// </summary>
		public void UpdateObjectiveCriteriaTotal(ObjectiveGroup objective_group, Int64 total_value) {
			if (total_value < 0) {
				throw new Exception("value in UpdateObjectiveCriteria is less than or equal to 0");
			}

			if (IsObjectiveGroupLocked(objective_group)) {
				return;
			}

			if (!objectiveStatistic.ContainsKey(objective_group)) {
				objectiveStatistic.Add(objective_group, new PersonObjectiveStatistic(objective_group, 0));
			}
			bool res = objectiveStatistic[objective_group].UpdateStatisticValueTotal(total_value);
			if (res) {
				CheckAchievementByGroup(objective_group);
				Updated = true;
			}
		}

		/// <summary>
		/// Runs the three building scans in turn. Each skips groups whose objectives are all
		/// confirmed.
		/// </summary>
		public void UpdateStatisticForInteriror() {
			buildingCheck();
			buildingLevelCheck();
			buildingCountCheck();
		}

		/// <summary>
		/// Decides from the first building of the category found in InternalBuilding. If that one
		/// is under construction, the result is false even when another building of the category is
		/// finished.
		/// </summary>
		private Boolean hasBuiltEver(BuildingCategory category) {
			foreach (Building building in G.city.InternalBuilding) {
				if (building.BuildingCategory == category) {
					return (building.Status != BuildingStatus.UNDER_CONSTRUCTION);
				}
			}

			return false;
		}

		/// <summary>
		/// Takes the highest level among finished buildings: levels 3 (finished) and 5 (under
		/// construction) give 3; no finished building gives 0.
		/// </summary>
		private Int64 getGreatestLevelInBuildingCategory(BuildingCategory category) {
			Int64 greatestLevel = 0;
			foreach (Building building in G.city.InternalBuilding) {
				if (building.BuildingCategory == category) {
					if (building.Status == BuildingStatus.UNDER_CONSTRUCTION) {
						continue;
					}
					if (building.Level > greatestLevel) {
						greatestLevel = building.Level;
					}
				}
			}
			return greatestLevel;
		}

		/// <summary>
		/// Counts only finished buildings of the category.
		/// </summary>
		private Int32 GetCountBuildingCategory(BuildingCategory category) {
			int count = 0;
			foreach (Building building in G.city.InternalBuilding) {
				if (building.Status == BuildingStatus.UNDER_CONSTRUCTION) {
					continue;
				} else if (building.BuildingCategory == category) {
					count++;
				}
			}
			return count;
		}

		private void buildingCheck() {
			foreach (KeyValuePair<ObjectiveGroup, BuildingCategory> element in buildingCheckerMap) {
				if (HasObjectiveGroupAchieved(element.Key)) {
					continue;
				}

				if (hasBuiltEver(element.Value)) {
					UpdateObjectiveCriteriaTotal(element.Key, 1);
				}
			}
		}

		/// <summary>
		/// Raises the total only when a higher level exists: a total of 2 with greatest level 4
		/// sets 4, while a greatest level of 2 or less makes no call, so this scan never lowers a
		/// total.
		/// </summary>
		private void buildingLevelCheck() {
			foreach (KeyValuePair<ObjectiveGroup, BuildingCategory> element in buildingLevelCheckerMap) {
				if (HasObjectiveGroupAchieved(element.Key)) {
					continue;
				}

				Int64 greatestLevel = getGreatestLevelInBuildingCategory(element.Value);
				if (GetTotalProgressValue(element.Key) < greatestLevel) {
					UpdateObjectiveCriteriaTotal(element.Key, greatestLevel);
				}
			}
		}

		/// <summary>
		/// A count of 0 makes no call, since a total of 0 would add nothing.
		/// </summary>
		private void buildingCountCheck() {
			foreach (KeyValuePair<ObjectiveGroup, BuildingCategory> element in buildingCountCheckerMap) {
				if (HasObjectiveGroupAchieved(element.Key)) {
					continue;
				}

				Int32 count = GetCountBuildingCategory(element.Value);
				if (count > 0) {
					UpdateObjectiveCriteriaTotal(element.Key, count);
				}
			}
		}

		/// <summary>
		/// Ignores non-positive gains and gains made before the tutorial is clear. Resource types
		/// outside the four handled here throw ArgumentException.
		/// </summary>
		public void SetHarvestObjective(ResourceType type, int gain) {
			if (gain <= 0) {
				return;
			}
			if (!G.playerService.IsTutorialClear) {
				return;
			}
			ObjectiveGroup triggerId, objectiveId;
			switch (type) {
			case ResourceType.FOOD:
				triggerId = ObjectiveGroup.trigger_harvest_food;
				objectiveId = ObjectiveGroup.harvest_food;
				break;
			case ResourceType.GOLD:
				triggerId = ObjectiveGroup.trigger_harvest_gold;
				objectiveId = ObjectiveGroup.harvest_gold;
				break;
			case ResourceType.STONE:
				triggerId = ObjectiveGroup.trigger_harvest_stone;
				objectiveId = ObjectiveGroup.harvest_stone;
				break;
			case ResourceType.WOOD:
				triggerId = ObjectiveGroup.trigger_harvest_wood;
				objectiveId = ObjectiveGroup.harvest_wood;
				break;
			default:
				throw new ArgumentException("Invalid ResourseType");
			}
			// The trigger group is set to 1 once, while the harvest group grows by every gain.
			if (!HasObjectiveGroupAchieved(triggerId)) {
				UpdateObjectiveCriteriaTotal(triggerId, 1);
			}
			UpdateObjectiveCriteriaIncr(objectiveId, gain);
		}

		/// <summary>
		/// Unknown civilization ids give false. A mapped group with no objectives counts as already
		/// selected.
		/// </summary>
		public bool HasAlreadySelectedCivilization(int civilizationId) {
			CivilizationType cid = (CivilizationType) civilizationId;
			if (changeCivilizaionMap.ContainsKey(cid)) {
				return HasObjectiveGroupAchieved(changeCivilizaionMap[cid]);
			}
			return false;
		}

		public void SetChangeCivilizationObjective(int civilizationId) {
			CivilizationType cid = (CivilizationType) civilizationId;
			if (changeCivilizaionMap.ContainsKey(cid)) {
				ObjectiveGroup group = changeCivilizaionMap[cid];
				if (!HasObjectiveGroupAchieved(group)) {
					UpdateObjectiveCriteriaTotal(group, 1);
				}
			}
		}

		/// <summary>
		/// The per-civilization group gets the given age. civ_age2 gets G.playerCivilization.MaxAge
		/// whatever civilizationId is.
		/// </summary>
		public void SetIncreaseAgeObjective(int civilizationId, int age) {
			CivilizationType cid = (CivilizationType) civilizationId;
			if (increaseAgeMap.ContainsKey(cid)) {
				if (!HasObjectiveGroupAchieved(increaseAgeMap[cid])) {
					UpdateObjectiveCriteriaTotal(increaseAgeMap[cid], age);
				}
			}

			ObjectiveGroup triggerAgeGroup = ObjectiveGroup.civ_age2;
			if (!HasObjectiveGroupAchieved(triggerAgeGroup)) {
				UpdateObjectiveCriteriaTotal(triggerAgeGroup, G.playerCivilization.MaxAge);
			}
		}

		/// <summary>
		/// Same pattern as ages: the per-civilization group gets level, and civ_lv5 gets
		/// G.playerCivilization.MaxCivLevel.
		/// </summary>
		public void SetIncreaseCivilizationLevelObjective(int civilizationId, int level) {
			CivilizationType cid = (CivilizationType) civilizationId;
			if (increaseCivilizaionLevelMap.ContainsKey(cid)) {
				if (!HasObjectiveGroupAchieved(increaseCivilizaionLevelMap[cid])) {
					UpdateObjectiveCriteriaTotal(increaseCivilizaionLevelMap[cid], level);
				}
			}

			ObjectiveGroup triggerCivLevelGroup = ObjectiveGroup.civ_lv5;
			if (!HasObjectiveGroupAchieved(triggerCivLevelGroup)) {
				UpdateObjectiveCriteriaTotal(triggerCivLevelGroup, G.playerCivilization.MaxCivLevel);
			}
		}

		/// <summary>
		/// Builds a group name from the id, so 12 gives "unlock_technology_12". Enum.IsDefined
		/// matches names case-sensitively, and ids with no matching group are skipped. Unlike most
		/// setters, this does not first check HasObjectiveGroupAchieved.
		/// </summary>
		public void SetSpecificTechnologyUnlockObjective(int technologyid) {
			string target = "unlock_technology_" + technologyid;
			if (Enum.IsDefined(typeof(ObjectiveGroup), target)) {
				ObjectiveGroup group = (ObjectiveGroup) Enum.Parse(typeof(ObjectiveGroup), target);
				UpdateObjectiveCriteriaTotal(group, 1);
			}
			var soldier = G.unitMRepos.GetBattleSoldierMasterByTechnology(technologyid);
			if (soldier != null) {
				SetSoldierTechnologyUnlockObjective(soldier.soldier_type);
			}
		}

		/// <summary>
		/// Soldier types other than cavalry, spearman and archer record nothing.
		/// </summary>
		private void SetSoldierTechnologyUnlockObjective(SoldierType soldierType) {
			switch (soldierType) {
			case SoldierType.cavalry:
				UpdateObjectiveCriteriaTotal(ObjectiveGroup.trigger_get_cavalry, 1);
				break;
			case SoldierType.spear_man:
				UpdateObjectiveCriteriaTotal(ObjectiveGroup.trigger_get_spearman, 1);
				break;
			case SoldierType.archer:
				UpdateObjectiveCriteriaTotal(ObjectiveGroup.trigger_get_archer, 1);
				break;
			}
		}

		/// <summary>
		/// number must be positive, since UpdateObjectiveCriteriaIncr throws otherwise.
		/// </summary>
		public void SetIncreaseProduceSoldierObjective(int soldierTypeId, int number) {
			SoldierType soldierType = G.unitMRepos.GetBattleSoldierMaster(soldierTypeId).soldier_type;
			if (increaseProduceSoldierMap.ContainsKey(soldierType)) {
				if (!HasObjectiveGroupAchieved(increaseProduceSoldierMap[soldierType])) {
					UpdateObjectiveCriteriaIncr(increaseProduceSoldierMap[soldierType], number);
				}
			}
		}

		/// <summary>
		/// Minimal read-only pair used by getObjectiveList: A is the unachieved list and B the
		/// achieved list.
		/// </summary>
		private class Tuple<T1, T2> {
			private readonly T1 a;
			private readonly T2 b;

			public Tuple(T1 A, T2 B) {
				a = A;
				b = B;
			}

			public T1 A {
				get { return a; }
			}

			public T2 B {
				get { return b; }
			}
		}

		private class InvertedComparer : IComparer<int> {
			public InvertedComparer() {

			}

			/// <summary>
			/// Swaps the arguments, so Compare(1, 2) returns 1 and larger keys sort first.
			/// </summary>
			public int Compare(int x, int y) {
				return y.CompareTo(x);
			}
		}
	}
}
