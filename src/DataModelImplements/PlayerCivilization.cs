/*
 * Holds the player's civilizations keyed by ID, which one is current and when it last changed, and
 * turns age evolution and screenshot moments into city events. The constructor loads the saved
 * civilizations, then adds a default entry for each master civilization the player lacks.
 * GetEvents raises existAgeEvent through TryTriggerAgeEvolvedEvent and builds the event list. Save
 * clears that flag and records progress once the player completes an event. ChangeCivilization
 * checks GetChangeCivilizationStatus and charges virtual money while the cooldown is running. It
 * then queues the command to the server and only at the end switches the current ID and timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
	/// <summary>
	/// プレイヤーの文明に関するデータ
	/// </summary>
	public class PlayerCivilization : DataModel.IPlayerCivilization , IEventTriggerable
	{
		/// <summary>
		/// 自身の所有する文明
		/// </summary>
		private Dictionary<int, Civilization> civilizations = new Dictionary<int, Civilization>();

		/// <summary>
		/// 解除した文明の情報
		/// </summary>
		private HashSet<int> unlockedCivId = new HashSet<int>();

		/// <summary>
		/// 年代進化フラグ
		/// </summary>
		private bool existAgeEvent;

		/// <summary>
		/// 現在の文明
		/// </summary>
		private int currentCivilizationId;

		/// <summary>
		/// 文明変更日時
		/// </summary>
		private long? changedCivilizationAt;

		/// <summary>
		/// 新しい文明
		/// </summary>
		private int newCivilizationId;

		/// <summary>
		/// 新しい文明の変更日時
		/// </summary>
		private long? newChangedCivilizationAt;

		/// <summary>
		/// 文明データの構築
		/// </summary>
		/// <param name="person">ユーザーのデータ</param>
		public PlayerCivilization(PersonCivilizationState person)
		{
			// Saved civilizations are added first. Add throws on a repeated key, so the saved list
			// must hold each civilization ID at most once.
			civilizations.Clear();
			foreach (var personCivilization in person.civilizations)
			{
				civilizations.Add(personCivilization.civilization_m_id, new Civilization(personCivilization, true));
			}

            // Every master ID gets an entry, so CurrentCivilization, GetCivilization and
            // GetChangeCivilizationStatus find any master civilization even if it was never saved.
            foreach(var masterCivilization in G.technologyMRepos.GetCivilizationMaster())
            {
                if (!civilizations.ContainsKey(masterCivilization.civilization_m_id))
                {
                        civilizations.Add(masterCivilization.civilization_m_id, new Civilization(new PersonCivilization(masterCivilization.civilization_m_id, 1, 0, 1, 0), false));
                }
            }

			// The pending values start equal to the current ones. They differ only between the
			// start of ChangeCivilization and the copy at its end.
			newCivilizationId = currentCivilizationId = person.main_civilization_id;
            newChangedCivilizationAt = changedCivilizationAt = person.changed_civilization_at;
		}

        public int IntervalSeconds
        {
            get
            {
                return 1;
            }
        }

		/// <summary>
		/// 発生中のイベントを取得する.
		/// </summary>
		public List<CityEvent> GetEvents()
		{
			// The age check runs first so existAgeEvent reflects the current age. If nothing is
			// pending and there is no picture, null is returned, not an empty list.
			TryTriggerAgeEvolvedEvent();
			TryTriggerCivilizationUnlockEvent();
			// A moment the SNS post service chose to capture asks the player to post its picture.
			byte[] picture = G.snsPostService.ShouldPromptPosting ? SNSScreenCapture.ReadImage() : null;

			if (existAgeEvent || unlockedCivId.Count > 0 || picture != null)
			{
				List<CityEvent> list = new List<CityEvent>();
				if (existAgeEvent)
				{
					// At most one age event is queued however many ages were gained, because the
					// flag is a single bool.
					list.Add(new AgeEvolveEvent());
				}
				// There is one event per ID in unlockedCivId. An ID leaves the set only when Save
				// handles its event.
				foreach (var civId in unlockedCivId)
				{
					list.Add(new CivilizationEvent(civId));
				}
				if (picture != null)
				{
					list.Add(new SnsEvent(G.snsPostService.GetDefaultText(), picture));
				}
				return list;
			}

			return null;
		}

		/// <summary>
		/// 進化イベント, 文明解禁イベントの完了を保存する.
		/// </summary>
		/// <param name="cityEvent">イベントデータ</param>
		public void Save(CityEvent cityEvent)
		{
			// Each cast yields null unless the event has that type, so a given event takes only
			// its own branch below.
			var ageEvolveEvent = (cityEvent as AgeEvolveEvent);
			var civEvent = (cityEvent as CivilizationEvent);
			if (cityEvent is SnsEvent)
			{
				// Tells the post service that the posting prompt was shown.
				G.snsPostService.DidPromptPosting();
			}

			// Once the flag is cleared, saving another age event does nothing.
			if (ageEvolveEvent != null && existAgeEvent)
			{
				existAgeEvent = false;
				int civId = this.currentCivilizationId;
				int age = this.CurrentCivilization.Age;
				// Stored progress becomes the current age, so TryTriggerAgeEvolvedEvent fires
				// again only after the age rises above it. The build_empire achievement for this
				// civilization and age is then offered through the data-link service.
				G.personDataService.SetCivilizationAgeEvolveProgress(civId, age);

				G.dataLinkService.Achieve(AchievementType.build_empire, civId, age);
			}

			if (civEvent != null)
			{
				G.personDataService.SetUnlockedCivilizationProgress(civEvent.CivilizationID);
				unlockedCivId.Remove(civEvent.CivilizationID);
			}
		}

		/// <summary>
		/// 年代進化に関するイベント発生をチェックする.
		/// まだイベントを起こしていない年代の場合は, イベント発生をフラグに記録する.
		/// </summary>
		private void TryTriggerAgeEvolvedEvent()
		{
			// While an age event is pending nothing is rechecked, so the technology auto-unlock
			// below runs once per pending event.
			if (existAgeEvent)
			{
				return;
			}

			int unlocked = G.personDataService.GetCivilizationAgeEvolveProgress(this.currentCivilizationId);

			// Age 1 never raises an event. For example, age 3 with stored progress 2 sets the
			// flag, while stored progress 3 does not.
			if (this.CurrentCivilization.Age > 1 && unlocked < this.CurrentCivilization.Age)
			{
				existAgeEvent = true;
				// The last age reached is a moment the player may share.
				if (this.CurrentCivilization.GetIncreaseAgeStatus() == IncreaseAgeStatus.MAX_AGE && G.snsPostService.ShouldCaptureMaxAge())
				{
					// The capture is launched when the event is first flagged. GetEvents reads the
					// image later, when the post service asks for a prompt.
					Game.Instance.Launcher.Launch(SNSScreenCapture.CaptureScreen(null));
				}
				// Technologies for the new age are unlocked when the event is flagged, not when it
				// is saved.
				G.technologyTree.AutoUnlockTechnoloiesByAge();
			}
		}

		/// <summary>
		/// 文明解禁に関するイベント発生をチェックする.
		/// </summary>
		private void TryTriggerCivilizationUnlockEvent()
		{
		}

		/// <summary>
		/// 現在の文明を取得
		/// </summary>
		public DataModel.ICivilization CurrentCivilization
		{
			// The indexer throws KeyNotFoundException for an ID that is not in the dictionary.
			get { return civilizations[currentCivilizationId]; }
		}

		/// <summary>
		/// 指定した文明データを取得
		/// </summary>
		/// <param name="civilizationId">文明ID</param>
		public DataModel.ICivilization GetCivilization(int civilizationId)
		{
			return civilizations[civilizationId];
		}

		/// <summary>
		/// ソート済み・プレイヤーの文明リストを取得
		/// </summary>
		public IList<DataModel.ICivilization> GetPlayerCivilizationList(CivilizationSortType t = CivilizationSortType.NO_SORT)
		{
			// The values are copied into a new list, so sorting never reorders the dictionary.
			// Without a sort type, the order is the dictionary's enumeration order.
			List<DataModel.ICivilization> list = civilizations.Values.Cast<DataModel.ICivilization>().ToList();
			switch (t)
			{
			case CivilizationSortType.SORT_BY_ID:
				list.Sort((DataModel.ICivilization x, DataModel.ICivilization y) => { return x.CivilizationID.CompareTo(y.CivilizationID); });
				return list;

			case CivilizationSortType.PUT_LOCKED_BACK:
				// Unlocked civilizations come first, and each group is in ascending ID order. For
				// example, IDs 1 (locked), 2 and 3 (locked) sort to 2, 1, 3.
				list.Sort((DataModel.ICivilization x, DataModel.ICivilization y) =>
						  {
					if (x.IsLocked && !y.IsLocked)
					{
						return 1;
					}
					else if (!x.IsLocked && y.IsLocked)
					{
						return -1;
					}
					return x.CivilizationID.CompareTo(y.CivilizationID);
				});
				return list;
			default:
				return list;
			}
		}

		/// <summary>
		/// プレイヤーの文明レベルの最高レベルを取得
		/// </summary>
		public int MaxCivLevel
		{
			get
			{
				// The default entries added in the constructor are included in this maximum. An
				// empty list would give 0.
				int max = 0;
				foreach (var civ in GetPlayerCivilizationList())
				{
					max = Math.Max(max, civ.Level);
				}
				return max;
			}
		}

		/// <summary>
		/// プレイヤーの文明の年代の最高を取得
		/// </summary>
		public int MaxAge
		{
			get
			{
				int max = 0;
				foreach (var civ in GetPlayerCivilizationList())
				{
					max = Math.Max(max, civ.Age);
				}
				return max;
			}
		}

		/// <summary>
		/// 文明変更までの時間(秒単位)を取得
		/// </summary>
		public long RemainingTimeCivilization
		{
			get
			{
				if (changedCivilizationAt == null)
				{
					return 0;
				}
				// Seconds left are the change time plus the cooldown minus now, floored at 0. For
				// example, a change at 1000 with a 3600 cooldown gives 2600 at time 2000.
				return Math.Max(0, (long)changedCivilizationAt + Constants.CHANGE_CIVILIZATION_TIME - DataModelImplements.G.Clock.Now);
			}
		}

		/// <summary>
		/// 文明変更時間短縮にかかるコストを取得
		/// </summary>
		public int CostChangeCivilization
		{
			// Priced from the remaining cooldown by the same helper that buildings use.
			get { return Building.CalculateCostShortenTime(RemainingTimeCivilization); }
		}

		/// <summary>
		/// 指定した文明の解禁条件を取得
		/// </summary>
		/// <param name="civilization_type">文明ID</param>
		/// <returns>解禁条件リスト</returns>
		public IList<IConditionCivilizationUnlock> GetConditionsToUnock(Sisters.CivilizationType civilization_type)
		{
			return null;
		}

		/// <summary>
		/// 指定した文明が解禁済みかを取得.
		/// </summary>
		/// <param name="civilization_type">文明タイプ.</param>
		private bool IsUnocked(Sisters.CivilizationType civilization_type)
		{
			return true;
		}


		/// <summary>
		/// 指定した文明に変更できるかを取得
		/// </summary>
		/// <param name="civilizationId">指定したい文明ID</param>
		/// <returns>文明変更ステータス</returns>
		public ChangeCivilizationStatus GetChangeCivilizationStatus(int civilizationId)
		{
			// An unknown ID throws instead of returning a status.
			if (!civilizations.ContainsKey(civilizationId))
			{
				throw new Exception("invalid civilizationId");
			}

            // LOCKED
            if (!IsUnocked((CivilizationType)civilizationId))
            {
                return ChangeCivilizationStatus.LOCKED;
            }

            // NO_CHANGE
            if (civilizationId == CurrentCivilization.CivilizationID)
            {
                return ChangeCivilizationStatus.NO_CHANGE;
            }

			// The age check is refreshed so that a pending age event blocks the change even before
			// GetEvents has run.
			TryTriggerAgeEvolvedEvent();
			// AGE_INCREASING
			if (CurrentCivilization.RemainingTimeIncreaseAge > 0 || existAgeEvent)
			{
				return ChangeCivilizationStatus.AGE_INCREASING;
			}

			// CHARGED
			if (changedCivilizationAt != null)
			{
				// Within the cooldown the change must be paid for. When no change was recorded, or
				// the cooldown has run out, the method falls through to AVAILABLE.
				if (G.Clock.Now - (long)changedCivilizationAt < Constants.CHANGE_CIVILIZATION_TIME)
				{
					if (G.playerService.VirtualMoney < CostChangeCivilization)
					{
						return ChangeCivilizationStatus.MONEY_NOT_ENOUGH;
					}
					return ChangeCivilizationStatus.CHARGED;
				}
			}

			// AVAILABLE
			return ChangeCivilizationStatus.AVAILABLE;
		}

		/// <summary>
		/// クライアント用に変更可能となる文明IDと文明変更終了日時を取得
		/// </summary>
		public Dictionary<string, object> GetNewChangedCivilizationInfo()
		{
			// The pending values are returned boxed, and new_changed_civilization_at can be null.
			return new Dictionary<string, object>() {
				{ "new_civilization_id", newCivilizationId },
				{ "new_changed_civilization_at", newChangedCivilizationAt }
			};
		}

		/// <summary>
		/// 文明ステート情報を取得する.
		/// </summary>
		/// <returns>文明ステート情報.</returns>
		public PersonCivilizationState GetCivilizationState()
		{
			// Only activated civilizations go into the saved state, so default entries stay out
			// until they are chosen.
			List<PersonCivilization> personCivilizations = new List<PersonCivilization>();
			foreach (Civilization civilization in civilizations.Values)
			{
				if (civilization.Activated)
				{
					personCivilizations.Add(civilization.Data);
				}
			}
			return new PersonCivilizationState(this.currentCivilizationId, this.changedCivilizationAt, personCivilizations);
		}

		/// <summary>
		/// 文明を変更する
		/// </summary>
		/// <param name="civilizationId">指定したい文明ID</param>
		public void ChangeCivilization(int civilizationId, Action callback = null)
		{
			// While an age or unlock event is pending, the call returns without changing anything
			// and without running the callback.
			if (existAgeEvent || unlockedCivId.Count > 0)
			{
				return;
			}

			// チェック
			ChangeCivilizationStatus status = DataModelImplements.G.playerCivilization.GetChangeCivilizationStatus(civilizationId);
			// Any other status throws, with the status name as the message.
			if (status != ChangeCivilizationStatus.AVAILABLE && status != ChangeCivilizationStatus.CHARGED)
			{
				throw new Exception(status.ToString());
			}
			// The pending values are set before the town-center correction and the server
			// commands, and copied into the current values only at the end.
			newCivilizationId = civilizationId;
			newChangedCivilizationAt = G.Clock.Now;

			// 文明変更後の町中心の文明不整合を補正.
			G.city.CorrectTownCenterCivilizationId(civilizationId);

			// サーバーに報告
			if (status == ChangeCivilizationStatus.CHARGED)
			{
				// The cost is deducted locally before the charged command is queued.
				int cost = G.playerCivilization.CostChangeCivilization;
				// 消費
				DataModelImplements.G.playerService.VirtualMoney -= cost;

				DataModelImplements.G.commandQueue.ChangeCivilizationCharged(civilizationId, G.playerCivilization.CostChangeCivilization);
			}
			else
			{
				DataModelImplements.G.commandQueue.ChangeCivilization(civilizationId);
			}

			DataModelImplements.G.objectiveService.SetChangeCivilizationObjective(civilizationId);

			currentCivilizationId = newCivilizationId;
			// Activating the civilization puts it into GetCivilizationState from now on.
			civilizations[currentCivilizationId].Activated = true;
			// This restarts the cooldown, so RemainingTimeCivilization returns the full
			// CHANGE_CIVILIZATION_TIME right after a change.
			changedCivilizationAt = newChangedCivilizationAt;

			if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// 文明の時代を進化させる.
		/// </summary>
		public void CivilizationIncreaseAge()
		{
			// Throws unless the current civilization reports AVAILABLE.
			DataModel.ICivilization civilization = this.CurrentCivilization;
			DataModel.IncreaseAgeStatus status = civilization.GetIncreaseAgeStatus();
			if (status != DataModel.IncreaseAgeStatus.AVAILABLE)
			{
				throw new Exception(status.ToString());
			}
			// The next age's master row supplies both the resource cost and the duration. For
			// example, from age 2 it reads age 3's row.
			Sisters.CivilizationAgeMaster master = G.technologyMRepos.GetCivilizationAgeMaster(civilization.CivilizationID, civilization.Age + 1);
			DataModel.ResourceSet cost = master.IncreaseAgeResource;
			G.playerService.ConsumeResource(cost);
			// The age number rises immediately, and the end time is set to now plus the master
			// period.
			civilization.SetCivilizationAge(civilization.Age + 1);
			int time = master.IncreaseAgePeriod;
			civilization.SetIncreaseAgeTime(G.Clock.Now + time);

			// The server receives the period and the cost data, not the end time.
			DataModelImplements.G.commandQueue.CivilizationIncreaseAge(civilization.CivilizationID, time, cost.GetData());
		}

		/// <summary>
		/// 時代を進化を短縮する(M2)
		/// </summary>
		public void CivilizationShortenTime()
		{
			DataModel.ICivilization civilization = this.CurrentCivilization;
			DataModel.IncreaseAgeStatus status = civilization.GetIncreaseAgeStatus();
			// Any other status does nothing and throws no exception.
			if (status == DataModel.IncreaseAgeStatus.AGE_INCREASING)
			{
				int cost = civilization.CostShortenTime;
				DataModelImplements.G.playerService.VirtualMoney -= cost;
				// The remaining time is read before the end time is set to now, so the server is
				// told how much time was skipped.
				long remainingTime = civilization.RemainingTimeIncreaseAge;
				civilization.SetIncreaseAgeTime(G.Clock.Now);

				DataModelImplements.G.commandQueue.CivilizationShortenTime(civilization.CivilizationID, remainingTime, cost);
			}
		}

	}
}
