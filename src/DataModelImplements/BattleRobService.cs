/*
 * Runs the periodic rob battle: it polls the server for a rob target, raises city events when a
 * target appears, times out or has looted the player, and reports the battle's start and finish.
 * Two nested IEventTriggerable classes reach the service only through G.battleRobService. The load
 * checker calls LoadBattleRobInfo, whose callback fills BattleRobInfo and updates encounter and
 * lose-event flags kept on G.personDataService. LoadRivalInfo builds both armies and configures
 * BattleCondition; the report methods save interior state, then call the remote API.
 */
using Sisters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using ResourceSet = DataModel.ResourceSet;

namespace DataModelImplements
{
	public class BattleRobService : IBattleRobService, IBattleSortiedSoldiersData
	{
		public int BattleRobRequestCountDownTime { get; private set; }
		/// <summary>
		/// Chosen at random from the async battle maps on first read and kept for later reads.
		/// </summary>
		public Sisters.BattleMapMaster SelectedMap
		{
			get
			{
				if(selectedMap == null)
				{
					selectedMap = RandomMap();
				}
				
				return selectedMap;
			}
			private set{ selectedMap = value; } 
		}

		private Sisters.BattleMapMaster RandomMap()
		{
			var maps = G.battleMRepos.GetAsyncBattleMaps();
			return maps[rnd.Next(maps.Count)];
		}
		
		public ActiveArmy MyArmy { get; private set; }
		public ActiveArmy Enemy { get; private set; }
		public int Civ { get; private set; }
		public int Age { get; private set; }
		public IList<int> Techs { get; private set; }
		public int LastCheckAt { get; private set; }
		
		/// <summary>
		/// The random generator is seeded from clock ticks. The first load is forced only when an
		/// encounter flag survives and no lose event is pending. Otherwise it goes through the
		/// countdown, which starts at robReq.
		/// </summary>
		public BattleRobService(int robReq)
		{
			rnd = new Random((int) DateTime.Now.Ticks);
			BattleRobRequestCountDownTime = robReq;
			BattleRobEventCheck = new BattleRobEventCheckService();
			BattleRobLoadCheck = new BattleRobLoadCheckService();

			LoadBattleRobInfo(IsBattleRobEncounter && !IsBattleRobLoseEvent);
		}

		public BattleRobEventCheckService BattleRobEventCheck { get; private set; }
		
		public BattleRobLoadCheckService BattleRobLoadCheck { get; private set; }
		
		public class BattleRobEventCheckService : IEventTriggerable
		{
			/// <summary>
			/// Checked every second and returns at most one event, or null. Before an encounter, a
			/// live target that has not timed up wins over the lose-result event. Once encountered,
			/// only the time-up event can be raised.
			/// </summary>
			public int IntervalSeconds
			{
				get { return 1; }
			}
			public List<CityEvent> GetEvents()
			{
				if(!G.battleRobService.IsBattleRobEncounter)
				{
					if(G.battleRobService.CanBattleRob())
					{
						return new List<CityEvent>(1){new BattleRobCutinEvent()};
					}
					if(G.battleRobService.IsBattleRobLoseEvent && G.battleRobService.HasBattleRobLooted())
					{
						return new List<CityEvent>(1){new BattleRobResultEvent()};
					}	
				}
				else
				{
					if(G.battleRobService.HasBattleRob() && G.battleRobService.IsTimeUp())
					{
						return new List<CityEvent>(1){new BattleRobTimeUpEvent()};
					}
				}

				return null;
			}
			
			/// <summary>
			/// Nothing is stored; GetEvents recomputes from the service on every call.
			/// </summary>
			public void Save(CityEvent cityEvent) {}
		}
		
		public class BattleRobLoadCheckService : IEventTriggerable
		{
			public int IntervalSeconds
			{
				get{ return G.battleRobService.IntervalSeconds; }
			}
			
			/// <summary>
			/// Reloads only while idle: no encounter, no pending lose event and no target loaded.
			/// It passes isForce, so the countdown does not gate the request. It raises no events
			/// itself, which is why it returns null.
			/// </summary>
			public List<CityEvent> GetEvents()
			{
				if(!G.battleRobService.IsBattleRobEncounter
				   && !G.battleRobService.IsBattleRobLoseEvent
				      && !G.battleRobService.HasBattleRob()
				      && !G.battleRobService.CanBattleRob())
				{
					G.battleRobService.LoadBattleRobInfo(true);
				}
				
				return null;
			}
			
			public void Save(CityEvent cityEvent) {}
		}

		/// <summary>
		/// The stored flag is reported only while a target is loaded; without one it reads false.
		/// </summary>
		public bool IsDisrupt
		{
			get
			{
				return HasBattleRob() ? isDisrupt : false;
			}

			set
			{
				isDisrupt = value;
			}
		}

		public bool CanStartBattle
		{
			get
			{
				// 戦いに出せる兵士を持っているか
				Dictionary<int,int> soldierCounts = G.city.GetSoldierCounts();
				// Returns on the first deck soldier the city holds at least one of; an empty or
				// all-null deck gives false.
				foreach(var soldier in G.deckService.ActiveDeckInternal.GetSoldiers())
				{
					if(soldier != null)
					{
						if(soldierCounts.ContainsKey(soldier.ID) && soldierCounts[soldier.ID] > 0)
						{
							return true;
						}
					}
				}
				
				return false;
			}
		}

		/// <summary>
		/// For each soldier id, this is the number the deck's heroes would lead minus the number
		/// the city owns, keeping only positive gaps. Example: two heroes leading 100 of soldier 5
		/// need 200; owning 150 gives {5: 50}. Slots without a hero are skipped.
		/// </summary>
		private Dictionary<int,int> SoldierShortage
		{
			get
			{
				var deck = G.deckService.ActiveDeckInternal;
				var deckHeroes = deck.GetHeroes();
				var deckSoldiers = deck.GetSoldiers();
				var soldiersInDeck = new Dictionary<int,int>();
				// デッキに入った兵士のセット数の計算
				for(int i=0; i<deckHeroes.Length; i++)
				{
					if(deckHeroes[i] != null)
					{
						// キーがなかったら作る
						if(!soldiersInDeck.ContainsKey(deckSoldiers[i].ID))
						{
							soldiersInDeck.Add(deckSoldiers[i].ID, 0);
						}
						
						// 兵数を加算
						soldiersInDeck[deckSoldiers[i].ID] += deckHeroes[i].NumberOfSoldier;
					}
				}
				
				
				// 自軍の兵数と不足兵の計算
				var soldierCounts = G.city.GetSoldierCounts();
				// 不足兵の計算 - 足りなかった兵士のIDと数を格納: <SoldierClassId, Number>
				var soldierShortage = new Dictionary<int,int>();
				foreach(KeyValuePair<int, int> pair in soldiersInDeck)
				{
					int ownSoldierCount = 0;
					// TryGetValue leaves 0 for soldiers the city has none of, so the whole
					// requirement counts as shortage.
					soldierCounts.TryGetValue(pair.Key, out ownSoldierCount);
					
					if(pair.Value - ownSoldierCount > 0)
					{
						soldierShortage.Add(pair.Key, pair.Value - ownSoldierCount);
					}
				}
				
				return soldierShortage;
			}
		}
		
		/// <summary>
		/// Prices a shortage as resources plus time. Units already in production count first at
		/// their building's period, taken off a local copy so the caller's dictionary is untouched.
		/// Remaining units use the shortest period and lowest cost_resource_rate cost seen across
		/// buildings, or a master-chosen building (level 1 for cost) when none offers that soldier.
		/// Example: shortage 50, 20 in production at period 30, best period 25 gives 600 + 30×25 =
		/// 1350 time, priced by CalculateCostShortenTime and added to TotalBuyingCost.
		/// </summary>
		private int CalcChargeSoldierCost(Dictionary<int,int> shortage)
		{
			var localShortage = new Dictionary<int,int>(shortage);
			
			var shortenedTimeBySoldierClass = new Dictionary<int, int>(); // 兵種タイプごとの短縮時間
			var costOfSoldierClass = new Dictionary<int, ResourceSet>();  // 兵タイプごとのコスト
			var shortnedTimeBySoldierClassSource = new Dictionary<int, int>(); // 兵種タイプごとのコストのレート
			var chargeSoldierTime = (long)0;
			
			foreach(ProduceSoldierBuilding building in G.city.ProducingSoldiers.Values)
			{
				// 生産中のものがあれば
				if(building.NumberNotReady > 0 && shortage.ContainsKey(building.SoldierTypeId))
				{
					var period = ProduceSoldierBuilding.GetPeriod(building.BuildingClassId, building.SoldierTypeId);
					// Capped by what is still short, so later buildings of the same type consume
					// only the remainder and the count never goes below zero.
					var consumeSoldier = Math.Min(localShortage[building.SoldierTypeId], building.NumberNotReady);
					chargeSoldierTime += period * consumeSoldier;
					localShortage[building.SoldierTypeId] -= consumeSoldier;
				}
				
				// 兵種ごとの生産に必要な時間とコストを算出する
				var availableSoldierClassIds = building.GetAvailableSoldierClassIds();
				foreach(var soldierClassId in availableSoldierClassIds)
				{
					var peroid = ProduceSoldierBuilding.GetPeriod(building.BuildingClassId, soldierClassId);
					if(!shortenedTimeBySoldierClass.ContainsKey(soldierClassId) ||shortenedTimeBySoldierClass[soldierClassId] > peroid)
					{
						shortenedTimeBySoldierClass[soldierClassId] = peroid;
					}
						
					var cost_rate = ProduceSoldierBuilding.cost_resource_rate(building.BuildingClassId, building.Building.Level);
					if(!costOfSoldierClass.ContainsKey(soldierClassId))
					{
						shortnedTimeBySoldierClassSource.Add(soldierClassId, cost_rate);
						costOfSoldierClass.Add(soldierClassId, ProduceSoldierBuilding.GetCost(building.BuildingClassId, building.Building.Level, soldierClassId, true) );
					}
					else if(shortnedTimeBySoldierClassSource[soldierClassId] > cost_rate)
					{
						shortnedTimeBySoldierClassSource[soldierClassId] = cost_rate;
						costOfSoldierClass[soldierClassId] = ProduceSoldierBuilding.GetCost(building.BuildingClassId, building.Building.Level, soldierClassId, true);
					}
				}
			}
			
			// 不足兵を生産するのにかかるコストと時間の算出
			var chargeSoldierCost = new ResourceSet();
			foreach(KeyValuePair<int, int> soldier in localShortage)
			{
				if(shortenedTimeBySoldierClass.ContainsKey(soldier.Key))
				{
					chargeSoldierTime += shortenedTimeBySoldierClass[soldier.Key] * soldier.Value;
				}
				else
				{
					var buildingClassId = G.buildingMRepos.GetBuildingClassIdForPeriod(soldier.Key);
					chargeSoldierTime += ProduceSoldierBuilding.GetPeriod(buildingClassId, soldier.Key) * soldier.Value;
					
				}
				
				if(costOfSoldierClass.ContainsKey(soldier.Key))
				{
					chargeSoldierCost += costOfSoldierClass[soldier.Key] * soldier.Value;
				}
				else
				{
					var buildingClassId = G.buildingMRepos.GetBuildingClassIdForCost(soldier.Key);
					chargeSoldierCost += ProduceSoldierBuilding.GetCost(buildingClassId, 1, soldier.Key, true) * soldier.Value;
				}
			}
			
			return chargeSoldierCost.TotalBuyingCost + Building.CalculateCostShortenTime(chargeSoldierTime);
		}
		
		/// <summary>
		/// Recomputed from the deck and city on every read.
		/// </summary>
		public int ChargeSoldierCost
		{
			get{
				return CalcChargeSoldierCost(SoldierShortage);
			}
		}
		
		public BattleAutoChargeLogicType ChargeSoldierStatus
		{
			get
			{
				// A cost of 0 or less means nothing is short; otherwise VirtualMoney decides
				// between auto-charging and sending the player to buy gems.
				int chargeSoldierCost = ChargeSoldierCost;
				if(chargeSoldierCost <= 0)					      {	return BattleAutoChargeLogicType.BattleStart;		}	// 足りている
				else if(chargeSoldierCost <= G.playerService.VirtualMoney)	{
					return BattleAutoChargeLogicType.AutoChargeRequired;
				}	// 兵を補充できる
				else																		{	return BattleAutoChargeLogicType.BuyGem;				}		// 兵を補充するのに魔石が足りない
			}
		}

		/// <summary>
		/// Builds MyArmy from the active deck and the player's civilization, age and unlocked
		/// technologies, then passes it to BattleCondition. Each slot gets the smaller of its
		/// hero's capacity and the soldiers of that type still unassigned. That number is
		/// subtracted before the next slot. Example: owning 150 of a type with two heroes leading
		/// 100 each gives 100, then 50.
		/// </summary>
		public void SetUpMyArmyData()
		{
			var civ = G.playerCivilization.CurrentCivilization;
			Civ = civ.CivilizationID;
			Age = civ.Age;
			Techs = G.city.TechnologyTree.UnlockedTechnologies; 
			
			var deck = G.deckService.ActiveDeck;
			var pHeroes = deck.GetHeroes();
			var troops = deck.GetTroops();
			var sTypes = troops.Select(t => t.SoldierTypeId).ToArray();
			
			int DECK_MEMBER_COUNT = Constants.DECK_MEMBER_COUNT;
			
			var num = new int[DECK_MEMBER_COUNT];
			var soldierCounts = G.city.GetSoldierCounts();
			for(int i=0; i<DECK_MEMBER_COUNT; i++)
			{
				var pHeroSoldierNum = 0;
				if(pHeroes[i] != null)
				{
					pHeroSoldierNum = pHeroes[i].NumberOfSoldier;
				}
				
				var armyNum = 0;
				var type = sTypes[i];
				if(soldierCounts.ContainsKey(type))
				{
					var ownNum = soldierCounts[type];
					armyNum = Math.Min(pHeroSoldierNum, ownNum);
					soldierCounts[type] = ownNum - armyNum;
				}
				num[i] = armyNum;
			}
			
			MyArmy = new ActiveArmy(
				G.playerService.ID, deck.ID, Civ, 
				Age, Techs, 
				pHeroes, sTypes, num, 
				G.playerService.Name, 
				G.playerService.Level);
			
			BattleCondition.SetUpMyArmyData(MyArmy);
		}
		
		/// <summary>
		/// Builds Enemy from the stored BattleRobInfo, so battle_rob_info must be present. Soldiers
		/// are capped as for MyArmy, against battle_rob_decrease_soldier amounts, and a type
		/// missing from that list gets 0. Deck entries with no matching hero leave the slot null
		/// with 0 soldiers. Each order_id must be below DECK_MEMBER_COUNT.
		/// </summary>
		private void SetUpEnemyArmyData()
		{
			var technologies_list = BattleRobInfo.battle_rob_info.battle_rob_technologies.technologies;
			
			int DECK_MEMBER_COUNT = Constants.DECK_MEMBER_COUNT;
			
			var ehero = new IHero[DECK_MEMBER_COUNT];
			var type = new int[DECK_MEMBER_COUNT];
			var num = new int[DECK_MEMBER_COUNT];
			var limitSoldiers = new Dictionary<int, int>();
			foreach(var kk in BattleRobInfo.battle_rob_info.battle_rob_decrease_soldier.battle_decrease_soldiers)
			{
				// Dictionary.Add throws if the same soldier id appears twice in the list.
				limitSoldiers.Add(kk.battle_soldier_m_id, kk.amount);
			}
			
			foreach(var kk in BattleRobInfo.battle_rob_info.battle_rob_deck_heroes.deck_details)
			{
				var orderId = kk.order_id; // 配置番号
				var hero = BattleRobInfo.battle_rob_info.battle_rob_heroes.heroes.FirstOrDefault(t => t.hero_m_id == kk.hero_id);
				var heroMaster = hero != null ? new PersonHero(hero.hero_m_id, 0, 0, hero.level, hero.hero_m_id, 0L) : null;
				
				if(heroMaster == null) // ヒーローの配置がなかったら
				{
					ehero[orderId] = null;
					num[orderId] = 0;
					continue;
				}

				var iHero = new Hero(heroMaster, BattleRobInfo.battle_rob_info.battle_rob_person.main_civilization_id, BattleRobInfo.battle_rob_info.battle_rob_person.main_age);
				
				var soldierNum = 0;
				var sid = kk.soldier_id;
				
				if(limitSoldiers.ContainsKey(sid))
				{
					var leftNum = limitSoldiers[sid];
					soldierNum = Math.Min(iHero.NumberOfSoldier, leftNum);
					limitSoldiers[sid] = leftNum - soldierNum;
				}
				ehero[orderId] = iHero;
				num[orderId] = soldierNum;
				type[orderId] = kk.soldier_id;
			}
			
			var enm = BattleRobInfo.battle_rob_info.battle_rob_person;
			Enemy = new ActiveArmy(enm.id, (long)int.MaxValue, enm.MainCivilizationID, enm.Age, technologies_list, ehero, type, num, enm.Name, enm.Level);
			
			BattleCondition.SetUpEnemyArmyData(Enemy);
		}
		
		public Sisters.BattleRobInfoResponse BattleRobInfo { get; private set; }
		
		/// <summary>
		/// Does nothing below BATTLE_ROB_START_TIER or with no battle wins. Otherwise the countdown
		/// drops by IntervalSeconds on each call. Unless forced, the request goes out only once the
		/// countdown falls more than BATTLE_ROB_INTERVAL_MIN minutes below zero. Example: countdown
		/// 60, 1 minute, polling 10 s: after 12 calls −60+60 = 0 still waits, and the 13th call
		/// (−10) sends.
		/// </summary>
		public void LoadBattleRobInfo(bool isForce = false, Action onResponse = null)
		{
			if(G.playerService.TireClassMId < G.constant.BATTLE_ROB_START_TIER)
			{
				return;
			}
			if(G.battleSrvc.BattleWinCount == 0)
			{
				return;
			}
			
			BattleRobRequestCountDownTime -= IntervalSeconds;
			if(!isForce && BattleRobRequestCountDownTime + G.constant.BATTLE_ROB_INTERVAL_MIN * 60 >= 0)
			{
				return;
			}
			

			G.battleRobServiceRemote.CallBattleRobInfo((response) => {
				this.BattleRobInfo = response;
				// LastCheckAt anchors RemainingTime, so it is set before the time-up test below.
				this.LastCheckAt = (int)G.Clock.Now;
				
				if(BattleRobInfo.battle_rob_info != null)
				{
					// The server's remaining time restarts the countdown. Just after LastCheckAt
					// is set, IsTimeUp is true only when remaining_time is 0 or less.
					BattleRobRequestCountDownTime = BattleRobInfo.battle_rob_info.remaining_time;
					IsDisrupt = false;
					if(!IsBattleRobEncounter && HasBattleRob() && IsTimeUp())
					{
						this.SetIsBattleRobEncounter(true);
					}
					else if(BattleRobInfo.battle_rob_info.is_disrupt)
					{
						IsDisrupt = BattleRobInfo.battle_rob_info.is_disrupt;
					}
				}
				else
				{
					// リロードの時に無かったら通らない
					if(IsBattleRobEncounter && !HasBattleRob())
					{
						// When no target comes back, a leftover encounter is cleared together with
						// the lose flag.
						this.SetIsBattleRobEncounter(false);
						this.SetIsBattleRobLoseEvent(false);
					}
				}
				
				if(onResponse != null)
				{
					onResponse();
				}
				
			});
		}
		
		public bool HasBattleRobLooted()
		{
			return (FinishResponse != null && FinishResponse.looted != null);
		}
		
		public bool HasBattleRob()
		{
			return BattleRobInfo != null && BattleRobInfo.battle_rob_info != null;
		}
		
		/// <summary>
		/// Server remaining_time minus the seconds since LastCheckAt, clamped at 0. Example: 300
		/// left, checked at 1000, now 1120 gives 180. No target or a non-positive server value
		/// gives 0, which makes IsTimeUp true.
		/// </summary>
		public int RemainingTime()
		{
			var remainingTime = 0;
			if(HasBattleRob() && BattleRobInfo.battle_rob_info.remaining_time > 0)	{
				remainingTime = BattleRobInfo.battle_rob_info.remaining_time + LastCheckAt - (int)G.Clock.Now;
				remainingTime = remainingTime > 0 ? remainingTime : 0;
			}
			return remainingTime;
		}

		public bool CanBattleRob()
		{
			return HasBattleRob() && !IsTimeUp() ? true : false;
		}

		public bool IsTimeUp()
		{
			return RemainingTime() <= 0;
		}

		public ResourceSet GetLootResourceSet()
		{
			var set = BattleRobInfo.battle_rob_info.loot_full_set.resource_set;
			return new ResourceSet(set.food, set.wood, set.stone, set.gold);
		}
		
		public ResourceSet GetLootedResourceSet()
		{
			var set = FinishResponse.looted;
			return new ResourceSet(set.food.delta, set.wood.delta, set.stone.delta, set.gold.delta);
		}
		
		/// <summary>
		/// Money, social and civilization points take the amount of the last matching master,
		/// assigned rather than summed. Heroes and items accumulate, and other element types are
		/// ignored. The third constructor argument is an empty list.
		/// </summary>
		public OtherRewardResults GetWinRewardList(int tierId)
		{
			var battleRobRewardMasters = G.battleRobMRepos.GetBattleRobRewardMasterTierClassMId(tierId);
			var rewardMoney = 0;
			var rewardPlayerExp = 0;
			var rewardSocialPoint = 0;
			var rewardCivilizationPoint = 0;
			var rewardHeros = new List<int>();
			var rewardItems= new List<OtherRewardResults.RewardItem>();
			foreach(BattleRobRewardMaster master in battleRobRewardMasters)
			{
				switch(master.game_element_type)
				{
				case GameElementType.money:
					rewardMoney = master.amount;
					break;
				case GameElementType.hero:
					rewardHeros.Add(master.element_m_id);
					break;
				case GameElementType.social_point:
					rewardSocialPoint = master.amount;
					break;
				case GameElementType.civilization_point:
					rewardCivilizationPoint = master.amount;
					break;
				case GameElementType.item:
					rewardItems.Add(new OtherRewardResults.RewardItem(master.element_m_id, master.amount));
					break;
				}
			}
			
			return new OtherRewardResults(
				rewardMoney,
				rewardHeros,
				new List<int>(),
				rewardSocialPoint,
				rewardCivilizationPoint,
				rewardItems);
		}

		/// <summary>
		/// Prefers the live target's person, then the person in the looted result; null when
		/// neither exists.
		/// </summary>
		public OtherPerson GetOtherPerson()
		{
			if(HasBattleRob())
			{
				return BattleRobInfo.battle_rob_info.battle_rob_person;
			}
			else if(HasBattleRobLooted())
			{
				return FinishResponse.looted.person;
			}
			return null;
		}
		
		public Sisters.BattleResultRewards GetFinishResponse()
		{
			return FinishResponse != null ? FinishResponse.battle_result_rewards : null;
		}
		
		/// <summary>
		/// Drops both responses and resets both persisted flags.
		/// </summary>
		public void ClearBattleRobInfo()
		{
			BattleRobInfo = null;
			FinishResponse = null;
			SetIsBattleRobEncounter(false);
			SetIsBattleRobLoseEvent(false);
		}
		
		/// <summary>
		/// The encounter, lose-event and expect flags live on G.personDataService and are read from
		/// it on every access.
		/// </summary>
		public bool IsBattleRobEncounter
		{
			get
			{
				return G.personDataService.IsBattleRobEncounter;
			}
		}
		
		public void SetIsBattleRobEncounter(bool isShow)
		{
			G.personDataService.IsBattleRobEncounter = isShow;
		}
		
		public bool IsBattleRobLoseEvent
		{
			get
			{
				return G.personDataService.IsBattleRobLoseEvent;
			}
		}
		
		public void SetIsBattleRobLoseEvent(bool isEvent)
		{
			G.personDataService.IsBattleRobLoseEvent = isEvent;
		}
		
		public bool IsShowBattleRobExpect
		{
			get
			{
				return G.personDataService.IsShowBattleRobExpect;
			}
		}

		public void SetIsShowBattleRobExpect(bool isShow)
		{
			G.personDataService.IsShowBattleRobExpect = isShow;
		}
		
		public Sisters.RivalInfoResponse RivalInfo { get; private set; }
		
		/// <summary>
		/// Resets BattleCondition and enables fog, then builds MyArmy at once. Enemy is built only
		/// when the rival response arrives, before onResponse runs.
		/// </summary>
		public void LoadRivalInfo(long rival_person_id, Action onResponse = null)
		{
			BattleCondition.Initialize();
			BattleCondition.SetExistsFog(true);
			SetUpMyArmyData();
			G.battleServiceRemote.CallRivalInfo(rival_person_id, (response) => {
				RivalInfo = response;
				SetUpEnemyArmyData();
				if(onResponse != null)
				{
					onResponse();
				}
				
			});
		}
		
		public Sisters.BattleRobStartResponse startResponse { get; private set; }
		
		/// <summary>
		/// Rebuilds MyArmy so the deck as it stands at start is used; Enemy must already exist from
		/// LoadRivalInfo. The two group ids add up to 1. Interior state is saved first, and the
		/// start call runs in the save callback.
		/// </summary>
		public void BattleRobReportStart (Action<bool> onResponse, Action onBattleRobStartError, Action onSoldierNotEnoughError, Action onRestrictedBattleError)
		{
			SetUpMyArmyData();
			
			var groupId = rnd.Next(1);
			MyArmy.GroupID = groupId;
			Enemy.GroupID = 1 - groupId;
			
			G.interiorServiceRemote.Save(
				() =>
				{
					G.battleRobServiceRemote.CallBattleRobStart(
						(response) =>
						{
							startResponse = response;
							if(response != null)
							{
								// The map is applied only on a successful response, but the mode
								// flags and time limit are set either way. onResponse gets true
								// exactly when the response is non-null.
								BattleCondition.SetSelectMap(G.battleMRepos.GetMap(SelectedMap.id));
							}
							BattleCondition.SetCampaignMode(false);
							BattleCondition.SetRobMode(true);
							BattleCondition.SetRevengeMode(false);
							BattleCondition.SetTimeLimit(SelectedMap.time_limit_sec);
							onResponse(response != null ? true : false);
						}, 
						new Dictionary<Sisters.ErrorCode, Action>()
						{
							{ Sisters.ErrorCode.BATTLE_ROB_EXPIRED, onBattleRobStartError },
							{ Sisters.ErrorCode.SOLDIER_NOT_ENOUGH, onSoldierNotEnoughError },
							{ Sisters.ErrorCode.RESTRICTED_BATTLE, onRestrictedBattleError }
						});
				}, false);
			
		}
		
		/* IBattleSortiedSoldiersData */
		public void AddSortieHero(int heroMId)
		{
			// Repeat additions are ignored, so each sortied hero is reported once.
			if(!sortieHeroes.Contains(heroMId))
			{
				sortieHeroes.Add(heroMId);
			}
		}
		
		
		/// <summary>
		/// Built fresh on each read from valid MyArmy slots whose hero was added through
		/// AddSortieHero.
		/// </summary>
		public IList<Sisters.SortieSoldier> SortieSoldiers
		{
			get
			{
				IList<Sisters.SortieSoldier> sortieSoldiers = new List<Sisters.SortieSoldier>();
				
				for(int i=0; i<MyArmy.Length; i++)
				{
					if(MyArmy[i].isValid && sortieHeroes.Contains(MyArmy[i].hero_m_id))
					{
						sortieSoldiers.Add(new Sisters.SortieSoldier
						                   (MyArmy[i].hero_m_id, MyArmy[i].s_battle_soldier_m_id, MyArmy[i].s_num));
					}
				}
				
				return sortieSoldiers;
			}
		}
		
		public Sisters.BattleRobFinishResponse FinishResponse { get; private set; }
		
		public void BattleRobReportFinish (Sisters.BattleFinishReason finishType, long damageRatio, Action onResponse, Action onBattleRobStarted)
		{
			// 別端末攻撃→ヒーロー補充回復→このメソッドの順だとSetUpMyArmyData()が無い
			if(MyArmy == null)
			{
				BattleCondition.Initialize();
				SetUpMyArmyData();
			}
			
			// Saves interior state before reporting; the sortied soldiers and pre-achieved
			// objective ids are read when the save callback runs.
			G.interiorServiceRemote.Save(
				() =>
				{
					G.battleRobServiceRemote.CallBattleRobFinish(
						finishType,
						damageRatio,
						SortieSoldiers,
						G.objectiveService.PreAchievedIds,
						(response) =>
						{
							FinishResponse = response;
							// A loot result replaces the player's resources with the after value
							// of each of the four resources.
							if(response.looted != null)
							{
								var after = new ResourceSet(response.looted.food.after, response.looted.wood.after, response.looted.stone.after, response.looted.gold.after);
								G.playerService.Resource = after;
							}
							if(onResponse != null)
							{
								onResponse();
							}
						},
						new Dictionary<Sisters.ErrorCode, Action>()
						{
							{ Sisters.ErrorCode.ASYNC_STARTED, onBattleRobStarted }
						});
				}, false);
		}
		
		/// <summary>
		/// Polling interval in seconds, shared by the load checker and the countdown decrement in
		/// LoadBattleRobInfo.
		/// </summary>
		public int IntervalSeconds
		{
			get { return G.constant.BATTLE_ROB_REQUEST_POLLING_INTERVAL; }
		}

		private System.Random rnd;
		private Sisters.BattleMapMaster selectedMap;
		private bool isDisrupt;
		/// <summary>
		/// Hero master ids marked as sortied; filled by AddSortieHero and read by SortieSoldiers.
		/// </summary>
		private List<int> sortieHeroes = new List<int>();
	}
}
