/*
 * Holds the local player's profile, currency, civilization points and resources. The constructor
 * seeds these from server records, and UpdatePossession refreshes the possession values later.
 * Most title, tier, level and hero properties look up master data on every read. The one cached
 * value is the technology tutorial threshold. Profile, SNS and icon updates call a remote service.
 * Profile and SNS changes are written only in its success callback, through G.playerService.
 * UpdateRemotePushNotification and UpdateIconHero set their local values before the remote call.
 * BuyResource and ConsumeResource change local resources directly. EndTutorial runs a fixed chain
 * of saves and then fetches rewards.
 */
using System;
using DataModel;
using System.Collections.Generic;
using Sisters;
using UnityEngine;

namespace DataModelImplements
{
	public class PlayerService : IPlayerService
	{
		/// <summary>
		/// Backing field for VirtualMoney; the setter keeps it from going negative.
		/// </summary>
		int money;
		/// <summary>
		/// Cached civilization point needed to start the technology tutorial. A value of -1 means
		/// it has not been computed yet. Once computed it is never reset.
		/// </summary>
		int requiredPointTechnologyTutorial = -1;

		/// <summary>
		/// SnsID, SnsToken, HeroLevelMID and CivilizationInfo are not assigned here, so they keep
		/// their defaults until set elsewhere. The VirtualMoney setter throws if possession.money
		/// is negative.
		/// </summary>
		public PlayerService(PrivatePerson person, PersonCivilizationState civilizationState, PersonPossession possession, bool isInJapan)
		{
			ID = person.id;
			Name = person.name;
			Level = person.level;
			TitleID = person.title_m_id;
			LastLoginAt = person.last_login_at;
			LastRenamedAt = person.last_renamed_at;
			CreatedAt = person.created_at;
			SnsType = person.sns_type;
			Exp = person.exp;
			Language = person.language;
			OwningTitleMId = person.owning_title_m_id;
			MainCivilizationID = civilizationState.main_civilization_id;
			ChangedCivilizationAt = civilizationState.changed_civilization_at;
			KnownHeroMIds = person.known_hero_m_ids;
			IconHeroMID = person.icon_hero_m_id;
			HonorPoints = person.honor_points;
			TireClassMId = person.tier_class_m_id;
			TutorialProgress = person.tutorial_progress;
			MatchingChangedCounter = person.matching_changed_counter;
			RemotePushOn = person.remote_push_on;
			DeviceToken = person.device_token;
			ObjectId = person.object_id;
			VirtualMoney = possession.money;
			SocialPoint = possession.social_point;
			ObtainedCivilizationPoint = possession.obtained_civilization_point;
			ConsumedCivilizationPoint = possession.consumed_civilization_point;
			Resource = new DataModel.ResourceSet(possession);
			IsInJapan = isInJapan;

			// Applies the same possession values assigned just above, so both places must stay in
			// step if possession fields change.
			UpdatePossession(possession);
		}

		#region IPlayerService implementation

		/// <summary>
		/// ユーザーのID
		/// </summary>
		public int ID { get; private set; }

		/// <summary>
		/// ユーザーの名前
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// ユーザーのアイコン画像名
		/// </summary>
		/// <value>The icon graphic.</value>
		public string IconGraphic {
			get {
				// Looks up the hero master for the current IconHeroMID on every read.
				return G.unitMRepos.GetHeroMaster(this.IconHeroMID).SpriteName;
			}
		}

		/// <summary>
		/// ユーザーのレベルのマスタ
		/// </summary>
		public int HeroLevelMID { get; private set; }

		/// <summary>
		/// ユーザーのタイトルのマスターID
		/// </summary>
		public int TitleID { get; private set; }

		/// <summary>
		/// 最終ログイン時刻
		/// </summary>
		public long LastLoginAt { get; private set; }

		/// <summary>
		/// 最終リネーム時刻
		/// </summary>
		public long LastRenamedAt { get; private set; }

		/// <summary>
		/// 作成時刻
		/// </summary>
		public long CreatedAt { get; private set; }

		/// <summary>
		/// SNSのAccountを扱うかの判断。
		/// </summary>
		public SnsType SnsType { get; private set; }

		/// <summary>
		/// ユーザーのSNS ID
		/// </summary>
		public string SnsID { get; private set; }

		/// <summary>
		/// ユーザーのSNS Token
		/// </summary>
		public string SnsToken { get; private set; }

		/// <summary>
		/// チュートリアル進捗。
		/// </summary>
		public TutorialProgress TutorialProgress { get; private set; }

		/// <summary>
		/// リモートプッシュ通知を受けっているか
		/// </summary>
		/// <value>The get remote push.</value>
		public bool RemotePushOn { get; private set; }

		/// <summary>
		/// デバイストークン
		/// </summary>
		public string DeviceToken { get; private set; }

		/// <summary>
		/// ObjectID
		/// </summary>
		/// <value>The object identifier.</value>
		public string ObjectId { get; private set; }

		/// <summary>
		/// IDがあるかどうか
		/// </summary>
		/// <value><c>true</c> if this instance has object identifier; otherwise, <c>false</c>.</value>
		public bool HasObjectId {
			get {
				return !String.IsNullOrEmpty (ObjectId);
			}
		}

		/// <summary>
		/// デバイストークン情報があるのかどうか。
		/// </summary>
		/// <value><c>true</c> if this instance has device token; otherwise, <c>false</c>.</value>
		public bool HasDeviceToken {
			get {
				return !String.IsNullOrEmpty (DeviceToken);
			}
		}

		/// <summary>
		/// プレイヤーの取得している経験値。
		/// </summary>
		public int Exp { get; private set; }

		/// <summary>
		/// 次の経験値
		/// </summary>
		/// <value>The exp.</value>
		public int NextExp {
			get {
				// Returns the experience still needed for the next level, or -1 when no master
				// exists for level + 1. For example, at level 5 with Exp 1000, if level 6 has
				// level_exp 1200, the result is 200.
				var next_lv_master = G.playerMRepos.GetPersonLevelMaster (this.Level + 1);
				if (next_lv_master != null) {
					return G.playerMRepos.GetPersonLevelMaster (this.Level + 1).level_exp - this.Exp;
				}
				return -1;
			}
		}

		/// <summary>
		/// プレイヤーの言語設定。
		/// </summary>
		public LanguageCode Language { get; private set; }

		/// <summary>
		/// プレイヤーの所持しているTitleIDリスト
		/// </summary>
		/// <value>The owning title.</value>
		public IList<int> OwningTitleMId { get; private set; }

		/// <summary>
		/// プレイヤーのTitleのマスタ情報
		/// </summary>
		/// <value>The title master.</value>
		public Sisters.PersonTitleMaster TitleMaster {
			get {
				return G.playerMRepos.GetPersonTitleMaster (this.TitleID);
			}
		}

		/// <summary>
		/// タイトル名を取得
		/// </summary>
		/// <value>The title text.</value>
		public string TitleName {
			get {
				return this.TitleMaster.Name;
			}
		}

		/// <summary>
		/// タイトルの文章
		/// </summary>
		/// <value>The title text.</value>
		public string TitleText {
			get {
				return this.TitleMaster.Description;
			}
		}

		/// <summary>
		/// タイトルhのIcon
		/// </summary>
		/// <value>The title icon sprite name.</value>
		public string TitleIconSpriteName {
			get {
				return this.TitleMaster.grade.ToSpriteName (false);
			}
		}

		/// <summary>
		/// タイトルの大きいアイコン
		/// </summary>
		/// <value>The title icon sprite name.</value>
		public string TitleLargeIconSpriteName {
			get {
				return this.TitleMaster.grade.ToSpriteName (true);
			}
		}

		/// <summary>
		/// タイトルの背景のアイコン
		/// </summary>
		/// <value>The title icon sprite name.</value>
		public string TitleBackgroundSpriteName {
			get {
				return this.TitleMaster.grade.ToBGSpriteName ();
			}
		}

		/// <summary>
		/// プレイヤーの所持しているタイトル情報
		/// </summary>
		/// <value>The owning titles.</value>
		public IList<Sisters.PersonTitleMaster> OwningTitles {
			get {
				var titles = new List<Sisters.PersonTitleMaster> ();
				// Builds a new list on each read, with one master lookup per owned ID, in the same
				// order as OwningTitleMId.
				foreach (var m_id in OwningTitleMId) {
					titles.Add (G.playerMRepos.GetPersonTitleMaster (m_id));
				}
				return titles;
			}
		}

		/// <summary>
		/// 等級情報
		/// </summary>
		/// <value>The tier information.</value>
		public ITierInformation TierInformation {
			get {
				// The before and after values are both set to the current honor points and tier
				// class, so the result shows no change.
				return new TierResults (new Changes (this.HonorPoints, this.HonorPoints), new Changes (this.TireClassMId, this.TireClassMId), null, 0);
			}
		}

		/// <summary>
		/// 名誉値
		/// </summary>
		/// <value>The honor points.</value>
		public int HonorPoints { get; private set; }

		/// <summary>
		/// 等級のマスタID
		/// </summary>
		/// <value>The tier class.</value>
		public int TireClassMId { get; private set; }

		/// <summary>
		/// マッチング変更回数
		/// </summary>
		/// <value>The matching changed counter.</value>
		public int MatchingChangedCounter { get; private set; }

		/// <summary>
		/// Defines the Tire.
		/// </summary>
		/// <value>The tire master.</value>
		public Sisters.TierClassesMaster TireClassMaster {
			get {
				return G.tireMRepos.GetTireClassesMaster (this.TireClassMId);
			}
		}

		/// <summary>
		/// ユーザーの等級
		/// </summary>
		/// <value>The tier.</value>
		public string TierText {
			get {
				return this.TireClassMaster.Title;
			}
		}

		/// <summary>
		/// ユーザーの等級の画像
		/// </summary>
		/// <value>The tier sprite name.</value>
		public string TierSpriteName {
			get {
				return this.TireClassMaster.tier_type.ToSpriteName (false);
			}
		}

		/// <summary>
		/// ユーザーの等級の大きい画像
		/// </summary>
		/// <value>The tier sprite name.</value>
		public string TierLargeSpriteName {
			get {
				return this.TireClassMaster.tier_type.ToSpriteName (true);
			}
		}

		/// <summary>
		/// ユーザーの等級のアイコン
		/// </summary>
		/// <value>The tier sprite name.</value>
		public string TierIconSpriteName {
			get {
				return this.TireClassMaster.tier_type.ToTierIconSpriteName (false);
			}
		}

		/// <summary>
		/// ユーザーの等級のアイコン
		/// </summary>
		/// <value>The tier sprite name.</value>
		public string TierLargeIconSpriteName {
			get {
				return this.TireClassMaster.tier_type.ToTierIconSpriteName (true);
			}
		}

		public string TierClassNumber {
			get {
				return this.TireClassMaster.class_number.ToString ();
			}
		}

		public int TierResourcesBonus {
			get {
				return this.TireClassMaster.resources_bonus;
			}
		}

		/// <summary>
		/// プレイヤーが名前を変えることができる時刻
		/// </summary>
		public long RemainingSecondsUntilRenamable {
			get {
				// A positive result is the wait left in seconds; zero or less means a rename is
				// allowed, which is what CanUpdateName checks. For example, with LastRenamedAt at
				// 1000 and Now at 1000 + DAY_SECS - 60, the result is 60.
				return LastRenamedAt + TimeUtil.DAY_SECS - G.Clock.Now;
			}
		}

		/// <summary>
		/// チュートリアルをクリアしていたら true。
		/// </summary>
		public bool IsTutorialClear {
			get {
				return TutorialProgress == TutorialProgress.city_tutorial_clear;
			}
		}

		public bool IsReadyTechnologyTutorial {
			get {
				// Once the technology tutorial is finished, the answer is always false and the
				// threshold is not computed.
				if (G.personDataService.TechnologyTutorialProgress == TechnologyTutorialProgress.Finished) {
					return false; // チュートリアルが終わっていたら false
				}
				if (requiredPointTechnologyTutorial < 0) { // キャッシュがなかったら計算
					TechnologyMaster targetTechnologyMaster = null;
					// Scans the tutorial sequence for the first select_technology_cell step that
					// has a target value. That technology's unlock cost becomes the threshold.
					foreach (var tm in G.tutorialMRepos.GetTutorialSequenceMaster(G.constant.TECHNOLOGY_TUTORIAL_ID)) {
						if (tm.command == TutorialCommand.select_technology_cell) {
							if (tm.target_value != null) {
								targetTechnologyMaster = G.technologyMRepos.GetTechnologyMaster(tm.target_value.Value);
								break;
							}
						}
					}
					// If no such step is found, Int32.MaxValue is cached, so the check below is
					// true only if CivilizationPoint reaches that value.
					requiredPointTechnologyTutorial = targetTechnologyMaster != null ? targetTechnologyMaster.CivilizationPointToUnlock : Int32.MaxValue;
				}
				return this.CivilizationPoint >= requiredPointTechnologyTutorial;
			}
		}

		/// <summary>
		/// 読了済みの称号かどうか
		/// </summary>
		/// <param name="titleMId"></param>
		public bool IsTitleRead(int titleMId)
		{
			var list = G.personDataService.readtitles;
			// A null list counts as not read. The int ID is compared against the list's long
			// entries.
			return list != null && list.Contains(titleMId);
		}

		/// <summary>
		/// 称号を読了済みにする
		/// </summary>
		/// <param name="titleMId"></param>
		public void SetTitleRead(int titleMId)
		{
			// A missing list is replaced by a new one. The list is assigned back to
			// personDataService only when an ID is added, so duplicates leave it untouched.
			var list = G.personDataService.readtitles ?? new List<long>();
			if (!list.Contains(titleMId))
			{
				list.Add(titleMId);
				G.personDataService.readtitles = list;
			}
		}

		/// <summary>
		/// レベル
		/// </summary>
		/// <value>The level.</value>
		public int Level { get; set; }
		/// <summary>
		/// プレイヤーの所持しているクレジット
		/// </summary>
		/// <value>The credits.</value>
		public int VirtualMoney {
			get {
				return money;
			}
			set {
				// Every write goes through this check, including the constructor, UpdatePossession
				// and the cost subtraction in BuyResource.
				if (value < 0) {
					throw new Exception("invalid value");
				}
				money = value;
			}
		}

		/// <summary>
		/// ソーシャルのポイント。
		/// </summary>
		public int SocialPoint { get; set; }

		/// <summary>
		/// 文明ポイント
		/// </summary>
		public int CivilizationPoint {
			get {
				// Derived from the two totals below, for example 500 obtained minus 320 consumed
				// gives 180. Nothing here keeps the result from going negative.
				return ObtainedCivilizationPoint - ConsumedCivilizationPoint;
			}
		}

		/// <summary>
		/// 取得した文明ポイント
		/// </summary>
		/// <value>The obtained civilization point.</value>
		public int ObtainedCivilizationPoint { get; set; }

		/// <summary>
		/// 消費した文明ポイント
		/// </summary>
		/// <value>The consumed civilization point.</value>
		public int ConsumedCivilizationPoint { get; set; }

		/// <summary>
		/// プレイヤーの所持しているリソース
		/// </summary>
		/// <value>The resource.</value>
		public DataModel.ResourceSet Resource { get; set; }

		/// <summary>
		/// プレイヤーの所持している料理
		/// </summary>
		/// <value>The food.</value>
		public int Food {
			get {
				return Resource.Food;
			}
		}

		/// <summary>
		/// プレイヤーの所持している木材
		/// </summary>
		/// <value>The wood.</value>
		public int Wood {
			get {
				return Resource.Wood;
			}
		}

		/// <summary>
		/// プレイヤーの所持している石材
		/// </summary>
		/// <value>The stone.</value>
		public int Stone {
			get {
				return Resource.Stone;
			}
		}

		/// <summary>
		/// プレイヤーの所持しているゴールド
		/// </summary>
		/// <value>The gold.</value>
		public int Gold {
			get {
				return Resource.Gold;
			}
		}

		/// <summary>
		/// プレイヤーが知っているヒーローのMIDリスト
		/// </summary>
		/// <value>The known hero M IDs.</value>
		public IList<int> KnownHeroMIds { get; set; }

		/// <summary>
		/// プレイヤーが設定しているアイコンのヒーロMID
		/// </summary>
		/// <value>The icon hero M I.</value>
		public int IconHeroMID {
			get;
			private set;
		}

		/// <summary>
		/// メインで使っている文明ID。
		/// </summary>
		public int MainCivilizationID { get; private set; }

		/// <summary>
		/// 文明を変えた時刻
		/// </summary>
		public long? ChangedCivilizationAt { get; private set; }

		public IPlayerCivilization CivilizationInfo { get; private set; }

		/// <summary>
		/// 日本にいるかどうか
		/// </summary>
		public bool IsInJapan { get; private set; }

		/// <summary>
		/// 成人確認が必要かどうか
		/// </summary>
		/// <value><c>true</c> if adult confirmation is required; otherwise, <c>false</c>.</value>
		public bool IsAdultConfirmRequired {
			get {
				// Confirmation is needed only when the player is in Japan and personDataService
				// does not mark them as adult.
				return IsInJapan && !G.personDataService.IsAdult;
			}
		}

		public void SetOwningTitleMId (IList<int> owning_title_m_id)
		{
			this.OwningTitleMId = owning_title_m_id;
		}

		/// <summary>
		/// 同時に建築できる数
		/// </summary>
		public int SameTimeBuildNum {
			get {
				return G.city.SameTimeBuildNum;
			}
		}

		#endregion

		#region IPlayerService implementation

		/// <summary>
		/// プレイヤーの名前を更新します。
		/// </summary>
		/// <param name="name">プレイヤーの新しい名前。</param>
		/// <param name="callback">成功したら呼ばれます。</param>
		public void UpdateProfile (string name, int? titleMId, Action callback)
		{
			// With neither a name nor a title given, the callback runs at once and no request is
			// sent.
			if (name == null && titleMId == null) {
				callback (); // 何も無かったら更新しない
			} else {
				G.playerServiceRemote.UpdateProfile (name, titleMId,
					delegate() {
						// A successful rename also restarts the rename wait from the local clock.
						// Values are written through G.playerService, not this.
						if (name != null) { // nullだったらここは不要
							G.playerService.Name = name;
							this.LastRenamedAt = G.Clock.Now;
						}
						if (titleMId != null) {
							G.playerService.TitleID = titleMId.Value;
						}
						callback ();
					}
				);
			}
		}

		/// <summary>
		/// Replaces all possession-derived values. Resource is rebuilt from the record instead of
		/// being adjusted.
		/// </summary>
		public void UpdatePossession (PersonPossession possession)
		{
			VirtualMoney = possession.money;
			SocialPoint = possession.social_point;
			ObtainedCivilizationPoint = possession.obtained_civilization_point;
			ConsumedCivilizationPoint = possession.consumed_civilization_point;
			Resource = new DataModel.ResourceSet (possession);
		}

		/// <summary>
		/// リモートプッシュ通知の使用可否を設定
		/// </summary>
		public void UpdateRemotePushNotification(bool remotePushOn, string deviceToken, string objectId, Action callback)
		{
			// Local state is set before the remote call and does not depend on its outcome. A null
			// token or object ID keeps the current local value, but the nulls are still passed to
			// the remote call.
			RemotePushOn = remotePushOn;
			if (deviceToken != null)
				DeviceToken = deviceToken;
			if (objectId != null)
				ObjectId = objectId;
			G.playerServiceRemote.UpdateRemotePushNotification(remotePushOn, deviceToken, objectId, callback);
		}

		/// <summary>
		/// プレイヤーの名前が更新できるか
		/// </summary>
		/// <returns><c>true</c> if this instance can update name; otherwise, <c>false</c>.</returns>
		public bool CanUpdateName ()
		{
			return RemainingSecondsUntilRenamable <= 0;
		}

		/// <summary>
		/// レベルアップで得られる文明ポイントを取得
		/// </summary>
		/// <param name="before">Before.</param>
		/// <param name="after">After.</param>
		public int GetObtainedCivilizationPointByLevel (int before, int after)
		{
			var point = 0;
			// Sums the reward points for levels before + 1 through after, and stops at the first
			// level without a master. For example, from 3 to 5 it adds the rewards of levels 4 and
			// 5. When before is greater than or equal to after, the result is 0.
			for (var level = before + 1; level <= after; level++) {
				var lv_data = G.playerMRepos.GetPersonLevelMaster (level);
				if (lv_data == null) {
					break;
				}
				point += lv_data.reward_civilization_point;
			}
			return point;
		}

		/// <summary>
		/// Loginをする
		/// </summary>
		/// <param name="snsType">Sns type.</param>
		public void LoginSns (SnsType snsType, Action callback)
		{
			// Facebook is the only type handled; any other type throws. A failed login still calls
			// the callback, with no SNS change.
			if (snsType == SnsType.facebook) {
				G.facebookApiRemote.Login (delegate(DataModelRemote.SnsLoginResponse res) {
					if (res.Succeed) {
						UpdateSns (snsType, res.SnsID, res.SnsToken, 
							delegate {
								callback ();
							});
					} else {
						callback ();
					}
				});
			} else {
				throw new Exception ("invalid sns type");
			}
		}

		/// <summary>
		/// SNS の紐付けを解除する。
		/// </summary>
		/// <param name="callback">成功したら呼ばれる。</param>
		public void UnbindSns (Action callback)
		{
			// Unbinding stores no_sns with a null ID and a null token through the same path as
			// binding.
			UpdateSns (SnsType.no_sns, null, null,
				delegate {
					callback ();
				}
			);
		}

		void UpdateSns (SnsType snsType, string snsId, string snsToken, Action callback)
		{
			// When type, ID and token all match the stored values, no request is sent. SnsID and
			// SnsToken start out null because the constructor leaves them unset.
			if (snsType == G.playerService.SnsType && snsId == G.playerService.SnsID && snsToken == G.playerService.SnsToken) {
				callback (); // 何も変わらなければ通信せずにすぐreturn
			} else {
				G.playerServiceRemote.UpdateSns (snsType, snsId, snsToken,
					delegate {
						G.playerService.SnsType = snsType;
						G.playerService.SnsID = snsId;
						G.playerService.SnsToken = snsToken;
						callback ();
					}
				);
			}
		}

		/// <summary>
		/// 言語の設定を更新する。
		/// </summary>
		/// <param name="callback">成功したら呼ばれる。</param>
		public void UpdateLanguage (LanguageCode selectedLanguage, Action callback)
		{
			// Only the server is updated here; the local Language property keeps its old value.
			G.playerServiceRemote.UpdateLanguage (selectedLanguage, delegate {
				callback ();
			});
		}

		/// <summary>
		/// チュートリアルを終了します。
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void EndTutorial (Action<IList<ITutorialReward>> callback)
		{
			// Progress is marked as cleared locally first. The steps then run in order: save the
			// deck, fill the soldier pool's vacancy with the initial soldier, queue the progress
			// command, save interior data, then load rewards.
			G.playerService.TutorialProgress = TutorialProgress.city_tutorial_clear;
			G.deckService.SaveDeck (delegate {
				G.city.AddSoldiersInPool (G.constant.INITIAL_SOLDIER_ID, G.city.SoldierPoolVacancy);
				G.commandQueue.UpdateTutorialProgress (TutorialProgress.city_tutorial_clear);
				G.interiorServiceRemote.Save (delegate {
					// The reward cache is cleared so the unopened list is read fresh instead of
					// from the cache.
					G.rewardService.ClearRewardListCache();
					G.rewardService.GetNotOpenedList(delegate(List<IRewardElement> res) {
						IList<ITutorialReward> rewards = new List<ITutorialReward>();
						foreach (IRewardElement reward in res) {
							// Each unopened reward becomes a TutorialReward with its icon, amount
							// and element type.
							string iconGraphic = G.gameElementDictionary.GetGraphic(reward.GameElementType, reward.ElementId);
							rewards.Add(new TutorialReward(iconGraphic, reward.Amount, reward.GameElementType));
						}
						callback(rewards);
					}, int.MaxValue, 0);
				});
			});
		}

		/// <summary>
		/// 他のプレイヤープロフィールを取得
		/// </summary>
		public void GetProfile (int personID, Action<OtherPerson, OtherAlliance> callback, Action onNotFound)
		{
			// The player's own profile is built locally, without a request, from the current
			// civilization and their alliance. The alliance is null when the player has none.
			if (personID == this.ID) {
				var person = new OtherPerson (this.ID, this.Name, this.Level, this.TitleID, G.city.PlayerCivilization.CurrentCivilization.CivilizationID,
					                         G.city.PlayerCivilization.CurrentCivilization.Age,
					                         G.city.PlayerCivilization.CurrentCivilization.Level,
					                         this.LastLoginAt,
					                         this.SnsType,
					                         this.IconHeroMID,
					                         this.HonorPoints,
					                         this.TireClassMId);

				OtherAlliance alliance = null;
				 
				var myalliance = G.allianceService.MyAlliance;
				if (myalliance != null) {
					alliance = new OtherAlliance (myalliance.ID, myalliance.Name, myalliance.Level, myalliance.MaxMember, myalliance.MasterPerson, myalliance.CurrentEmblemID, myalliance.country_m_id, myalliance.TotalAlliancePoint, myalliance.PublicComment, myalliance.AutoJoin, myalliance.Rank, myalliance.MemberCount, myalliance.PlayStyle, myalliance.PlayMotivation, myalliance.ScoutComment, myalliance.IsScouting);
				}

				callback (person, alliance);
			} else {
				// Other IDs go to the server. A PERSON_ID_NOT_FOUND error is routed to onNotFound
				// instead of the callback.
				G.playerServiceRemote.GetProfile (personID, delegate(PersonGetProfileResponse res) {
					callback (res.person, res.alliance);
				}, new Dictionary<ErrorCode, Action> {
					{ ErrorCode.PERSON_ID_NOT_FOUND, onNotFound }
				});
			}
		}

		/// <summary>
		/// SNSタイプとSNS_IDから他のプレイヤープロフィールを取得
		/// </summary>
		public void GetProfileBySns (SnsType snsType, string snsID, Action<OtherPerson, OtherAlliance> callback)
		{
			G.playerServiceRemote.GetProfileBySns (snsType, snsID, delegate(PersonGetProfileBySnsResponse res) {
				callback (res.person, res.alliance);
			});
		}

		/// <summary>
		/// SNSタイプとSNS_IDリストからプレイヤー情報を取得
		/// </summary>
		public void GetPersonsBySnsList (SnsType snsType, List<string> snsIDs, Action<List<SnsPerson>> callback)
		{
			G.playerServiceRemote.GetPersonsBySnsList (snsType, snsIDs, delegate(OtherPersonsBySnsListResponse res) {
				callback (res.sns_person_list);
			});
		}


		public DataModel.BuyResourceStatus GetStatusBuyResource(DataModel.ResourceSet resource)
		{
			// The checks run in a fixed order: money, then capacity, then validity. A request that
			// fails several checks reports only the first one.
			if (VirtualMoney < resource.TotalBuyingCost) {
				return DataModel.BuyResourceStatus.INOUGH_MONEY;
			}
			// Capacity minus current resources minus the requested amount must still pass valid().
			if (!(G.city.Capacity - Resource - resource).valid()) {
				return DataModel.BuyResourceStatus.CAPACITY_OVER;
			}
			if (!resource.valid()){
				return DataModel.BuyResourceStatus.NOT_AVAILABLE;
			}
			return DataModel.BuyResourceStatus.AVAILABLE;
		}

		public bool IsHighQualityDevice(string person_device)
		{
			// True when a high quality mode master exists for the given device string.
			return G.playerMRepos.GetHighQualityModeDeviceMaster(person_device) == null ? false : true;
		}

		public void UpdateIconHero(IHero hero, Action<OtherPerson> callback)
		{
			// The icon ID changes locally before the request is sent, whatever the request's
			// outcome.
			IconHeroMID = hero.levelMaster.HeroMaster.hero_m_id;
			G.playerServiceRemote.UpdateIcon (IconHeroMID, delegate(PersonUpdateIconResponse res) {
				callback(res.person);
			});
		}

		public IList<IHero> GetKnownHeroes()
		{
			IList<IHero> res = new List<IHero>();
			// Each known hero ID is looked up in the master and wrapped in a new Hero.
			foreach (int hero_m_id in KnownHeroMIds) {
				var hm = G.unitMRepos.GetHeroMaster(hero_m_id);
				res.Add(new Hero(hm.hero_m_id, 0));
			}
			return res;
		}

		public PersonPossession GetPersonPossession()
		{
			var point = this.ObtainedCivilizationPoint;
			// Snapshot of the current possession. The merge success bonus falls back to 0 when
			// deckService is null.
			return new PersonPossession(VirtualMoney, SocialPoint, Resource.Wood, Resource.Stone,
				Resource.Gold, Resource.Food, G.deckService != null ? G.deckService.MergeSuccessBonus : 0, point, ConsumedCivilizationPoint);
		}

		public Interior GetInteriorData()
		{
			// Gathers a snapshot from the command queue, city, items, technology and civilization
			// services into one Interior record. sent_id is the last command queue ID.
			int sent_id = G.commandQueue.LastId;
			var building_id = G.city.MaxBuildingId;
			var soldiers_data = G.city.GetSoldiersData();
			var person_data = G.personDataService.Data;
			var possession = GetPersonPossession();
			var producing_soldiers_data = G.city.GetProducingSoldiersData();
			var building_items_data = G.itemService.GetBuildingItemsData();
			var buildings_data = G.city.GetBuildingsData();
			var resource_bonuse_data = G.city.GetResourceBonusesData();
			var technologies_data = G.technologyTree.UnlockedTechnologies;
			var civilization_data = G.playerCivilization.GetCivilizationState();

			return new Interior(sent_id, building_id, person_data, soldiers_data, possession, producing_soldiers_data, building_items_data, buildings_data, resource_bonuse_data, technologies_data, civilization_data);

		}

		public void ConsumeResource(DataModel.ResourceSet r){
			// The difference is computed first, and Resource changes only if it passes valid().
			// Otherwise it throws and current resources are kept.
			var s = Resource - r;
			if(!(s.valid())){
				throw new Exception("resource not enough");
			}
			Resource = s;
		}

		public void BuyResource(DataModel.ResourceSet resource)
		{
			// Throws with the status name when the purchase is not available. On success, the
			// resources are added, the cost is deducted and a BuyResource command is queued.
			// Because the money check already passed, the deduction cannot make VirtualMoney
			// negative.
			var checkStatus = GetStatusBuyResource(resource);

			if(checkStatus != DataModel.BuyResourceStatus.AVAILABLE)
			{
				throw new Exception(checkStatus.ToString());
			}

			G.playerService.Resource += resource;
			int totalCost = resource.TotalBuyingCost;
			G.playerService.VirtualMoney -= totalCost;

			G.commandQueue.BuyResource(totalCost, resource.GetData(), false);
		}

		#endregion
	}
}
