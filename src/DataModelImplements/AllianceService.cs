/*
 * Keeps a client-side cache of the player's alliance (the alliance record, a member map, join
 * applications, city visitors) and wraps each alliance operation sent through
 * G.allianceServiceRemote. Most operations first check the cached status and master role and call
 * the matching failure handler early. Otherwise they send the request with a success delegate and
 * a map from ErrorCode to handler, and the success delegate patches the cache before calling back.
 * The allianceInited flag decides whether GetAllianceInfo answers from the cache or reloads it
 * from the server. Cursor fields page through the scout board, the message board and the ranking.
 * The revenge battle path builds both armies into BattleCondition, starts the battle and reports
 * the sortied soldiers at the finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using DataModel.TroopsClasses;
using Sisters;

namespace DataModelImplements {

	/// <summary>
	/// Also serves as the IBattleSortiedSoldiersData source through SortieSoldiers, which reads the
	/// army built by SetUpMyArmyData.
	/// </summary>
	public class AllianceService : IAllianceService, IBattleSortiedSoldiersData {
		/// <summary>
		/// False until the constructor or a full load runs; while false, GetAllianceStatus reports
		/// not_inited and GetAllianceInfo fetches from the server instead of using the cache.
		/// </summary>
		private bool allianceInited;
		private PrivateAlliance myAlliance;
		/// <summary>
		/// Keyed by person id. Full loads replace the whole dictionary, while ContributeToAlliance
		/// clears and refills the existing one.
		/// </summary>
		public Dictionary<int, AllianceMemberWithPersonInfo> allianceMemberMap { get; private set; }
		/// <summary>
		/// Null until load_my_alliance_info or load_alliance_join_application_list fills it;
		/// GetAllianceJoinApplicationList uses null to decide whether to fetch. ResetAlliance
		/// clears it but leaves it non-null.
		/// </summary>
		private Dictionary<int, AllianceJoinAppWithPersonInfo> allianceJoinMap = null;
		/// <summary>
		/// Keyed by the visited person's id; stays null until a visitor list or treasure response
		/// arrives.
		/// </summary>
		public Dictionary<int, PersonVisitor> visitors { get; private set; }
		private AllianceJoinAppWithAllianceInfo myAllianceJoin;
		/// <summary>
		/// Together with oldAutoJoin and oldEmblemId, holds the value from before the first unsent
		/// edit in AllianceConfiguration; null means that field has no pending change.
		/// </summary>
		private string oldAllianceName;
		private bool? oldAutoJoin;
		private int? oldEmblemId;
		/// <summary>
		/// Message board cursor: the id of the last message in the latest page; 0 makes the next
		/// fetch start from the newest.
		/// </summary>
		private long lastBbsId;
		/// <summary>
		/// One-based page index of the first page in the current ranking view; rankingPageSize is
		/// the number of alliances per page.
		/// </summary>
		private int currentRankingPage = 1;
		private int rankingPageSize = 5;
		private bool isRankingBottom;//ランキングの下限ページかどうか
		private int totalRankCount;  //ランキング全体数
		/// <summary>
		/// Scout board cursor for unfiltered browsing; lastScoutSearchId is the matching cursor for
		/// the name search, and the two bool flags record whether each reached its last page.
		/// </summary>
		private long lastScoutId = 0;
		private long lastScoutSearchId = 0;
		private bool isLastScoutPage = false;
		private bool isLastScoutSearchPage = false;
		private string lastSearchedAllianceName;
		/// <summary>
		/// Set when a revenge battle starts, sent with its finish report, then set back to 0.
		/// </summary>
		private long revenge_id;
		private BattleMapMaster selectedMap;
		/// <summary>
		/// Used only by RandomMap to pick a battle map.
		/// </summary>
		private Random rnd;

		/// <summary>
		/// Builds the member map from member_list and marks the cache as loaded, so a null alliance
		/// here means not joined rather than unknown. Duplicate person ids in member_list make
		/// Dictionary.Add throw.
		/// </summary>
		public AllianceService(PrivateAlliance alliance, IList<AllianceMemberWithPersonInfo> member_list, AllianceJoinAppWithAllianceInfo my_join_application)
		{
			this.myAlliance = alliance;
			this.allianceMemberMap = new Dictionary<int, AllianceMemberWithPersonInfo>();
			for (var i = 0; i < member_list.Count; i++) {
				AllianceMemberWithPersonInfo member = member_list[i];
				this.allianceMemberMap.Add(member.person.id, member);
			}
			this.myAllianceJoin = my_join_application;
			this.allianceInited = true;
			oldAllianceName = null;
			oldAutoJoin = null;
			oldEmblemId = null;
			// In the default unchecked context the cast keeps only the low 32 bits of the tick
			// count as the seed.
			rnd = new Random((int)DateTime.Now.Ticks);
		}

		/// <summary>
		/// Counts members whose id is not in the read list. GetAllianceMemberList writes every
		/// current member into that list, so after it runs the count is 0 until someone new joins.
		/// Example: 5 members, 3 of them in the list, gives 2.
		/// </summary>
		public int AlliancNewestMemberCount{
			get{
				int result = 0;
				foreach(int userId in allianceMemberMap.Keys){
					if(!G.personDataService.ReadAllianceMembers.Contains(userId)){
						result++;
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Non-masters always get 0. For the master, counts applicants missing from the read list
		/// that ReadAllianceJoinApplicationList keeps.
		/// </summary>
		public int AllianceJoinApplicationCount{
			get{
				if(!IsMaster()){
					return 0;
				}
				int result = 0;
				foreach(int userId in allianceJoinMap.Keys){
					if(!G.personDataService.ReadAllianceJoinApplications.Contains(userId)){
						result++;
					}
				}
				
				return result;
			}
		}


		public PrivateAlliance MyAlliance
		{
			get { return this.myAlliance; }
		}

		/// <summary>
		/// Returns a new list ordered oldest join first, whereas GetAllianceInfo returns newest
		/// first.
		/// </summary>
		public IList<AllianceMemberWithPersonInfo> MyAllianceMemberList
		{
			get {
				List<AllianceMemberWithPersonInfo> member_list = new List<AllianceMemberWithPersonInfo>(this.allianceMemberMap.Values);
				member_list.Sort((AllianceMemberWithPersonInfo x, AllianceMemberWithPersonInfo y) => x.Joined_at.CompareTo(y.Joined_at));
				return member_list;
			}
		}

		/// <summary>
		/// The not_inited check comes first, so an unloaded cache reports not_inited even when
		/// myAlliance is still set.
		/// </summary>
		public AllianceStatus GetAllianceStatus()
		{
			if (allianceInited == false) {
				return AllianceStatus.not_inited;
			}
			if (this.myAlliance == null) {
				return AllianceStatus.not_joined;
			}
			return AllianceStatus.joined;
		}

		public bool IsMaster()
		{
			// The status check runs first so myAlliance is only dereferenced when it is known to
			// be non-null.
			if(this.GetAllianceStatus() == AllianceStatus.joined && this.myAlliance.MasterPerson.id == G.playerService.ID){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Drops the alliance and all paging cursors but keeps allianceInited true, so status
		/// becomes not_joined and no reload is triggered. Visitors are left as they are.
		/// </summary>
		private void ResetAlliance()
		{
			this.myAlliance = null;
			this.myAllianceJoin = null;
			lastSearchedAllianceName = null;
			totalRankCount = 0;
			if (allianceMemberMap != null)
				allianceMemberMap.Clear();
			if (allianceJoinMap != null)
				allianceJoinMap.Clear();
			lastScoutId = 0;
			lastScoutSearchId = 0;
			isLastScoutPage = false;
			isLastScoutSearchPage = false;
			lastBbsId = 0;
			currentRankingPage = 1;
			isRankingBottom = false;
			oldAllianceName = null;
			oldAutoJoin = null;
			oldEmblemId = null;
		}

		/// <summary>
		/// Unlike ResetAlliance alone, this sets status to not_inited, so the next GetAllianceInfo
		/// call reloads everything from the server.
		/// </summary>
		public void ClearAllianceCache()
		{
			this.allianceInited = false;
			this.ResetAlliance();
		}

		public bool HasEmbassy()
		{
			return G.city.HasEmbassy();
		}

		/// <summary>
		/// Counts visitors that have any explore_end, whether it lies in the past or future.
		/// visitors must already be loaded.
		/// </summary>
		public int CountExplore
		{
			get
			{
				int count = 0;
				foreach (PersonVisitor visitor in visitors.Values) {
					if (visitor.explore_end.HasValue) 
						count++;
				}
				return count;
			}
		}

		public int GetCurrentVisitorExploreCount()
		{
			return CountExplore;
		}

		public int GetVisitorLimitExplore()
		{
			return G.constant.MAX_EXPLORE_AMOUNT;
		}

		/// <summary>
		/// explore_end set and still in the future gives REQUESTED; set and reached gives
		/// NOT_RECEIVED. A visitor without one is AVAILABLE unless the exploring count has reached
		/// the limit. Example: with a limit of 3 and three visitors already exploring, a fourth
		/// gets ALREADY_MAX.
		/// </summary>
		public TreasureRequestStatus GetTreasureRequestStatus(PersonVisitor target)
		{
			if (target.explore_end.HasValue) {
				long? explore_end = target.explore_end;
				if (explore_end.HasValue  && G.Clock.Now < explore_end.Value) {
					return TreasureRequestStatus.REQUESTED;
				}
				else {
					return TreasureRequestStatus.NOT_RECEIVED;
				}
			}
			if (CountExplore >= G.constant.MAX_EXPLORE_AMOUNT) {
				return TreasureRequestStatus.ALREADY_MAX;
			}
			return TreasureRequestStatus.AVAILABLE;
		}

		/// <summary>
		/// Throws unless the visitor is AVAILABLE. On success, the whole visitors map is rebuilt
		/// from the server's copy before the callback runs.
		/// </summary>
		public void TreasureRequest(PersonVisitor target, Action callback)
		{
			if (GetTreasureRequestStatus(target) != TreasureRequestStatus.AVAILABLE) {
				throw new System.Exception("invalid status");
			}

			G.allianceServiceRemote.TreasureRequest(target.target_person.id, delegate(TreasureRequestRequestResponse res) {
				setVisitor(res.person_visitors_info);
				callback();
			});
		}

		/// <summary>
		/// Allowed only once the exploration has ended but the treasure is not yet collected
		/// (NOT_RECEIVED). The visitors map is refreshed from the response before the callback.
		/// </summary>
		public void ReceiveTreasure(PersonVisitor target, Action<IReceiveTreasureResult> callback)
		{
			if (GetTreasureRequestStatus(target) != TreasureRequestStatus.NOT_RECEIVED)  {
				throw new System.Exception("invalid status");
			}

			G.allianceServiceRemote.ReceiveTreasure(target.target_person.id, delegate(ReceiveTreasureRequestResponse res) {
				setVisitor(res.person_visitors_info);
				callback(res as IReceiveTreasureResult);
			});
		}

		/// <summary>
		/// Returns null if visitors were never loaded, otherwise a snapshot array that later
		/// reloads do not change.
		/// </summary>
		public virtual IList<ICityVisitor> GetCityVisitorList()
		{
			if (visitors == null) {
				return null;
			}
			return this.visitors.Values.ToArray();
		}

		/// <summary>
		/// Before the tutorial is cleared, answers with an empty list and sends no request.
		/// Otherwise the response replaces both the member map and the visitors map before the list
		/// is built.
		/// </summary>
		public void GetCityVisitorList(Action<IList<ICityVisitor>> callback)
		{
			List<ICityVisitor> result = new List<ICityVisitor>();
			if(G.playerService.IsTutorialClear == false){
				callback(result);
				return;
			}
			G.allianceServiceRemote.GetVisitorsInfo(delegate(GetVisitorListResponse res) {
				setAllianceVisitor(res.alliance_member_list, res.person_visitors_info);
				if (visitors != null) {
					foreach (PersonVisitor v in visitors.Values) {
				 		result.Add(v);
					}
				}
				callback(result);
			});
		}

		/// <summary>
		/// Replaces rather than merges; a repeated target id in the response makes Add throw.
		/// </summary>
		private void setVisitor(PersonVisitorsInfo person_visitors_info)
		{
			this.visitors = new Dictionary<int, PersonVisitor>();
			foreach (PersonVisitor v in person_visitors_info.visitors) {
				this.visitors.Add(v.target_person.id, v);
			}
		}

		/// <summary>
		/// Both maps are rebuilt from scratch, so members absent from the response drop out of the
		/// cache.
		/// </summary>
		private void setAllianceVisitor(List<AllianceMemberWithPersonInfo> alliance_member_list, PersonVisitorsInfo person_visitors_info)
		{
			this.allianceMemberMap = new Dictionary<int, AllianceMemberWithPersonInfo>();
			foreach (AllianceMemberWithPersonInfo m in alliance_member_list) {
				this.allianceMemberMap.Add(m.person.ID, m);
			}

			this.visitors = new Dictionary<int, PersonVisitor>();
			foreach (PersonVisitor v in person_visitors_info.visitors) {
				this.visitors.Add(v.target_person.id, v);
			}
		}
				
		/// <summary>
		/// No local precheck is made; an ALLIANCE_HAVE_JOINED reply from the server goes to
		/// onAllianceJoined. On success the new alliance becomes the cache, the pending application
		/// is cleared and objective totals are updated. The callback receives members in dictionary
		/// order, unsorted.
		/// </summary>
		public void EstablishAlliance(string alliance_name, string public_comment, string recruit_comment, AlliancePlayStyle play_style, AlliancePlayMotivation play_motivation, bool is_auto_join, bool is_recruit, int country_id, Action<PrivateAlliance, IList<AllianceMemberWithPersonInfo>> callback, Action onAllianceJoined)
		{
			G.allianceServiceRemote.EstablishAlliance(alliance_name, is_auto_join, is_recruit, play_style, play_motivation, public_comment, recruit_comment, country_id, G.objectiveService.PreAchievedIds, delegate(EstablishAllianceResponse res) {
				this.myAlliance = res.alliance;
				if(this.myAlliance != null){
					G.personDataService.ReadingAllianceId = this.myAlliance.ID;
				}
				this.allianceMemberMap = new Dictionary<int, AllianceMemberWithPersonInfo>();
				for (var i = 0; i < res.member_list.Count; i++) {
					AllianceMemberWithPersonInfo member = res.member_list[i];
					this.allianceMemberMap.Add(member.person.id, member);
				}
				this.myAllianceJoin = null;
				this.allianceInited = true;
				foreach (PersonObjectiveStatistic objectiveStat in res.objective_statistics)
				{
					G.objectiveService.UpdateObjectiveCriteriaTotal(objectiveStat.ObjectiveGroup, objectiveStat.TotalValue);
				}
				callback(this.myAlliance, this.allianceMemberMap.Values.Select(t => t).ToArray());
			},
			new Dictionary<ErrorCode, Action>{
			{ErrorCode.ALLIANCE_HAVE_JOINED, onAllianceJoined}
			});
		}

		/// <summary>
		/// The local checks mirror the two server error codes, so both paths call the same
		/// handlers. Success clears ReadEmblems and resets the cached alliance.
		/// </summary>
		public void DissolveAlliance(Action callback, Action onNotInAlliance, Action onNotMasterOfAlliance)
		{
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if (IsMaster() == false) {
				onNotMasterOfAlliance();
				return;
			}
			G.allianceServiceRemote.DissolveAlliance(delegate{
				G.personDataService.ReadEmblems = null;
				this.ResetAlliance();
				callback();
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance},
				{ErrorCode.NOT_MASTER_OF_ALLIANCE, onNotMasterOfAlliance}
			});
		}

		/// <summary>
		/// With immediate false, edits are applied only to the local alliance and the originals are
		/// remembered, with no request. With immediate true, only fields that differ from their
		/// remembered originals are sent. Example: renaming A to B without immediate stores A; a
		/// later immediate call sends B. If the name went back to A first, original equals current
		/// and null is sent.
		/// </summary>
		public void AllianceConfiguration(Action callback, Action onNotInAlliance, Action onNotMasterOfAlliance, Action onNameShort, Action onNameChangeCoolingDown, Action onNGWord, bool immediate, string alliance_name = null, string public_comment = null, bool? auto_join = null, int? alliance_emblem_m_id = null, int? country_id = null)
		{
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if (IsMaster() == false) {
				onNotMasterOfAlliance();
				return;
			}
			if (auto_join.HasValue) {
				// Only the first original is stored, so repeated edits still compare against the
				// value from before any edit.
				if (oldAutoJoin == null) {
					oldAutoJoin = this.myAlliance.AutoJoin;
				}
				myAlliance.auto_join = auto_join.Value;
			}
			if (alliance_name != null) {
				// Checks run in the order short, banned word, rename cooldown. Returning here
				// leaves an auto_join change from above already applied locally.
				ITextStatusResult res = G.textService.GetNamingStatus(alliance_name);
				if (res.Status == TextStatus.SHORT) {
					onNameShort();
					return;
				}
				if (res.Status == TextStatus.NGWORD) {
					onNGWord();
					return;
				}
				if (!CanRename) {
					onNameChangeCoolingDown();
					return;
				}
				if (oldAllianceName == null) {
					oldAllianceName = myAlliance.Name;
				}
				myAlliance.name = alliance_name;
			}
			bool hasPublicCommentChanged = false;
			// No original is kept for the comment, so only the call that changes it can send it.
			if (public_comment != null && public_comment != myAlliance.public_comment) {
				hasPublicCommentChanged = true;
				myAlliance.public_comment = public_comment;
			}
			if (alliance_emblem_m_id.HasValue) {
				// Throws for an emblem not in the owned list, before anything is sent.
				if (myAlliance.emblems.Contains(alliance_emblem_m_id.Value) == false)
					throw new System.Exception("you don't owning this emblem");
				if (oldEmblemId == null) {
					oldEmblemId = myAlliance.alliance_emblem_m_id;
				}
				myAlliance.alliance_emblem_m_id = alliance_emblem_m_id.Value;
			}
			bool countryChanged = false;
			// Like the comment, a country change is sent only by the call that makes it.
			if (country_id.HasValue && country_id != myAlliance.country_m_id) {
				countryChanged = true;
				myAlliance.country_m_id = country_id.Value;
			}
			if (immediate == false)
				callback();
			else {
				// Nothing differs from what the server has, so the callback runs without a
				// request.
				if (oldAutoJoin == null && oldAllianceName == null && oldEmblemId == null && hasPublicCommentChanged == false && !countryChanged) {
					callback ();
					return;
				}
				// Each argument is null when its field has no net change, so the server receives
				// only the changed fields.
				G.allianceServiceRemote.AllianceConfiguration(oldAutoJoin == null || oldAutoJoin == myAlliance.auto_join ? null : (bool?)myAlliance.auto_join, oldAllianceName == null || oldAllianceName == myAlliance.name ? null : myAlliance.name, hasPublicCommentChanged ? public_comment : null, oldEmblemId == null || oldEmblemId == myAlliance.alliance_emblem_m_id ? null : (int?)myAlliance.alliance_emblem_m_id, countryChanged ? country_id : null, delegate {
					// Stamps the rename time locally so CanRename starts the cooldown without a
					// reload.
					if (oldAllianceName != null && oldAllianceName != myAlliance.name) {
						myAlliance.name_changed_at = G.Clock.Now;
					}
					oldEmblemId = null;
					oldAutoJoin = null;
					oldAllianceName = null;
					callback();
				}, 
					new Dictionary<ErrorCode, Action>{
					{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance},
					{ErrorCode.NOT_MASTER_OF_ALLIANCE, onNotMasterOfAlliance},
					{ErrorCode.ALLIANCE_NAME_COOLING_DOWN, onNameChangeCoolingDown}
				});
			}
		}

		/// <summary>
		/// Requires an embassy and then loads alliance info, from the server only if the cache is
		/// not loaded, before checking anything else. Applying to your own alliance, or to one
		/// already applied to, throws. A master gets onAllianceMasterTransfer, and a member still
		/// inside the transfer lock gets onTransferCoolingDown.
		/// </summary>
		public void SendJoinApplication(long to_alliance_id, Action<AllianceJoinAppWithAllianceInfo> callback, Action onAllianceNotFound, Action onAllianceMasterTransfer, Action onAllianceMaxApplication, Action onAllianceMaxMember, Action onNoEmbassy, Action onTransferCoolingDown)
		{
			if (!G.city.HasEmbassy ()) {
				onNoEmbassy ();
				return;
			}
			this.GetAllianceInfo(delegate(PrivateAlliance alliance, IList<AllianceMemberWithPersonInfo> member_list) {
				if (this.GetAllianceStatus() == AllianceStatus.joined && alliance.ID == to_alliance_id) {
					throw new System.Exception("you have joined this alliance");
				}
				if (this.myAllianceJoin != null && this.myAllianceJoin.TargetAlliance.ID == to_alliance_id) {
					throw new System.Exception("you have sent an application to this alliance");
				}
				if (IsMaster()) {
					onAllianceMasterTransfer();
					return;
				}
				if (allianceMemberMap.ContainsKey(G.playerService.ID)) {
					// Seconds since joining. Example: with a 24-hour lock (86400 s), a member who
					// joined 3600 s ago is still cooling down.
					var alliance_leave_time = G.Clock.Now - allianceMemberMap [G.playerService.ID].Joined_at;
					if (alliance_leave_time <= TimeUtil.HoursToSeconds (G.constant.ALLIANCE_TRANSFER_LOCK_INTERVAL)) {
						onTransferCoolingDown ();
						return;
					}
				}
				G.allianceServiceRemote.SendJoinApplication(to_alliance_id, delegate(SendJoinApplicationResponse res) {
					// A null application in the response leads to ClearAllianceCache, so the next
					// GetAllianceInfo reloads membership from the server.
					this.myAllianceJoin = res.application == null ? null : res.application;
					if (myAllianceJoin == null) {
						ClearAllianceCache ();
					}
					callback(this.myAllianceJoin);
				},
					new Dictionary<ErrorCode, Action>{
					{ErrorCode.ALLIANCE_NOT_FOUND, onAllianceNotFound},
					{ErrorCode.ALLIANCE_MASTER_TRANSFER, onAllianceMasterTransfer},
					{ErrorCode.ALLIANCE_MAX_APPLICATION, onAllianceMaxApplication},
					{ErrorCode.ALLIANCE_MAX_MEMBER, onAllianceMaxMember},
					{ErrorCode.ALLIANCE_TRANSFER_COOLING_DOWN, onTransferCoolingDown}
				});
			});
		}

		/// <summary>
		/// Master-only. The applicant must be in the cached join map, so the list must have been
		/// loaded first. The capacity check uses equality with MaxMember. On success the applicant
		/// moves from the join map to the member map and member_count goes up by one.
		/// </summary>
		public void AcceptJoinApplication(int applicant_id, Action<AllianceMemberWithPersonInfo> callback, Action onAllianceApplicationNotFound, Action onAllianceMaxMember, Action onNotInAlliance, Action onNotMasterOfAlliance)
		{
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if (IsMaster() == false) {
				onNotMasterOfAlliance();
				return;
			}
			if (myAlliance.MemberCount == myAlliance.MaxMember) {
				onAllianceMaxMember();
				return;
			}
			if (allianceJoinMap.ContainsKey(applicant_id) == false) {
				onAllianceApplicationNotFound();
				return;
			}
			G.allianceServiceRemote.AcceptJoinApplication(applicant_id, delegate(AcceptJoinApplicationResponse res) {
				this.allianceJoinMap.Remove(applicant_id);
				AllianceMemberWithPersonInfo member = res.new_member;
				// Throws if the applicant id is already a key in the member map.
				this.allianceMemberMap.Add(applicant_id, member);
				myAlliance.member_count++;
				callback(member);
			},
			new Dictionary<ErrorCode, Action>{
				{
					ErrorCode.ALLIANCE_APPLICATION_NOT_FOUND, delegate() {
						// The server no longer has this application, so the stale local entry is
						// removed before notifying.
						allianceJoinMap.Remove(applicant_id);
						onAllianceApplicationNotFound();
					}
				},
				{ErrorCode.ALLIANCE_MAX_MEMBER, onAllianceMaxMember},
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance},
				{ErrorCode.NOT_MASTER_OF_ALLIANCE, onNotMasterOfAlliance}
			});
		}

		/// <summary>
		/// Master-only, and the applicant must be in the cached join map. Both success and a server
		/// not-found reply remove the entry locally.
		/// </summary>
		public void RejectJoinApplication(int applicant_id, Action callback, Action onAllianceApplicationNotFound, Action onNotInAlliance, Action onNotMasterOfAlliance)
		{
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if (IsMaster() == false) {
				onNotMasterOfAlliance();
				return;
			}
			if (allianceJoinMap.ContainsKey(applicant_id) == false) {
				onAllianceApplicationNotFound();
				return;
			}

			G.allianceServiceRemote.RejectJoinApplication(applicant_id, delegate {
				allianceJoinMap.Remove(applicant_id);
				callback();
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.ALLIANCE_APPLICATION_NOT_FOUND, delegate{
					allianceJoinMap.Remove(applicant_id);
					onAllianceApplicationNotFound();
				}},
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance},
				{ErrorCode.NOT_MASTER_OF_ALLIANCE, onNotMasterOfAlliance}
			});
		}

		/// <summary>
		/// On success clears the pending application, so GetAllianceApplicationFromMe then returns
		/// null.
		/// </summary>
		public void WithdrawJoinApplication(Action callback, Action onAllianceApplicationNotFound)
		{
			if (myAllianceJoin == null) {
				onAllianceApplicationNotFound();
			}

			G.allianceServiceRemote.WithdrawJoinApplication(delegate {
				this.myAllianceJoin = null;
				callback();
			},
			new Dictionary<ErrorCode, Action>{ 
				{ErrorCode.ALLIANCE_APPLICATION_NOT_FOUND, onAllianceApplicationNotFound}
			});
		}

		/// <summary>
		/// Seconds left in the transfer lock, clamped at 0. Example: lock 86400 s, joined 90000 s
		/// ago, gives -3600, reported as 0. The player must be in the member map, or the indexer
		/// throws.
		/// </summary>
		public long CanLeaveRemainTime{
			get{
				var alliance_leave_time = G.Clock.Now - allianceMemberMap [G.playerService.ID].Joined_at;
				var alliance_leave_time_remain = TimeUtil.HoursToSeconds (G.constant.ALLIANCE_TRANSFER_LOCK_INTERVAL) - alliance_leave_time;
				return alliance_leave_time_remain < 0 ? 0 : alliance_leave_time_remain;
			}
		}

		/// <summary>
		/// The master cannot leave, and a member inside the transfer lock cannot either. A server
		/// NOT_IN_ALLIANCE reply also resets the local alliance before notifying.
		/// </summary>
		public void LeaveAlliance(Action callback, Action onAllianceMasterLeave, Action onNotInAlliance, Action onTransferCoolingDown)
		{
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if(IsMaster()){
				onAllianceMasterLeave();
				return;
			}
			if(0L < CanLeaveRemainTime){
				onTransferCoolingDown();
				return;
			}
			G.allianceServiceRemote.LeaveAlliance(delegate {
				this.ResetAlliance();
				callback();
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.ALLIANCE_MASTER_LEAVE, onAllianceMasterLeave},
				{ErrorCode.NOT_IN_ALLIANCE, () => {
						this.ResetAlliance();
						onNotInAlliance();
					}
				},
				{ErrorCode.ALLIANCE_TRANSFER_COOLING_DOWN, onTransferCoolingDown}
			});
		}

		/// <summary>
		/// Master-only, and the target must be a cached member. A server ALLIANCE_MEMBER_EXPEL
		/// reply removes the target locally but leaves member_count unchanged.
		/// </summary>
		public void ExpelAllianceMember(int target_person_id, Action callback, Action onAllianceMemberExpel, Action onNotInAlliance, Action onNotMasterOfAlliance)
		{
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if (IsMaster() == false) {
				onNotMasterOfAlliance();
				return;
			}
			if (allianceMemberMap.ContainsKey(target_person_id) == false) {
				onAllianceMemberExpel();
				return;
			}
			G.allianceServiceRemote.ExpelAllianceMember(target_person_id, delegate {
				allianceMemberMap.Remove(target_person_id);
				this.myAlliance.member_count--;
				callback();
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.ALLIANCE_MEMBER_EXPEL, delegate{
						this.allianceMemberMap.Remove(target_person_id);
						onAllianceMemberExpel();
					}
				},
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance},
				{ErrorCode.NOT_MASTER_OF_ALLIANCE, onNotMasterOfAlliance}
			});
		}

		/// <summary>
		/// Full reload with no error handler map. It rebuilds the alliance, members, own
		/// application and join map, marks the cache loaded and updates objective totals and the
		/// new revenge count. The callback gets members newest join first.
		/// </summary>
		private void load_my_alliance_info(Action<PrivateAlliance, IList<AllianceMemberWithPersonInfo>> callback)
		{
			G.allianceServiceRemote.GetAllianceInfo(G.objectiveService.PreAchievedIds, delegate(GetAllianceInfoResponse res) {
				this.myAlliance = res.alliance;
				if(this.myAlliance != null){
					G.personDataService.ReadingAllianceId = this.myAlliance.ID;
				}
				this.allianceMemberMap = new Dictionary<int, AllianceMemberWithPersonInfo>();
				for (var i = 0; i < res.member_list.Count; i++) {
					AllianceMemberWithPersonInfo member = res.member_list[i];
					this.allianceMemberMap.Add(member.person.id, member);
				}
				this.myAllianceJoin = res.my_join_application;
				this.allianceInited = true;
				List<AllianceMemberWithPersonInfo> member_list = new List<AllianceMemberWithPersonInfo>(this.allianceMemberMap.Values);
				member_list.Sort((AllianceMemberWithPersonInfo x, AllianceMemberWithPersonInfo y) => y.Joined_at.CompareTo(x.Joined_at));

				foreach (PersonObjectiveStatistic objectiveStat in res.objective_statistics)
				{
					G.objectiveService.UpdateObjectiveCriteriaTotal(objectiveStat.ObjectiveGroup, objectiveStat.TotalValue);
				}

				this.allianceJoinMap = new Dictionary<int, AllianceJoinAppWithPersonInfo>();
				foreach (AllianceJoinAppWithPersonInfo person in res.join_application_list) {
					this.allianceJoinMap.Add(person.person.id, person);
				}
				G.allianceService.NewRevengeCount = res.alliance_new_revenge_count;
				callback(this.myAlliance, member_list);
			},
			null
			);
		}

		/// <summary>
		/// When the cache is loaded the callback runs synchronously with a newest-first copy;
		/// otherwise it runs later, after load_my_alliance_info.
		/// </summary>
		public void GetAllianceInfo(Action<PrivateAlliance, IList<AllianceMemberWithPersonInfo>> callback)
		{
			if (GetAllianceStatus() == AllianceStatus.not_inited) {
				load_my_alliance_info(callback);
			}
			else {
				List<AllianceMemberWithPersonInfo> member_list = new List<AllianceMemberWithPersonInfo>(this.allianceMemberMap.Values);
				member_list.Sort((AllianceMemberWithPersonInfo x, AllianceMemberWithPersonInfo y) => y.Joined_at.CompareTo(x.Joined_at));
				callback(this.myAlliance, member_list);
			}
		}

		public void GetAllianceMemberList(Action<IList<AllianceMemberWithPersonInfo>> callback)
		{
			// Passing the list through this path marks every current member as read, which brings
			// AlliancNewestMemberCount to 0.
			GetAllianceInfo(delegate(PrivateAlliance myAlliance, IList<AllianceMemberWithPersonInfo> memberList) {
				List<long> userIdList = new List<long> ();
				foreach(AllianceMemberWithPersonInfo member in memberList){
					userIdList.Add (member.Member.ID);
				}
				G.personDataService.ReadAllianceMembers = userIdList;
				callback (memberList);
			});
		}

		public void GetOtherAllianceInfo(long id, Action<OtherAlliance> callback, Action onAllianceNotFound)
		{
			G.allianceServiceRemote.GetOtherAllianceInfo(id, delegate(GetOtherAllianceInfoResponse res) {
				callback(res.alliance);
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.ALLIANCE_NOT_FOUND, onAllianceNotFound}
			});
		}

		/// <summary>
		/// Sorts the response list in place, newest join first.
		/// </summary>
		public void GetOtherAllianceMemberInfo(long id, Action<IList<AllianceMemberWithPersonInfo>> callback, Action onAllianceNotFound)
		{
			G.allianceServiceRemote.GetOtherAllianceMemberInfo(id, delegate(GetOtherAllianceMemberResponse res) {
				List<AllianceMemberWithPersonInfo> member_list = res.member_list;
				member_list.Sort((AllianceMemberWithPersonInfo x, AllianceMemberWithPersonInfo y) => y.Joined_at.CompareTo(x.Joined_at));
				callback(member_list);
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.ALLIANCE_NOT_FOUND, onAllianceNotFound}
			});
		}

		/// <summary>
		/// Rebuilds the join map from the server and calls back with applications ordered most
		/// recently sent first.
		/// </summary>
		private void load_alliance_join_application_list(Action<IList<AllianceJoinAppWithPersonInfo>> callback, Action onNotInAlliance, Action onNotMasterOfAlliance)
		{
			G.allianceServiceRemote.GetAllianceJoinApplicationList(delegate(GetAllianceJoinApplicationListResponse res) {
				this.allianceJoinMap = new Dictionary<int, AllianceJoinAppWithPersonInfo>();
				for (var i = 0; i < res.join_application_list.Count; i++) {
					AllianceJoinAppWithPersonInfo member = res.join_application_list [i];
					this.allianceJoinMap.Add (member.person.id, member);
				}

				callback(this.allianceJoinMap.Values.Select(t => t).OrderByDescending(t => t.SentAt).ToArray());
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance},
				{ErrorCode.NOT_MASTER_OF_ALLIANCE, onNotMasterOfAlliance}
			});
		}

		/// <summary>
		/// Writes every listed applicant as read, which brings AllianceJoinApplicationCount to 0.
		/// </summary>
		private void ReadAllianceJoinApplicationList(IList<AllianceJoinAppWithPersonInfo> app_list){
			List<long> userIdList = new List<long> ();
			foreach(AllianceJoinAppWithPersonInfo app in app_list){
				userIdList.Add (app.person.ID);
			}
			G.personDataService.ReadAllianceJoinApplications = userIdList;
		}

		/// <summary>
		/// Master-only. Fetches only when the join map is still null; a cleared but non-null map is
		/// answered from the cache as an empty list.
		/// </summary>
		public void GetAllianceJoinApplicationList(Action<IList<AllianceJoinAppWithPersonInfo>> callback, Action onNotInAlliance, Action onNotMasterOfAlliance)
		{
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if (IsMaster() == false) {
				onNotMasterOfAlliance();
				return;
			}
			if (allianceJoinMap == null)
			{
				load_alliance_join_application_list(delegate(IList<AllianceJoinAppWithPersonInfo> app_list) {
					ReadAllianceJoinApplicationList(app_list);
					callback(app_list);
				}, onNotInAlliance, onNotMasterOfAlliance);
			}
			else
			{
				var result = this.allianceJoinMap.Values.Select(t => t).OrderByDescending(t => t.SentAt).ToArray();
				ReadAllianceJoinApplicationList(result);
				callback(result);
			}
		}


		public AllianceJoinAppWithAllianceInfo GetAllianceApplicationFromMe()
		{
			return this.myAllianceJoin;
		}

		/// <summary>
		/// Wraps every country master in a Country, ordered by sort_id.
		/// </summary>
		public IList<ICountry> GetCountryList()
		{

			List<ICountry> countryList = new List<ICountry>();
			foreach(CountryMaster cm in G.countryMRepos.GetCountryMasterList().OrderBy(t => t.sort_id)){
				countryList.Add(new Country(cm));
			}
			return countryList;
		}

		public ICountry GetDefaultCountry(){
			return new Country(G.countryMRepos.GetCountryMaster(G.constant.COUNTRY_M_ID_DEFAULT));
		}

		/// <summary>
		/// Transferring to yourself throws. Otherwise this is master-only and the target must be a
		/// cached member. On success ReadEmblems is cleared and the new master is set locally,
		/// after which IsMaster returns false for this player.
		/// </summary>
		public void TransferLeadership(int target_person_id, Action callback, Action onNotAllianceMasterCandidate, Action onAllianceMemberBanned, Action onPersonNotFound, Action onNotInAlliance, Action onNotMasterOfAlliance)
		{
			if (target_person_id == G.playerService.ID) {
				throw new System.Exception("you cannot transfer leader to yourself");
			}
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if (IsMaster() == false) {
				onNotMasterOfAlliance();
				return;
			}
			if (allianceMemberMap.ContainsKey(target_person_id) == false) {
				onPersonNotFound();
				return;
			}
			G.allianceServiceRemote.TransferLeadership(target_person_id, delegate(TransferLeadershipResponse res) {
				G.personDataService.ReadEmblems = null;
				myAlliance.master_person = res.new_master;
				callback();
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.NOT_MASTER_TRANSFER_CANDIDATE, onNotAllianceMasterCandidate},
				{ErrorCode.ALLIANCE_MEMBER_BANNED, onAllianceMemberBanned},
				{ErrorCode.PERSON_ID_NOT_FOUND,	() => {
						// The server does not know the target, so it is dropped from the cached
						// members.
						allianceMemberMap.Remove(target_person_id);
						onPersonNotFound(); 
					}
				},
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance},
				{ErrorCode.NOT_MASTER_OF_ALLIANCE, onNotMasterOfAlliance}
			});
		}

		/// <summary>
		/// Each resource is divided by its own proportion and floored separately, then the parts
		/// are summed, so remainders do not carry across resources. Example: if food and wood both
		/// had proportion 100, food 250 and wood 99 would give 2 + 0 = 2.
		/// </summary>
		public int CalcAlliancePointFromResource(int food = 0, int wood = 0, int gold = 0, int stone = 0)
		{
			int result = (int)Math.Floor((double)food / G.constant.RESOURCE_CONTRIBUTION_FOOD_PROPORTION) +
				(int)Math.Floor((double)wood / G.constant.RESOURCE_CONTRIBUTION_WOOD_PROPORTION) +
				(int)Math.Floor((double)gold / G.constant.RESOURCE_CONTRIBUTION_GOLD_PROPORTION) +
				(int)Math.Floor((double)stone / G.constant.RESOURCE_CONTRIBUTION_STONE_PROPORTION);
			return result;
		}

		/// <summary>
		/// Each amount must be non-negative and no more than the player holds. Zero for every
		/// resource throws, but only after those checks pass. On success the alliance and members
		/// are replaced from the response and the amounts are subtracted from the player's stock.
		/// </summary>
		public void ContributeToAlliance(Action<PrivateAlliance, IList<AllianceMemberWithPersonInfo>> callback, Action onNotInAlliance, Action onNotEnoughResource, int food = 0, int wood = 0, int gold = 0, int stone = 0)
		{
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if (food < 0 || G.playerService.Resource.Food - food < 0) {
				onNotEnoughResource();
				return;
			}
			if (wood < 0 || G.playerService.Resource.Wood - wood < 0) {
				onNotEnoughResource();
				return;
			}
			if (gold < 0 || G.playerService.Resource.Gold - gold < 0) {
				onNotEnoughResource();
				return;
			}
			if (stone < 0 || G.playerService.Resource.Stone - stone < 0) {
				onNotEnoughResource();
				return;
			}
			if (food + wood + gold + stone == 0) {
				throw new System.Exception("no resource will be contributed");
			}
			G.allianceServiceRemote.ContributeToAlliance(food, wood, gold, stone, G.objectiveService.PreAchievedIds, delegate(ContributeToAllianceResponse res) {
				this.myAlliance = res.alliance;
				if(this.myAlliance != null){
					G.personDataService.ReadingAllianceId = this.myAlliance.ID;
				}
				this.allianceMemberMap.Clear();
				for (var i = 0; i < res.member_list.Count; i++) {
					AllianceMemberWithPersonInfo member = res.member_list [i];
					this.allianceMemberMap.Add (member.person.id, member);
				}

				// ResourceSet takes food, wood, stone, gold in that order, unlike this method's
				// parameters.
				G.playerService.Resource -= new DataModel.ResourceSet (food, wood, stone, gold);

				foreach (PersonObjectiveStatistic objectiveStat in res.objective_statistics)
				{
					G.objectiveService.UpdateObjectiveCriteriaTotal(objectiveStat.ObjectiveGroup, objectiveStat.TotalValue);
				}

				callback(this.myAlliance, this.allianceMemberMap.Values.Select(t => t).ToArray());
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance}
			});
		}

		/// <summary>
		/// Built from the cached members only, oldest join first, with no request; the callback
		/// runs synchronously.
		/// </summary>
		public void GetContributeLogs(Action<IList<IAllianceContributeLog>> callback)
		{
			var memberList = allianceMemberMap.Values.ToList ();
			memberList.Sort ((AllianceMemberWithPersonInfo x, AllianceMemberWithPersonInfo y) => x.Joined_at.CompareTo(y.Joined_at));
			var logList = new List<IAllianceContributeLog> ();
			foreach (AllianceMemberWithPersonInfo member in memberList) {
				logList.Add (new AllianceContributeLog (member));
			}

			callback (logList);
		}

		/// <summary>
		/// Adding an emblem already owned throws.
		/// </summary>
		public void AddNewAllianceEmblem(int emblem_m_id)
		{
			if (myAlliance.emblems.Contains(emblem_m_id) == false) {
				this.myAlliance.emblems.Add(emblem_m_id);
			}
			else {
				throw new System.Exception("you have owned this emblem");
			}
		}
		public void SetAllianceEmblem(List<int> emblems){
			this.myAlliance.emblems = emblems;
		}

		/// <summary>
		/// The amount must be positive and no larger than the current points, otherwise it throws.
		/// </summary>
		public void ConsumeAlliancePoints(int point)
		{
			if (point <= 0) {
				throw new System.Exception("alliance point is not correct");
			}
			if (this.myAlliance.CurrentAlliancePoint < point) {
				throw new System.Exception("alliance point is not enough");
			}
			this.myAlliance.current_alliance_point -= point;
		}

		/// <summary>
		/// Zero is allowed; only a negative value throws.
		/// </summary>
		public void SetAlliancePoints(int point)
		{
			if (point < 0) {
				throw new System.Exception("alliance point is not enough");
			}
			this.myAlliance.current_alliance_point = point;
		}

		/// <summary>
		/// Seconds until scouting may be reopened, clamped at 0. The interval is used as seconds
		/// directly. Example: interval 3600, closed 1000 s ago, gives 2600.
		/// </summary>
		public long CanScoutConfigRemainTime {
			get {
				if (myAlliance.last_scout_closed_at != null) {
					var result = G.constant.ALLIANCE_SCOUT_OPEN_INTERVAL - (G.Clock.Now - myAlliance.last_scout_closed_at.Value);
					return result < 0 ? 0 : result;
				}
				return 0;
			}
		}

		/// <summary>
		/// Master-only. Opening scouting requires the reopen interval to have passed and all three
		/// of style, motivation and comment, otherwise it throws. A request is sent only when
		/// scouting toggles or a field is given. The local alliance is updated only after success,
		/// and closing records the closed time.
		/// </summary>
		public void AllianceScoutConfiguration(Action callback, Action onAllianceScoutCoolingDown, Action onNotInAlliance, Action onNotMasterOfAlliance, Action onCommentShort, Action onNGWord, bool is_scouting, AlliancePlayStyle? play_style = null, AlliancePlayMotivation? play_motivation = null, string scout_comment = null)
		{
			if (GetAllianceStatus() != AllianceStatus.joined) {
				onNotInAlliance();
				return;
			}
			if (IsMaster() == false) {
				onNotMasterOfAlliance();
				return;
			}
			if (myAlliance.IsScouting == false && is_scouting) {
				var last_scout_time = myAlliance.last_scout_closed_at == null ? null : (long?)(G.Clock.Now - myAlliance.last_scout_closed_at.Value);
				// At exactly the interval this still counts as cooling down, because the
				// comparison is <=.
				if (last_scout_time != null && last_scout_time.Value <= G.constant.ALLIANCE_SCOUT_OPEN_INTERVAL) {
					onAllianceScoutCoolingDown();
					return;
				}
				if (!play_style.HasValue || !play_motivation.HasValue || scout_comment == null) {
					throw new Exception("you need to select scouting information");
				}
			}
			if ((myAlliance.IsScouting == false && is_scouting) || myAlliance.IsScouting && is_scouting == false || play_style.HasValue || play_motivation.HasValue || scout_comment != null) {
				G.allianceServiceRemote.AllianceScoutConfiguration(is_scouting, play_style, play_motivation, scout_comment, delegate {
					if (myAlliance.IsScouting && is_scouting == false) {
						myAlliance.last_scout_closed_at = G.Clock.Now;
					}
					myAlliance.is_scouting = is_scouting;
					if (scout_comment != null) {
						myAlliance.scout_comment = scout_comment;
					}
					if (play_style.HasValue) {
						myAlliance.play_style = play_style.Value;
					}
					if (play_motivation.HasValue) {
						myAlliance.play_motivation = play_motivation.Value;
					}
					callback();
				}, 
					new Dictionary<ErrorCode, Action>{
					{ErrorCode.ALLIANCE_SCOUT_COOLING_DOWN, onAllianceScoutCoolingDown},
					{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance},
					{ErrorCode.NOT_MASTER_OF_ALLIANCE, onNotMasterOfAlliance}
				});
			}
			else {
				callback(); // nothing to do
			}
		}

		public void GetLatestAllianceScoutBoard(Action<IList<AllianceScoutBoardWithAllianceInfo>> callback, AlliancePlayStyle? play_style = null, AlliancePlayMotivation? play_motivation = null, bool? auto_join = null)
		{
			// Resets the cursor so the next page starts from the newest entries.
			lastScoutId = 0;
			GetNextAllianceScoutBoard (callback, play_style, play_motivation, auto_join);
		}

		/// <summary>
		/// Sends the cursor and filters. A page shorter than ALLIANCE_SCOUT_PER_PAGE marks the
		/// bottom. The cursor moves to the last entry's ScoutID only when the page is non-empty.
		/// Example: with 20 per page, 7 results set the bottom flag.
		/// </summary>
		public void GetNextAllianceScoutBoard(Action<IList<AllianceScoutBoardWithAllianceInfo>> callback, AlliancePlayStyle? play_style = null, AlliancePlayMotivation? play_motivation = null, bool? auto_join = null)
		{
			G.allianceServiceRemote.GetNextAllianceScoutBoard(lastScoutId, play_style, play_motivation, auto_join, delegate(GetNextAllianceScoutBoardResponse res) {
				if (res.alliance_scout_board.Count < G.constant.ALLIANCE_SCOUT_PER_PAGE) {
					isLastScoutPage = true;
				}
				else {
					isLastScoutPage = false;
				}
				if (res.alliance_scout_board.Count > 0) {
					lastScoutId = res.alliance_scout_board.Last ().ScoutID;
				}
				callback (res.alliance_scout_board);
			}, null);
		}

		public void GetLatestAllianceScoutByAllianceName(string alliance_name, Action<IList<AllianceScoutBoardWithAllianceInfo>> callback)
		{
			lastScoutSearchId = 0;
			GetNextAllianceScoutByAllianceName (alliance_name, callback);
		}

		public void GetNextAllianceScoutByAllianceName(string alliance_name, Action<IList<AllianceScoutBoardWithAllianceInfo>> callback)
		{
			// Newlines are removed and surrounding spaces trimmed before the name is sent and
			// stored.
			alliance_name = alliance_name.Replace ("\n", string.Empty).Trim ();
			G.allianceServiceRemote.GetAllianceScoutByAllianceName(lastScoutSearchId, alliance_name, delegate(GetAllianceScoutByAllianceNameResponse res) {
				if (res.alliance_scout_board.Count < G.constant.ALLIANCE_SCOUT_PER_PAGE) {
					isLastScoutSearchPage = true;
				}
				else {
					isLastScoutSearchPage = false;
				}
				if (res.alliance_scout_board.Count > 0) {
					lastScoutSearchId = res.alliance_scout_board.Last ().ScoutID;
				}

				lastSearchedAllianceName = alliance_name;
				callback (res.alliance_scout_board);
			
			}, null);
		}
		public bool IsAllianceScoutBottomPage {
			get { return isLastScoutPage; }
		}

		public bool IsAllianceScoutSearchBottomPage {
			get { return isLastScoutSearchPage; }
		}

		public int MaxScoutSearchCount {
			get{ return G.constant.ALLIANCE_SCOUT_MAX_NUMBER; }
		}
		public int NewBbsPostCount {
			get;
			set;
		}

		/// <summary>
		/// Pairs each message with the assist info that has the same id, or null if none; duplicate
		/// assist ids make Add throw. Moves the cursor to the last message. When the first message
		/// id is newer than the stored read id, stores it and zeroes NewBbsPostCount. Every board
		/// response goes through here, so sending, deleting and assisting move the cursor too.
		/// </summary>
		List<AllianceBbs> buildAllianceBbs(List<AllianceBbsWithPersonInfo> messageList, List<AllianceBbsAssistInfo> assistList)
		{
			List<AllianceBbs> result = new List<AllianceBbs> ();
			Dictionary<long,AllianceBbsAssistInfo> assistMap = new Dictionary<long,AllianceBbsAssistInfo> ();
			foreach(AllianceBbsAssistInfo info in assistList) {
				assistMap.Add (info.id, info);
			}

			foreach (AllianceBbsWithPersonInfo message in messageList) {
				result.Add (new AllianceBbs (message,assistMap.ContainsKey(message.id)?assistMap[message.id]:null));
			}

			if (result.Count > 0) {
				lastBbsId = result.Last ().BbsID;
				long currentFirstBbsId = result.First ().BbsID;
				if (currentFirstBbsId > G.personDataService.AllianceBbsReadId)
				{
					G.personDataService.AllianceBbsReadId = currentFirstBbsId;
					NewBbsPostCount = 0;
				}
			}

			return result;
		}

		public void GetLatestBbsMessageList(Action<IList<AllianceBbs>> callback, Action onNotInAlliance)
		{
			// Restarts paging from the newest message.
			lastBbsId = 0;
			GetNextBbsMessageList (callback, onNotInAlliance);
		}

		public void GetNextBbsMessageList(Action<IList<AllianceBbs>> callback, Action onNotInAlliance)
		{
			if (GetAllianceStatus() != AllianceStatus.joined)
			{
				onNotInAlliance();
				return;
			}
			// Reloads the full alliance info before every page, then fetches messages after
			// lastBbsId.
			load_my_alliance_info(delegate(PrivateAlliance myAlliance, IList<AllianceMemberWithPersonInfo> members) {
				G.allianceServiceRemote.GetNextBbsMessageList(lastBbsId, delegate(GetNextBbsMessageListResponse res) {
					callback(buildAllianceBbs(res.message_list,res.assist_list));		
				}, new Dictionary<ErrorCode, Action>{
					{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance}
				});	
			});
		}

		/// <summary>
		/// Interval minus seconds since the last assist request, not clamped, so it goes negative
		/// once the interval passes. The player must have a recorded request time.
		/// </summary>
		public long GetAssistRequestCoolingDown()
		{
			return G.constant.ALLIANCE_MEMBER_ASSIST_INTERVAL - (G.Clock.Now - allianceMemberMap[G.playerService.ID].last_assist_requested_at.Value);
		}

		public bool IsAssistRequestCoolingDown()
		{
			// A player who never sent an assist request is not cooling down; otherwise it is true
			// while elapsed seconds are no more than the interval.
			var time_span = allianceMemberMap[G.playerService.ID].last_assist_requested_at == null ? (long?)null : (long?)(G.Clock.Now - allianceMemberMap[G.playerService.ID].last_assist_requested_at.Value);
			if (time_span != null && time_span.Value <= G.constant.ALLIANCE_MEMBER_ASSIST_INTERVAL)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only plain messages and assist requests are accepted; any other activity throws. An
		/// assist request needs a resource type and must be outside the cooldown, and skips text
		/// checks. A plain message is checked for short, long and banned words in that order. On
		/// success the request time is stamped locally and the board is rebuilt from the response.
		/// </summary>
		public void SendBbsMessage(string message, AllianceActivity activity_id, GameElementType? resource, Action<IList<AllianceBbs>> callback, Action onAllianceAssistCoolingDown, Action onNotInAlliance, Action onNGWord, Action onMessageShort, Action onMessageLong)
		{
			if (GetAllianceStatus() != AllianceStatus.joined)
			{
				onNotInAlliance();
				return;
			}
			if (activity_id != AllianceActivity.message && activity_id != AllianceActivity.assist_request)
			{
				throw new Exception("activity_id is invalid");
			}
			else if (activity_id == AllianceActivity.assist_request)
			{
				if (resource == null)
				{
					throw new Exception("resource type is needed");
				}
				var time_span = allianceMemberMap[G.playerService.ID].last_assist_requested_at == null ? (long?)null : (long?)(G.Clock.Now - allianceMemberMap[G.playerService.ID].last_assist_requested_at.Value);
				if (time_span != null && time_span.Value <= G.constant.ALLIANCE_MEMBER_ASSIST_INTERVAL)
				{
					onAllianceAssistCoolingDown();
					return;
				}
			}
			else
			{ // check message text invalid
				ITextStatusResult res = G.textService.GetTextingStatus(message, TextType.ALLIANCE_BBS);
				if (res.Status == TextStatus.SHORT) {
					onMessageShort ();
					return;
				}
				if (res.Status == TextStatus.LONG) {
					onMessageLong ();
					return;
				}
				if (res.Status == TextStatus.NGWORD) {
					onNGWord ();
					return;
				}
			}

			G.allianceServiceRemote.SendBbsMessage(message, activity_id, resource, G.objectiveService.PreAchievedIds, delegate(SendBbsMessageResponse res) {
				if (activity_id == AllianceActivity.assist_request)
				{
					allianceMemberMap[G.playerService.ID].last_assist_requested_at = G.Clock.Now;
				}
				foreach (PersonObjectiveStatistic objectiveStat in res.objective_statistics)
				{
					G.objectiveService.UpdateObjectiveCriteriaTotal(objectiveStat.ObjectiveGroup, objectiveStat.TotalValue);
				}
				callback(buildAllianceBbs (res.message_list,res.assist_list));	
			}, 
				new Dictionary<ErrorCode, Action>{
				{ErrorCode.ALLIANCE_ASSIST_REQUEST_COOLING_DOWN, onAllianceAssistCoolingDown},
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance}
			});
		}

		public void DeleteBbsMessage(AllianceBbs bbs, Action<IList<AllianceBbs>> callback, Action onAllianceBbsNotFound, Action onNotInAlliance)
		{
			if (GetAllianceStatus() != AllianceStatus.joined)
			{
				onNotInAlliance();
				return;
			}
			// Only the sender or the master may delete; anyone else triggers an exception before
			// any request.
			if (bbs.Sender.id != G.playerService.ID && IsMaster() == false)
			{
				throw new Exception("you don't have authority to delete this message");
			}
			if (bbs.ActivityId != AllianceActivity.message && bbs.ActivityId != AllianceActivity.assist_request)
			{
				throw new Exception("Invalid activity id");
			}
			G.allianceServiceRemote.DeleteBbsMessage(bbs.BbsID, delegate(DeleteBbsMessageResponse res) {
				callback(buildAllianceBbs (res.message_list,res.assist_list));			
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.ALLIANCE_BBS_NOT_FOUND, onAllianceBbsNotFound},
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance}
			});
		}

		/// <summary>
		/// Expired only when elapsed time is strictly greater than the interval.
		/// </summary>
		public bool IsAssistRequestExpired(long BbsSentAt)
		{
			return G.Clock.Now - BbsSentAt > G.constant.ALLIANCE_MEMBER_ASSIST_INTERVAL;
		}

		/// <summary>
		/// Throws for a missing type, a non-assist post or a resource other than the four basic
		/// ones. Then compares the player's stock of that resource with the fixed assist amount.
		/// </summary>
		public bool IsAssistResourceEnough(AllianceBbs bbs)
		{
			if (bbs.ResouceType == null)
			{
				throw new Exception("resource type error");
			}
			if (bbs.ActivityId != AllianceActivity.assist_request)
			{
				throw new Exception("Invalid activity id");
			}
			GameElementType resource = (GameElementType)bbs.ResouceType;
			if (resource != GameElementType.food && resource != GameElementType.gold && resource != GameElementType.wood && resource != GameElementType.stone)
			{
				throw new Exception("Invalid game element type");
			}
			if (( (resource == GameElementType.food && G.playerService.Resource.Food < G.constant.ALLIANCE_MEMBER_ASSIST_RESOURCE)
				|| (resource == GameElementType.wood && G.playerService.Resource.Wood < G.constant.ALLIANCE_MEMBER_ASSIST_RESOURCE)
				|| (resource == GameElementType.gold && G.playerService.Resource.Gold < G.constant.ALLIANCE_MEMBER_ASSIST_RESOURCE)
				|| (resource == GameElementType.stone && G.playerService.Resource.Stone < G.constant.ALLIANCE_MEMBER_ASSIST_RESOURCE)) )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks run in order: membership, then expiry, then the player's stock. On success the
		/// fixed amount of the requested resource is subtracted. The helper's assist count and the
		/// requester's assisted count both increase, and the board is rebuilt from the response.
		/// </summary>
		public void AssistAllianceMember(AllianceBbs bbs, Action<IList<AllianceBbs>> callback, Action onAllianceBbsNotFound, Action onAllianceMemberAssisted, Action onAllianceAssistRequestExpired, Action onNotAllianceMember, Action onNotInAlliance, Action onNotEnoughResource)
		{
			if (GetAllianceStatus() != AllianceStatus.joined)
			{
				onNotInAlliance();
				return;
			}
			if (IsAssistRequestExpired(bbs.SentAt))
			{
				onAllianceAssistRequestExpired();
				return;
			}
			if (IsAssistResourceEnough(bbs) == false)
			{
				onNotEnoughResource();
				return;
			}

			GameElementType type = (GameElementType)bbs.ResouceType;

			G.allianceServiceRemote.AssistAllianceMember(bbs.BbsID, G.objectiveService.PreAchievedIds, delegate(AssistAllianceMemberResponse res) {
				DataModel.ResourceSet consumeRes;
				// Each case fills the matching slot of ResourceSet's food, wood, stone, gold
				// order.
				switch (type)
				{
				case GameElementType.food:
					consumeRes = new DataModel.ResourceSet(G.constant.ALLIANCE_MEMBER_ASSIST_RESOURCE, 0, 0, 0);
					break;
				case GameElementType.wood:
					consumeRes = new DataModel.ResourceSet(0, G.constant.ALLIANCE_MEMBER_ASSIST_RESOURCE, 0, 0);
					break;
				case GameElementType.stone:
					consumeRes = new DataModel.ResourceSet(0, 0, G.constant.ALLIANCE_MEMBER_ASSIST_RESOURCE, 0);
					break;
				case GameElementType.gold:
					consumeRes = new DataModel.ResourceSet(0, 0, 0, G.constant.ALLIANCE_MEMBER_ASSIST_RESOURCE);
					break;
				default:
					consumeRes = new DataModel.ResourceSet(0,0,0,0);
					throw new Exception("Assist Alliance Error: type = " + type.ToString());
				}
				G.playerService.Resource -= consumeRes;
				allianceMemberMap[G.playerService.ID].member_assist_count++;
				// The requester must be in the cached member map, or the indexer throws.
				allianceMemberMap[bbs.Sender.id].member_assisted_count++;
				foreach (PersonObjectiveStatistic objectiveStat in res.objective_statistics)
				{
					G.objectiveService.UpdateObjectiveCriteriaTotal(objectiveStat.ObjectiveGroup, objectiveStat.TotalValue);
				}
				callback(buildAllianceBbs (res.message_list,res.assist_list));
			},
			new Dictionary<ErrorCode, Action>{
				{ErrorCode.ALLIANCE_BBS_NOT_FOUND, onAllianceBbsNotFound},
				{ErrorCode.ALLIANCE_MEMBER_ASSISTED, onAllianceMemberAssisted},
				{ErrorCode.ALLIANCE_ASSIST_REQUEST_EXPIRED, onAllianceAssistRequestExpired},
				{ErrorCode.NOT_ALLIANCE_MEMBER, onNotAllianceMember},
				{ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance}
			});
		}

		/// <summary>
		/// Asks for entries starting at rank currentRankingPage * rankingPageSize + 1, and fewer
		/// than rankingPageSize * 3 entries marks the bottom. Example: page 1, size 5 requests from
		/// rank 6, moves to page 2 and passes focus index 2 * 5 - 1 = 9.
		/// </summary>
		public void GetNextAllianceRankingPage(Action<IList<OtherAlliance>, int, int> callback)
		{
			G.allianceServiceRemote.GetAllianceRankingList(currentRankingPage * rankingPageSize + 1 , 3, delegate(GetAllianceRankingListResponse res) {
				currentRankingPage++;
				totalRankCount = res.total_count;
				if (res.alliance_list.Count < rankingPageSize * 3) {
					isRankingBottom = true;
				}
				else {
					isRankingBottom = false;
				}
				callback(res.alliance_list, res.total_count, (rankingPageSize * 2) - 1);
			}, null);
		}

		/// <summary>
		/// On page 1 it answers with an empty list, the cached total and index 0, without a
		/// request. Example: from page 3 with size 5 it requests from rank 6, moves to page 2 and
		/// passes index 5.
		/// </summary>
		public void GetPrevAllianceRankingPage(Action<IList<OtherAlliance>, int, int> callback)
		{
			if (currentRankingPage == 1) {
				callback(new List<OtherAlliance>(), totalRankCount, 0);
				return;
			}
			G.allianceServiceRemote.GetAllianceRankingList((currentRankingPage - 2) * rankingPageSize + 1, 3, delegate(GetAllianceRankingListResponse res) {
				currentRankingPage--;
				totalRankCount = res.total_count;
				isRankingBottom = false;
				callback(res.alliance_list, res.total_count, rankingPageSize);
			}, null);
		}

		/// <summary>
		/// Always starts at rank 1 with focus index 0.
		/// </summary>
		public void GetTopAllianceRankingPage(Action<IList<OtherAlliance>, int, int> callback)
		{
			currentRankingPage = 1;
			G.allianceServiceRemote.GetAllianceRankingList(1 , 3, delegate(GetAllianceRankingListResponse res) {
				totalRankCount = res.total_count;
				if (res.alliance_list.Count < rankingPageSize * 3) {
					isRankingBottom = true;
				}
				else {
					isRankingBottom = false;
				}
				callback(res.alliance_list, res.total_count, 0);
			}, null);
		}

		/// <summary>
		/// Throws when not in an alliance; an unranked alliance gets an empty list with -1 for
		/// total and index. The response also refreshes the whole cache, as a full load does.
		/// </summary>
		public void GetMyAllianceRankingPage(Action<IList<OtherAlliance>, int, int> callback)
		{
			if (this.MyAlliance == null)
			{
				throw new Exception("no alliance joined");
			}
			if (this.MyAlliance.Rank == null)
			{
				callback(new List<OtherAlliance>(), -1, -1 );
				return;
			}
			G.allianceServiceRemote.GetMyAllianceRankingList(3, 1, delegate(GetMyAllianceRankingListResponse res) {
				// The master's locally edited fields, possibly not yet sent by
				// AllianceConfiguration, are copied onto the fresh record so they are not lost
				// when it replaces the cache.
				if (IsMaster ()) {
					res.alliance.auto_join = this.myAlliance.auto_join;
					res.alliance.public_comment = this.myAlliance.public_comment;
					res.alliance.alliance_emblem_m_id = this.myAlliance.alliance_emblem_m_id;
					res.alliance.name = this.myAlliance.name;
					res.alliance.name_changed_at = this.myAlliance.name_changed_at;
				}
				this.myAlliance = res.alliance;
				if(this.myAlliance != null){
					G.personDataService.ReadingAllianceId = this.myAlliance.ID;
				}
				this.allianceMemberMap = new Dictionary<int, AllianceMemberWithPersonInfo>();
				for (var i = 0; i < res.member_list.Count; i++) {
					AllianceMemberWithPersonInfo member = res.member_list[i];
					this.allianceMemberMap.Add(member.person.id, member);
				}
				this.myAllianceJoin = res.my_join_application;
				this.allianceInited = true;
				// Offset is the alliance's own rank position. Example with size 5 and offset 12:
				// startRankInThisPage 2, startPage 3, focusPage 2. The focus index passed on is 5
				// + (12 - 1) % 5 = 6.
				int offset = this.myAlliance.Rank.Offset;
				int startRankInThisPage = offset % rankingPageSize;
				int startPage = (offset / rankingPageSize) + (startRankInThisPage == 0 ? 0 : 1);
				int focusPage = Math.Max(1, startPage - 1);
				currentRankingPage = focusPage;
				totalRankCount = res.total_count;
				if (res.alliance_list.Count < rankingPageSize * 3) {
					isRankingBottom = true;
				}
				else {
					isRankingBottom = false;
				}

				// When the alliance is on the first page the index is just its position there.
				// Example: size 5, offset 3 gives startPage 1 and index (3 - 1) % 5 = 2.
				callback (res.alliance_list, res.total_count, startPage == 1 ? (offset - 1) % rankingPageSize : rankingPageSize + (offset - 1) % rankingPageSize);
			}, null);
		}

		public bool IsAllianceRankingTopPage {
			get { return currentRankingPage == 1; }
		}

		public bool IsAllianceRankingBottomPage {
			get { return this.isRankingBottom; }
		}

		/// <summary>
		/// An alliance never renamed can rename; otherwise elapsed seconds must be strictly greater
		/// than the interval.
		/// </summary>
		public bool CanRename{
			get{
				if (!myAlliance.NameChangedAt.HasValue) {
					return true;
				}
				var diffTime = G.Clock.Now - myAlliance.NameChangedAt.Value;
				return G.constant.ALLIANCE_NAME_CHANGE_INTERVAL < diffTime;
			}
		}

		/// <summary>
		/// Seconds left in the rename cooldown as an int, or 0 when renaming is already allowed.
		/// </summary>
		public int CanRenameRemainTime{
			get{
				if (CanRename) {
					return 0;
				}
				var diffTime = G.Clock.Now - myAlliance.NameChangedAt.Value;
				return (int)(G.constant.ALLIANCE_NAME_CHANGE_INTERVAL - diffTime);
			}
		}

		public int NewRevengeCount {get; set;}

		/// <summary>
		/// Walks the server list in reverse, putting unwon entries first and won entries after,
		/// each group keeping that reversed order. Every entry gets the read id from before this
		/// call. The stored read id then moves to the last entry of the unreversed list and
		/// NewRevengeCount is zeroed.
		/// </summary>
		public void GetRevengeList(Action<IList<IAllianceRevengeInformation>> onResponse)
		{
			G.allianceServiceRemote.GetRevengeList (delegate(GetAllianceRevengeListResponse res) {
				List<IAllianceRevengeInformation> returnValue = new List<IAllianceRevengeInformation>();
				List<IAllianceRevengeInformation> winData = new List<IAllianceRevengeInformation>();
				foreach(AllianceRevengeListInfo revengeInfo in res.revenge_list.AsEnumerable().Reverse()){
					if (revengeInfo.revenge.revenge_status != RevengeStatus.win) {
						returnValue.Add(new AllianceRevengeInformation(revengeInfo.revenge, revengeInfo.rival_person,revengeInfo.rival_alliance, revengeInfo.challenge_person, G.personDataService.AllianceRevengeReadId));
					} else {
						winData.Add(new AllianceRevengeInformation(revengeInfo.revenge, revengeInfo.rival_person,revengeInfo.rival_alliance, revengeInfo.challenge_person, G.personDataService.AllianceRevengeReadId));
					}
				}
				returnValue.AddRange(winData);


				if (res.revenge_list.Count > 0) {
					G.personDataService.AllianceRevengeReadId = res.revenge_list.Last().revenge.id;
				}
				G.allianceService.NewRevengeCount = 0;
				onResponse(returnValue);
			},null);
		}
		/// <summary>
		/// Picks a random map the first time it is read and keeps it from then on.
		/// </summary>
		public BattleMapMaster SelectedMap{
			get {
				if (selectedMap == null) {
					selectedMap = RandomMap();
				}
				return selectedMap;
			}
			private set {
				selectedMap = value;
			}
		}

		private BattleMapMaster RandomMap()
		{
			IList<BattleMapMaster> list = G.battleMRepos.GetAsyncBattleMaps();
			// Next(list.Count) returns an index from 0 up to Count - 1.
			return list[rnd.Next(list.Count)];
		}

		/// <summary>
		/// Resets BattleCondition and turns on fog before building this player's army. The enemy
		/// army is built only after the revenge info arrives, since SetUpEnemyArmyData reads
		/// RevengeInfo.
		/// </summary>
		public void LoadRevengeInfo(long revenge_id, Action onResponse)
		{
			BattleCondition.Initialize ();
			BattleCondition.SetExistsFog (true);
			SetUpMyArmyData ();
			G.allianceServiceRemote.CallRevengeInfo(revenge_id, delegate(AllianceRevengeInfoResponse response) {
				RevengeInfo = response;
				SetUpEnemyArmyData();
				onResponse();
			});
		}

		public AllianceRevengeInfoResponse RevengeInfo {get; private set;}
		public ActiveArmy MyArmy {get; private set;}
		public ActiveArmy Enemy {get; private set;}
		public int Civ {  get; private set; }
		public int Age {  get; private set; }
		public IList<int> Techs { get; private set; }

		/// <summary>
		/// Each deck slot receives the smaller of its hero's soldier capacity and the city's
		/// remaining stock of that slot's soldier type. The stock is then reduced in the dictionary
		/// GetSoldierCounts returned, so slots that share a type split it. Example: 100 of a type
		/// and two heroes with capacity 60 give 60 and 40. A slot with no hero gets 0.
		/// </summary>
		public void SetUpMyArmyData()
		{
			ICivilization cur = G.playerCivilization.CurrentCivilization;
			Civ = cur.CivilizationID;
			Age = cur.Age;
				
			Techs = G.city.TechnologyTree.UnlockedTechnologies;
			IDeck deck = G.deckService.ActiveDeck;
			IHero[] heros = deck.GetHeroes ();
			int[] soldier_types = deck.GetTroops ().Select (t => t.SoldierTypeId).ToArray ();
			int[] numbers = new int[Constants.DECK_MEMBER_COUNT];

			Dictionary<int, int> soldierCounts = G.city.GetSoldierCounts ();

			for (int i = 0; i < Constants.DECK_MEMBER_COUNT; i++) {
				int hero_soldier_count = 0;
				if (heros [i] != null) {
					hero_soldier_count = heros [i].NumberOfSoldier;
				}
				int soldier_num = 0;
				int curSoldierType = soldier_types [i];
				if (soldierCounts.ContainsKey (curSoldierType)) {
					int maxNum = soldierCounts [curSoldierType];
					soldier_num = Math.Min (hero_soldier_count, maxNum);
					soldierCounts [curSoldierType] = maxNum - soldier_num;
				}
				numbers [i] = soldier_num;
			}
			MyArmy = new ActiveArmy (
				G.playerService.ID,
				deck.ID,
				Civ,
				Age,
				Techs,
				heros,
				soldier_types,
				numbers,
				G.playerService.Name,
				G.playerService.Level
			);

			BattleCondition.SetUpMyArmyData (MyArmy);
		}

		/// <summary>
		/// Uses the same split as SetUpMyArmyData, but the stock comes from the rival's battle
		/// soldier amounts. Each deck detail's order_id is used as the slot index. A hero id not
		/// found among the rival heroes leaves that slot null with 0 soldiers and soldier type 0.
		/// The enemy army uses int.MaxValue as its deck id.
		/// </summary>
		private void SetUpEnemyArmyData()
		{
			List<int> techs = RevengeInfo.alliance_revenge.rival_technologies.technologies;
			IHero[] heros = new IHero[Constants.DECK_MEMBER_COUNT];
			int[] soldierTypes = new int[Constants.DECK_MEMBER_COUNT];
			int[] counts = new int[Constants.DECK_MEMBER_COUNT];
			Dictionary<int, int> soldierCounts = new Dictionary<int, int> ();
			foreach (BattleDecreaseSoldier item in RevengeInfo.alliance_revenge.rival_battle_decrease_soldier.battle_decrease_soldiers){
				soldierCounts.Add (item.battle_soldier_m_id, item.amount);
			}
			foreach (BattleDeckDetail detail in RevengeInfo.alliance_revenge.rival_deck_heroes.deck_details){
				int orderId = detail.order_id;
				BattleHero bh = RevengeInfo.alliance_revenge.rival_heroes.heroes.FirstOrDefault (t => t.hero_m_id == detail.hero_id);
				PersonHero ph = bh != null ? new PersonHero ((long)bh.hero_m_id, 0,0,bh.level,bh.hero_m_id,0L) : null;
				if (ph == null) {
					heros [orderId] = null;
					counts [orderId] = 0;
				} else {
					Hero hero = new Hero (ph, RevengeInfo.alliance_revenge.as_other_person.main_civilization_id, RevengeInfo.alliance_revenge.as_other_person.main_age);
					int soldier_count = 0;
					int soldierId = detail.soldier_id;
					if (soldierCounts.ContainsKey (soldierId)) {
						int soldier_max_num = soldierCounts [soldierId];
						soldier_count = Math.Min (hero.NumberOfSoldier, soldier_max_num);
						soldierCounts [soldierId] = soldier_max_num - soldier_count;
					}
					heros [orderId] = hero;
					counts [orderId] = soldier_count;
					soldierTypes [orderId] = detail.soldier_id;
				}
			}
			OtherPerson person = RevengeInfo.alliance_revenge.as_other_person;
			Enemy = new ActiveArmy (
					person.id,
					int.MaxValue,
					person.MainCivilizationID,
					person.Age,
					techs,
					heros,
					soldierTypes,
					counts,
					person.Name,
					person.Level
			);
			BattleCondition.SetUpEnemyArmyData (Enemy);
		}
		/// <summary>
		/// Rebuilds this player's army from the current deck and gives the two armies complementary
		/// group ids, so Enemy must already exist from LoadRevengeInfo. Interior state is saved
		/// before the start request. On success it stores revenge_id, sets the map only for a
		/// non-null response, switches BattleCondition to revenge mode and applies the selected
		/// map's time limit.
		/// </summary>
		public void RevengeReportStart(long revenge_id, Action onResponse, Action onSoldierNotEnoughError, Action onInBattleError, Action onTimeoutError, Action onRestrictedBattleError, Action onNotInAllianceError)
		{
			SetUpMyArmyData();

			MyArmy.GroupID = new System.Random((int)System.DateTime.Now.Ticks).Next(1);
			// The enemy takes the other of the two groups 0 and 1.
			Enemy.GroupID = 1 - (this.MyArmy.GroupID);
			G.interiorServiceRemote.Save(delegate() {
				G.allianceServiceRemote.CallRevengeStart(revenge_id, delegate(AllianceRevengeStartResponse res) {
					this.revenge_id = revenge_id;
					if (res != null) {
						BattleCondition.SetSelectMap(G.battleMRepos.GetMap(G.battleSrvc.SelectedMap.id));
					}
					BattleCondition.SetCampaignMode(false);
					BattleCondition.SetRobMode(false);
					BattleCondition.SetRevengeMode(true);
					BattleCondition.SetTimeLimit(G.battleSrvc.SelectedMap.time_limit_sec);
					onResponse();
				},
					new Dictionary<ErrorCode, Action>{ 
					{ErrorCode.SOLDIER_NOT_ENOUGH, onSoldierNotEnoughError},
					{ErrorCode.ALLIANCE_REVENGE_NOT_AVAILABLE, onInBattleError},
					{ErrorCode.ALLIANCE_REVENGE_TIME_OUT, onTimeoutError},
					{ErrorCode.RESTRICTED_BATTLE, onRestrictedBattleError},
					{ErrorCode.NOT_IN_ALLIANCE, onNotInAllianceError}
				});

			}, false);


		}

		/// <summary>
		/// Copies the revenge reward into ResourceSet's food, wood, stone, gold order.
		/// </summary>
		public DataModel.ResourceSet GetRevengeResourceSet()
		{
			var resource_set = RevengeInfo.alliance_revenge.resource_set;	
			return new DataModel.ResourceSet (resource_set.food, resource_set.wood, resource_set.stone, resource_set.gold);
		}

		/// <summary>
		/// Hero ids chosen to sortie; AddSortieHero skips ids already present.
		/// </summary>
		private List<int> sortieHeroes = new List<int>();
		public void AddSortieHero(int heroMId) {
			if(!sortieHeroes.Contains(heroMId)){
				sortieHeroes.Add(heroMId);
			}
		}

		/// <summary>
		/// Lists the valid MyArmy slots whose hero was added as a sortie hero, with that slot's
		/// soldier type and count.
		/// </summary>
		public IList<SortieSoldier> SortieSoldiers 
		{
			get {
				IList<SortieSoldier> sortieSoldiers = new List<SortieSoldier> ();
				for (int i = 0; i < MyArmy.ValidCount; i++) {
					if (sortieHeroes.Contains(MyArmy [i].hero_m_id)) {
						sortieSoldiers.Add (new SortieSoldier (MyArmy [i].hero_m_id, MyArmy [i].s_battle_soldier_m_id, MyArmy [i].s_num));
					}
				}
				return sortieSoldiers;
			}
		}

		public AllianceRevengeFinishResponse FinishResponse {get; private set;}

		/// <summary>
		/// Reports the stored revenge_id with the finish reason, damage ratio and sortied soldiers.
		/// On success it keeps the response, sets revenge_id back to 0 and updates objective
		/// totals. The empty error map means no error code has a handler here.
		/// </summary>
		public void RevengeReportFinish(BattleFinishReason finishReason, long damageRatio, Action onResponse){
			G.allianceServiceRemote.CallRevengeFinish(revenge_id, finishReason, damageRatio, SortieSoldiers, G.objectiveService.PreAchievedIds, delegate(AllianceRevengeFinishResponse res) {
				FinishResponse = res;
				revenge_id = 0;
				foreach (PersonObjectiveStatistic objectiveStat in res.revenge_result.objective_statistics)
				{
					G.objectiveService.UpdateObjectiveCriteriaTotal(objectiveStat.ObjectiveGroup, objectiveStat.TotalValue);
				}
				onResponse();
			}, new Dictionary<ErrorCode, Action>());
		}

		/// <summary>
		/// not_inited means the cache has not been loaded; not_joined means it is loaded but holds
		/// no alliance.
		/// </summary>
		public enum AllianceStatus
		{
			joined = 1,
			not_joined = 2,
			not_inited = 3
		}
	}
}
