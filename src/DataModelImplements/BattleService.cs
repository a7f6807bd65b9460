/*
 * Runs the asynchronous player-versus-player battle flow. It works out which soldiers the active
 * deck is short of and what premium currency it costs to fill them, and it builds army data for
 * the player and for the rival or tutorial NPC, which it hands to BattleCondition. It also wraps
 * the remote calls for the world map, rival info, battle start and battle finish. A typical order
 * is WorldMap, then LoadRivalInfo (which sets MyArmy and Enemy), then AsyncReportStart, which
 * needs Enemy already set, then AsyncReportFinish, which reads MyArmy and the heroes registered
 * through AddSortieHero. It also lists deployable battle buildings and siege weapons filtered by
 * unlocked technology, and raises a result event while ShouldShowResult is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using DataStorage;
using Sisters;
using ResourceSet = DataModel.ResourceSet;

namespace DataModelImplements
{
	/// <summary>
	/// バトルサービス
	/// </summary>
	public class BattleService : IBattleService, IBattleSortiedSoldiersData, IEventTriggerable
	{
		/// <summary>
		/// Seeded once at construction and used by RandomMap and by the group assignment in
		/// AsyncReportStart.
		/// </summary>
		System.Random rnd;
		/// <summary>
		/// Backing field for SelectedMap; it stays null until SelectedMap is first read or
		/// SetSelectMap is called.
		/// </summary>
		BattleMapMaster selectedMap;

		/// <summary>
		/// A zero win count makes BattleWinCount 0, so the tutorial flag then depends only on
		/// CanAsyncBattle.
		/// </summary>
		public BattleService() : this(new AsyncOffensiveBattleCount(0, 0))
		{
		}
		/// <summary>
		/// Hero master IDs registered through AddSortieHero, with no duplicates; SortieSoldiers
		/// uses them to filter the army slots.
		/// </summary>
		private List<int> sortieHeroes = new List<int>();
		public BattleService(AsyncOffensiveBattleCount count)
		{
			// Casting the tick count to int keeps only its low 32 bits, which is enough for a
			// seed.
			this.rnd = new System.Random((int)System.DateTime.Now.Ticks);
			this.RivalChangeCost = 0;
			this.BattleWinCount = (int)count.battle_win_count;
			// The tutorial applies when the player has no wins yet and async battle is already
			// unlocked. CanAsyncBattle is read once here, so the flag reflects campaign state at
			// construction unless it is set again later.
			this.IsAsyncBattleTutorial = (this.BattleWinCount == 0 && this.CanAsyncBattle);
		}
		/// <summary>ロードした敵に対するマッチング変更コスト</summary>
		public int RivalChangeCost { get; private set; }
		public int BattleWinCount { get; private set; }
		public bool IsAsyncBattleTutorial { get; set; }
		public bool IsClearAsyncBattleTutorialDisplay
		{
			get
			{
				return G.personDataService.IsClearAsyncBattleTutorialDisplay;
			}
		}
		/// <summary>
		/// The first read picks a random async map, and later reads return the same map until
		/// SetSelectMap replaces it.
		/// </summary>
		public BattleMapMaster SelectedMap
		{
			get
			{
				if (selectedMap == null)
				{
					selectedMap = this.RandomMap();
				}

				return selectedMap;
			}
			private set
			{
				this.selectedMap = value;
			}
		}
		/// <summary>
		/// Both the local map and BattleCondition are updated here; assigning SelectedMap directly
		/// would leave BattleCondition on the old map.
		/// </summary>
		private void SetSelectMap(BattleMapMaster mapMaster)
		{
			this.SelectedMap = mapMaster;
			BattleCondition.SetSelectMap(this.SelectedMap);
		}

		/// <summary>
		/// Because of ConditionalAttribute, calls to this method are removed from builds without
		/// DEBUG. The map it injects has a fixed description, sunny weather, no effect and a 1280
		/// by 1280 size.
		/// </summary>
		[System.Diagnostics.ConditionalAttribute("DEBUG")]
		public void InjectMap(int mapNo, int mapObjectNo, int timeLimit, int mapId)
		{
			this.SetSelectMap(new BattleMapMaster(mapId, mapNo, "map description", MapWeatherType.sunny, mapObjectNo, MapEffectType.none, timeLimit, MapUseTargetType.none, 1280, 1280));
		}
		/// <summary>
		/// 自分軍
		/// </summary>
		public ActiveArmy MyArmy { get; private set; }
		/// <summary>
		/// 敵軍
		/// </summary>
		public ActiveArmy Enemy { get; private set; }
		/// <summary>
		/// Returns true as soon as any soldier type in the active deck has a positive count in the
		/// city, skipping null entries. It does not compare that count with how many soldiers the
		/// heroes need.
		/// </summary>
		public bool CanStartBattle
		{
			get
			{
				Dictionary<int, int> cityShortage = G.city.GetSoldierCounts();
				foreach (Soldier t in G.deckService.ActiveDeckInternal.GetSoldiers())
				{
					if (t == null)
					{
						continue;
					}

					if ((cityShortage.ContainsKey(t.ID)) && (cityShortage[t.ID] > 0))
					{
						return true;
					}
				}

				return false;
			}
		}
		/// <summary>
		/// For each soldier type, sums what every non-null hero slot needs (the hero's
		/// NumberOfSoldier, keyed by the soldier at the same index), subtracts the city stock and
		/// keeps only positive gaps. For example, heroes needing 30 and 20 of type 5 with 35 in the
		/// city give {5: 15}. The soldier list must be at least as long as the hero list.
		/// </summary>
		private Dictionary<int, int> SoldierShortage
		{
			get
			{
				Deck cur_deck = G.deckService.ActiveDeckInternal;

				IHero[] hList = cur_deck.GetHeroes();
				IList<Soldier> sList = cur_deck.GetSoldiers();
				Dictionary<int, int> deckShortage = new Dictionary<int, int>();
				for (int i = 0; i < hList.Length; i++)
				{
					if (hList[i] != null)
					{
						if (!deckShortage.ContainsKey(sList[i].ID))
						{
							deckShortage.Add(sList[i].ID, 0);
						}

						deckShortage[sList[i].ID] += hList[i].NumberOfSoldier;
					}
				}

				Dictionary<int, int> cityShortage = G.city.GetSoldierCounts();
				Dictionary<int, int> result = new Dictionary<int, int>();
				foreach (KeyValuePair<int, int> pair in deckShortage)
				{
					int cityValue = 0;
					// A type missing from the city leaves cityValue at 0, so its whole need counts
					// as shortage.
					cityShortage.TryGetValue(pair.Key, out cityValue);

					if (pair.Value - cityValue > 0)
					{
						result.Add(pair.Key, pair.Value - cityValue);
					}
				}

				return result;
			}
		}
		/// <summary>
		/// Prices a shortage in time and resources. Units a building is already producing but has
		/// not finished cover part of the shortage at that building's per-unit period. The rest is
		/// priced at the shortest period and at the cost of the lowest-rate building that can
		/// produce that type, or through a representative building class when none can. The result
		/// is the resources' buying cost plus the currency cost of skipping all that time.
		/// </summary>
		private int CalcChargeSoldierCost(Dictionary<int, int> shortage)
		{
			// Working on a copy keeps the subtractions below from changing the caller's
			// dictionary, which ChargeSoldier reuses after calling this.
			Dictionary<int, int> cityShortage = new Dictionary<int, int>(shortage);
			Dictionary<int, int> cityMinTime = new Dictionary<int, int>();

			Dictionary<int, ResourceSet> cityMinBuilding = new Dictionary<int, ResourceSet>();
			Dictionary<int, int> cityMinBuildingRate = new Dictionary<int, int>();

			long totalPrePay = 0;

			foreach (ProduceSoldierBuilding building in G.city.ProducingSoldiers.Values)
			{
				if (building.NumberNotReady > 0)
				{
					if (shortage.ContainsKey(building.SoldierTypeId))
					{
						int perBuildTimeSecond = ProduceSoldierBuilding.GetPeriod(building.BuildingClassId, building.SoldierTypeId);
						// For example, a shortage of 15 at a building with 10 units not ready and
						// a 60 s period takes buildNum 10, adds 600 s and leaves 5. A later
						// building of the same type only sees the 5 left.
						int buildNum = Math.Min(cityShortage[building.SoldierTypeId], building.NumberNotReady);
						totalPrePay += perBuildTimeSecond * buildNum;
						cityShortage[building.SoldierTypeId] -= buildNum;
					}
				}

				foreach (int soldierTypeId in building.GetAvailableSoldierClassIds())
				{
					int perBuildTimeSecond = ProduceSoldierBuilding.GetPeriod(building.BuildingClassId, soldierTypeId);
					// Keeps the shortest period for each type across every building that can
					// produce it, busy or not.
					if (!cityMinTime.ContainsKey(soldierTypeId) || perBuildTimeSecond < cityMinTime[soldierTypeId])
					{
						cityMinTime[soldierTypeId] = perBuildTimeSecond;
					}

					// The building with the lowest rate sets the unit cost for the type; on a tie
					// the first building seen keeps it.
					int rate = ProduceSoldierBuilding.cost_resource_rate(building.BuildingClassId, building.Building.Level);
					if (!cityMinBuilding.ContainsKey(soldierTypeId))
					{
						cityMinBuildingRate.Add(soldierTypeId, rate);
						cityMinBuilding.Add(soldierTypeId, ProduceSoldierBuilding.GetCost(building.BuildingClassId, building.Building.Level, soldierTypeId, true));
					}
					else
					{
						if (cityMinBuildingRate[soldierTypeId] > rate)
						{
							cityMinBuildingRate[soldierTypeId] = rate;
							cityMinBuilding[soldierTypeId] = ProduceSoldierBuilding.GetCost(building.BuildingClassId, building.Building.Level, soldierTypeId, true);
						}
					}
				}
			}

			ResourceSet totalResourcePrePay;
			totalResourcePrePay = new ResourceSet();
			// Types fully covered by production in progress are left at 0 here and add nothing.
			foreach (KeyValuePair<int, int> pair in cityShortage)
			{
				if (cityMinTime.ContainsKey(pair.Key))
				{
					// For example, 5 remaining soldiers at a minimum period of 45 s add 225 s.
					totalPrePay += cityMinTime[pair.Key] * pair.Value;
				}
				else
				{
					int repBuildingClassId = G.buildingMRepos.GetBuildingClassIdForPeriod(pair.Key);
					totalPrePay += ProduceSoldierBuilding.GetPeriod(repBuildingClassId, pair.Key) * pair.Value;
				}

				if (cityMinBuilding.ContainsKey(pair.Key))
				{
					totalResourcePrePay += cityMinBuilding[pair.Key] * pair.Value;
				}
				else
				{
					int repBuildingClassId = G.buildingMRepos.GetBuildingClassIdForCost(pair.Key);
					// With no building that produces the type, the representative class is priced
					// at level 1.
					totalResourcePrePay += ProduceSoldierBuilding.GetCost(repBuildingClassId, 1, pair.Key, true) * pair.Value;
				}
			}

			return totalResourcePrePay.TotalBuyingCost + Building.CalculateCostShortenTime(totalPrePay);
		}
		public int ChargeSoldierCost
		{
			get
			{
				return this.CalcChargeSoldierCost(this.SoldierShortage);
			}
		}
		/// <summary>
		/// A cost of 0 or less means the battle can start now. A cost within VirtualMoney needs an
		/// auto-charge, and anything higher means buying gems. For example, a cost of 120 against
		/// 100 currency gives BuyGem.
		/// </summary>
		public BattleAutoChargeLogicType ChargeSoldierStatus
		{
			get
			{
				int chargeSoldierCost = this.ChargeSoldierCost;

				if (chargeSoldierCost <= 0)
				{
					return BattleAutoChargeLogicType.BattleStart;
				}
				else if (chargeSoldierCost <= G.playerService.VirtualMoney)
				{
					return BattleAutoChargeLogicType.AutoChargeRequired;
				}

				return BattleAutoChargeLogicType.BuyGem;
			}
		}

		/// <summary>
		/// 自分の軍の情報をDataModelへ送る
		/// </summary>
		public void SetUpMyArmyData()
		{
			// Each deck slot gets the lesser of its hero's need and what the city still has of
			// that soldier type.
			ICivilization civ = G.playerCivilization.CurrentCivilization;

			int civId = civ.CivilizationID;
			int civAge = civ.Age;
			List<int> technologies = G.city.TechnologyTree.UnlockedTechnologies;

			IDeck myDeck = G.deckService.ActiveDeck;
			IHero[] sHeroes = myDeck.GetHeroes();

			// GetTroops must yield at least DECK_MEMBER_COUNT entries, because the loop indexes
			// sSoldiers up to that count.
			int[] sSoldiers = myDeck.GetTroops().Select(t => t.SoldierTypeId).ToArray();

			int[] sSoldierCounts = new int[Constants.DECK_MEMBER_COUNT];

			// Entries are decremented as slots claim soldiers, so later slots only see what
			// earlier slots left. For example, slots needing 30 and 20 of type 5 with 35 in stock
			// get 30 and 5.
			Dictionary<int, int> cityShortage = G.city.GetSoldierCounts();

			for (int i = 0; i < Constants.DECK_MEMBER_COUNT; i++)
			{
				int neededSoldiers = 0;
				// An empty hero slot needs 0 soldiers, so it claims nothing from the city stock.
				if (sHeroes[i] != null)
				{
					neededSoldiers = sHeroes[i].NumberOfSoldier;
				}

				int buildSoldiers = 0;
				int soldierId = sSoldiers[i];
				if (cityShortage.ContainsKey(soldierId))
				{
					int available = cityShortage[soldierId];
					buildSoldiers = Math.Min(neededSoldiers, available);
					cityShortage[soldierId] = available - buildSoldiers;
				}

				sSoldierCounts[i] = buildSoldiers;
			}

			MyArmy = new ActiveArmy(G.playerService.ID, myDeck.ID, civId, civAge, technologies, sHeroes, sSoldiers, sSoldierCounts, G.playerService.Name, G.playerService.Level);
			BattleCondition.SetUpMyArmyData(MyArmy);
		}
		/// <summary>
		/// 敵の軍の情報をDataModelへ送る
		/// </summary>
		private void SetUpEnemyArmyData()
		{
			// RivalInfo must already be set. Unlike the player's army, enemy soldier counts are
			// each hero's full NumberOfSoldier, with no stock limit.
			BattleCondition.SetEnemyAddBrInfo(RivalInfo.person.TireClassMaster.battle_resource_get_base, RivalInfo.person.TireClassMaster.battle_resource_add_interval, RivalInfo.person.TireClassMaster.battle_resource_start_value);

			// Falls back to the first deck, so RivalInfo.decks must not be empty; the first deck
			// flagged favorite replaces it.
			PersonBattleDeck favoriteDeck = RivalInfo.decks[0];
			// お気に入りを優先的に表示
			foreach (PersonBattleDeck orderedDeck in RivalInfo.decks)
			{
				if (orderedDeck.is_favorite)
				{
					favoriteDeck = orderedDeck;
					break;
				}
			}

			List<int> technologies = RivalInfo.technologies;
			IHero[] sHeroes = new IHero[Constants.DECK_MEMBER_COUNT];
			int[] sSoldiers = new int[Constants.DECK_MEMBER_COUNT];
			int[] sSoldierCounts = new int[Constants.DECK_MEMBER_COUNT];
			foreach (PersonBattleDeckDetail orderedHero in favoriteDeck.hero_list)
			{
				PersonBattleDeckDetail detail = orderedHero;
				// order_id is used directly as the array index, so it must lie within
				// DECK_MEMBER_COUNT.
				int i = detail.order_id;
				PersonHero personHero = RivalInfo.heroes.FirstOrDefault(t => t.id == detail.hero_id);
				// A deck entry whose hero is not in the rival's hero list leaves that slot without
				// a hero and with 0 soldiers, but its soldier ID is still recorded below.
				if (personHero == null)
				{
					sHeroes[i] = null;
					sSoldierCounts[i] = 0;
				}
				else
				{
					Hero persoHero = new Hero(personHero, RivalInfo.person.MainCivilizationID, RivalInfo.person.Age);
					sHeroes[i] = persoHero;
					sSoldierCounts[i] = persoHero.NumberOfSoldier;
				}

				sSoldiers[i] = detail.soldier_id;
			}

			OtherPerson person = RivalInfo.person;
			Enemy = new ActiveArmy(person.id, favoriteDeck.id, person.MainCivilizationID, person.Age, technologies, sHeroes, sSoldiers, sSoldierCounts, person.Name, person.Level);
			BattleCondition.SetUpEnemyArmyData(Enemy);
			BattleCondition.SetEnemyPlayerAIData(RivalInfo.person.TireClassMaster.enemy_ai);
		}
		/// <summary>
		/// Builds the tutorial enemy from an NPC master. The master is wrapped as an OtherPerson
		/// and stored in RivalInfo with null lists and an all-zero resource set, so later reads of
		/// RivalInfo.person still work.
		/// </summary>
		private void SetUpNPCEnemyArmyData(int battleNPCMasterId)
		{
			BattleNPCMaster battleNPCMaster = G.battleMRepos.GetBattleNPCMaster(battleNPCMasterId);
			OtherPerson person = new OtherPerson(0, battleNPCMaster.name, battleNPCMaster.level, battleNPCMaster.title_m_id, battleNPCMaster.civilization_m_id, battleNPCMaster.civilization_age, battleNPCMaster.civilization_level, 0, SnsType.no_sns, battleNPCMaster.icon_hero_m_id, 0, battleNPCMaster.tier_class_m_id);
			this.RivalInfo = new RivalInfoResponse(person, null, null, null, new Sisters.ResourceSet(0, 0, 0, 0));

			BattleCondition.SetEnemyAddBrInfo(person.TireClassMaster.battle_resource_get_base, person.TireClassMaster.battle_resource_add_interval, person.TireClassMaster.battle_resource_start_value);

			var deckPack = G.unitMRepos.GetDeckPackMaster(battleNPCMaster.deck_pack_m_id);
			IHero[] sHeroes = new IHero[Constants.DECK_MEMBER_COUNT];
			int[] sSoldiers = new int[Constants.DECK_MEMBER_COUNT];
			int[] sSoldierCounts = new int[Constants.DECK_MEMBER_COUNT];
			foreach (var unit in deckPack)
			{
				int i = unit.order_id;
				// Units whose order_id falls outside the deck are skipped instead of indexing the
				// arrays.
				if (i < 0 || i >= Constants.DECK_MEMBER_COUNT)
				{
					continue;
				}

				// NPC heroes, and the NPC army below, use int.MaxValue as their ID and take their
				// level and soldier quantity straight from the deck pack.
				var hero = new PersonHero(int.MaxValue, 0, 0, unit.hero_level, unit.hero_m_id, 0);

				Hero persoHero = new Hero(hero, battleNPCMaster.civilization_m_id, battleNPCMaster.civilization_age);
				sHeroes[i] = persoHero;

				sSoldiers[i] = unit.soldier_id;
				sSoldierCounts[i] = unit.soldier_quantity;

				// Enemy AI is registered per slot for NPCs, while rival players get a single AI
				// from their tier class.
				BattleCondition.AddEnemyAIData(i, unit.enemy_ai);
			}

			var technologies = new List<int>();
			var techPack = G.technologyMRepos.GetTechnologyPackMaster(battleNPCMaster.technology_pack_id);
			foreach (var item in techPack)
			{
				technologies.Add(item.technology_m_id);
			}

			this.Enemy = new ActiveArmy(int.MaxValue, 0, battleNPCMaster.civilization_m_id, battleNPCMaster.civilization_age, technologies, sHeroes, sSoldiers, sSoldierCounts, battleNPCMaster.name, battleNPCMaster.level);
			BattleCondition.SetUpEnemyArmyData(Enemy);
		}
		/// <summary>
		/// Picks uniformly from the async map list, which must not be empty.
		/// </summary>
		private BattleMapMaster RandomMap()
		{
			IList<BattleMapMaster> battleMasterList = G.battleMRepos.GetAsyncBattleMaps();
			return battleMasterList[this.rnd.Next(battleMasterList.Count)];
		}

		/* **************** 新API ************************/
		/// <summary>
		/// マップの情報
		/// </summary>
		public WorldMapResponse worldMapData { get; private set; }
		/// <summary>マッチング変更コスト</summary>
		public int Cost
		{
			// The cost is only computed when no positive cost is cached: (changes so far + 1)
			// squared times the base constant. For example, after 2 changes with a base of 100 it
			// is 3² × 100 = 900. The value stays cached until a WorldMap response overwrites it.
			get
			{
				if (this.RivalChangeCost < 1)
				{
					int matchingChangedCount = G.playerService.MatchingChangedCounter + 1;
					this.RivalChangeCost = (int)(Math.Pow(matchingChangedCount, 2) * G.constant.ASYNC_CHANGE_BASE_COST);
				}

				return this.RivalChangeCost;
			}
		}
		/// <summary> 非同期バトルの出撃可能条件を満たしているか判定する </summary>
		public bool CanAsyncBattle
		{
			get
			{
				IList<CampaignStatus> campaignStatuses = G.campaignService.CampaignStatus;
				return this.is_async_battle_released(campaignStatuses);
			}
		}
		/// <summary>
		/// 非同期バトルの出撃可能条件を満たしているか判定する
		/// </summary>
		/// <param name="campaignStatuses">キャンペーンステータスのリスト</param>
		/// <returns></returns>
		public bool is_async_battle_released(IList<CampaignStatus> campaignStatuses)
		{
			// A null or empty status list means locked. Any status whose scenario ID reaches the
			// unlock number unlocks it.
			if (campaignStatuses == null || campaignStatuses.Count < 1)
			{
				return false;
			}

			var releaseCampaignScenarioId = G.constant.ASYNC_UNLOCK_SCENARIO_NUMBER;
			foreach (var campStat in campaignStatuses)
			{
				if (campStat.campaign_scenario_id >= releaseCampaignScenarioId)
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// 世界マップ情報を取得
		/// </summary>
		/// <param name="change">敵を変更するか?</param>
		/// <param name="onResponse"></param>
		/// <param name="onAsyncMatchLogNotFound"></param>
		public void WorldMap(bool change, Action onResponse, Action onAsyncMatchLogNotFound)
		{
			// Saves interior state first and only then requests the world map. The response
			// replaces the campaign service with a new one, stores the server's matching cost
			// (overriding any value Cost computed), updates possessions and then calls onResponse.
			G.interiorServiceRemote.Save(() =>
			{
				G.battleServiceRemote.CallWorldMap(change, response =>
				{
					G.campaignService = new CampaignService();
					G.campaignService.SelfRefresh(response.campaign_status, response.world_map_rivals, response.person_world_map_treasures);

					this.RivalChangeCost = response.matching_change_cost;

					//Possessionの更新
					G.playerService.UpdatePossession(response.possession);

					onResponse();
				}, new Dictionary <ErrorCode, Action> {
					{ ErrorCode.ASYNC_MATCH_LOG_NOT_FOUND, onAsyncMatchLogNotFound }
				});
			}, false);
		}
		/// <summary>
		/// 世界マップの更新に必要なコストを足りているか判定
		/// </summary>
		/// <returns>足りていればtrue</returns>
		public bool HaveEnoughChangeCost()
		{
			// Each of the four resources must reach RivalChangeCost on its own, not in total. For
			// example, a cost of 500 with 499 stone returns false.
			ResourceSet resource = G.city.Resource;
			if (resource.Food < this.RivalChangeCost ||
				resource.Gold < this.RivalChangeCost ||
				resource.Wood < this.RivalChangeCost ||
				resource.Stone < RivalChangeCost)
			{
				return false;
			}
			return true;
		}

		/// <summary>宝箱を受け取る</summary>
		/// <param name="world_map_treasure_id">宝箱ID</param>
		public void worldMapTreasureReceive(long world_map_treasure_id, Action onResponse)
		{
			// Only possessions are updated from the response; an empty error map registers no
			// special error handling.
			G.battleServiceRemote.CallWorldMapTreasureReceive(world_map_treasure_id, response =>
				{
					//Possessionの更新
					G.playerService.UpdatePossession(response.possession);

					onResponse();
				}, new Dictionary <ErrorCode, Action>());
		}
		/// <summary>
		/// spot_campaign_receiveの結果
		/// </summary>
		public WorldMapTreasureReceiveResponse worldMapTreasureReceiveData { get; set; }

		/// <summary>
		/// 相手の情報
		/// </summary>
		public RivalInfoResponse RivalInfo { get; private set; }

		/// <summary>
		/// 相手の情報の取得
		/// </summary>
		/// <param name="rival_person_id"></param>
		/// <param name="onResponse"></param>
		public void LoadRivalInfo(long rival_person_id, Action onResponse)
		{
			// BattleCondition is reset and fog enabled before either army is set up, so data from
			// an earlier battle does not carry over.
			BattleCondition.Initialize();
			BattleCondition.SetExistsFog(true);

			SetUpMyArmyData();
			// In the tutorial, rival_person_id is treated as an NPC master ID and onResponse runs
			// synchronously; otherwise the enemy is built only after the remote rival info
			// arrives.
			if (this.IsAsyncBattleTutorial)//チュートリアルだったら
			{
				SetUpNPCEnemyArmyData((int)rival_person_id);
				onResponse();
			}
			else
			{
				G.battleServiceRemote.CallRivalInfo(rival_person_id, response =>
				{
					RivalInfo = response;
					SetUpEnemyArmyData();
					onResponse();
				});
			}
		}
		/// <summary>
		/// 戦闘開始
		/// </summary>
		public AsyncStartResponse startResponse { get; private set; }
		/// <summary>
		/// Picks a fresh random map and rebuilds MyArmy so soldier counts match the current stock.
		/// Enemy must already be set by LoadRivalInfo. Setting the enemy group to 1 minus the
		/// player's group keeps the two groups different.
		/// </summary>
		public void AsyncReportStart(long rival_person_id, bool isNpc, Action<bool> onResponse, Action onSoldierNotEnoughError, Action onRestrictedBattleError)
		{
			SetSelectMap(this.RandomMap());

			SetUpMyArmyData();
			this.MyArmy.GroupID = rnd.Next(1);
			this.Enemy.GroupID = 1 - this.MyArmy.GroupID;

			G.interiorServiceRemote.Save(() =>
			{
				G.battleServiceRemote.CallAsyncStart(rival_person_id, SelectedMap.id, G.objectiveService.PreAchievedIds, isNpc, (response) =>
				{
					startResponse = response;

					if (response != null)
					{
						// Reloads the same map ID from the repository so BattleCondition holds the
						// repository entry; a null response skips this and the objective updates.
						SetSelectMap(G.battleMRepos.GetMap(SelectedMap.id));
						foreach (var item in response.objective_statistics)
						{
							G.objectiveService.UpdateObjectiveCriteriaTotal(item.ObjectiveGroup, item.TotalValue);
						}
					}

					// These modes and the time limit are set even when the response is null,
					// before onResponse reports success or failure.
					BattleCondition.SetCampaignMode(false);
					BattleCondition.SetRobMode(false);
					BattleCondition.SetRevengeMode(false);
					BattleCondition.SetTimeLimit(SelectedMap.time_limit_sec);

					onResponse(response != null ? true : false);
				}, new Dictionary <ErrorCode, Action> {
					{ ErrorCode.SOLDIER_NOT_ENOUGH, onSoldierNotEnoughError },
					{ ErrorCode.RESTRICTED_BATTLE, onRestrictedBattleError }
				});
			}, false);
		}

		/// <summary> 指定した武将のIDを出撃する武将リストに追加する </summary>
		/// <param name="heroMId">出撃に追加する武将のマスタID</param>
		public void AddSortieHero(int heroMId)
		{
			// Registering a hero twice has no effect.
			if (!sortieHeroes.Contains(heroMId))
			{
				sortieHeroes.Add(heroMId);
			}
		}

		/// <summary> 出撃する兵士のリストを取得する </summary>
		public IList<SortieSoldier> SortieSoldiers
		{
			// Adds one entry for each valid MyArmy slot whose hero was registered through
			// AddSortieHero, with that slot's soldier ID and count; MyArmy must already be set up.
			get
			{
				IList<SortieSoldier> soldiers = new List<SortieSoldier>();
				for (int i = 0; i < MyArmy.Length; i++)
				{
					if (MyArmy[i].isValid && sortieHeroes.Contains(MyArmy[i].hero_m_id))
					{
						soldiers.Add(new SortieSoldier(MyArmy[i].hero_m_id, MyArmy[i].s_battle_soldier_m_id, MyArmy[i].s_num));
					}
				}
				return soldiers;
			}
		}

		/// <summary>
		/// 戦闘結果
		/// </summary>
		public AsyncFinishResponse FinishResponse { get; private set; }

		/// <summary>
		/// 戦闘結果を報告
		/// </summary>
		public void AsyncReportFinish(Sisters.BattleFinishReason finishType, long damageRatio, Action onResponse, Action onAsyncStarted)
		{
			// Reports the battle with the current sortie soldiers. On response it stores the
			// result, adds resource bonuses to the city and updates objective totals before
			// calling onResponse.
			G.battleServiceRemote.CallAsyncFinish(finishType, damageRatio, SortieSoldiers, G.objectiveService.PreAchievedIds, (response) =>
			{
				FinishResponse = response;

				ApplyBattleResult(response.battle_result_rewards);
				foreach (var item in response.battle_result_rewards.objective_statistics)
				{
					G.objectiveService.UpdateObjectiveCriteriaTotal(item.ObjectiveGroup, item.TotalValue);
				}

				onResponse();
			}, new Dictionary <ErrorCode, Action> {
				{ ErrorCode.ASYNC_STARTED, onAsyncStarted }
			});
		}

		private void ApplyBattleResult(BattleResultRewards results)
		{
			foreach (var item in results.resource_bonuses)
			{
				G.city.AddResourceBonus(item);
			}
		}

		/// <summary>
		/// A new list is built on each read; its single win condition is destroying the enemy
		/// garrison.
		/// </summary>
		public List <ICampaignCondition> AsyncBattleWinConditions
		{
			get
			{
				List <ICampaignCondition> winRes = new List<ICampaignCondition>();
				CampaignConditionMaster campaignCondition = new CampaignConditionMaster(0, string.Empty, string.Empty, Sisters.CampaignTargetType.enemy_garrison, -1, 1, Sisters.CampaignActionType.destroy, 0, 0);
				winRes.Add(new AsyncBattleCondition(campaignCondition, true));
				return winRes;
			}
		}

		/// <summary>
		/// There are two lose conditions: the player's garrison is destroyed, or time runs out.
		/// </summary>
		public List <ICampaignCondition> AsyncBattleLoseConditions
		{
			get
			{
				List <ICampaignCondition> loseRes = new List<ICampaignCondition>();
				CampaignConditionMaster campaignCondition = new CampaignConditionMaster(0, string.Empty, string.Empty, Sisters.CampaignTargetType.player_garrison, -1, 1, Sisters.CampaignActionType.destroy, 0, 0);
				loseRes.Add(new AsyncBattleCondition(campaignCondition, false));
				campaignCondition = new CampaignConditionMaster(0, string.Empty, string.Empty, Sisters.CampaignTargetType.none, -1, 1, Sisters.CampaignActionType.timeout, 0, 0);
				loseRes.Add(new AsyncBattleCondition(campaignCondition, false));
				return loseRes;
			}
		}

		/// <summary>
		/// Only the four WIN_ reasons count as victory; every other reason returns false.
		/// </summary>
		public static bool IsVictorious(BattleFinishReason val)
		{
			return val == BattleFinishReason.WIN_BUILD || val == BattleFinishReason.WIN_GIVE_UP || val == BattleFinishReason.WIN_SOLDIER || val == BattleFinishReason.WIN_TIME;
		}

		/// <summary> 出撃可能なバトル建物を取得する </summary>
		/// <param name="technologies">解除されている技術のリスト</param>
		/// <param name="civId">文明マスターID</param>
		/// <param name="age">文明の時代</param>
		/// <returns></returns>
		public AvailableBattleBuildingsSet GetAvailableBattleBuildings(IList<int> technologies, int civId, int age)
		{
			// Technologies and the garrison ID list are sorted so Array.BinarySearch can test
			// membership below.
			int[] techs = technologies.ToArray();
			Array.Sort(techs);

			IUnitMasterRepository unitMRepos = G.unitMRepos;
			ITechnologyMasterRepository techMRepos = G.technologyMRepos;

			int[] blacklist = unitMRepos.GetIdsForGarrison();
			Array.Sort(blacklist);

			// Keeps level rows with no required technology (0 or less) or an unlocked one, grouped
			// per battle building.
			var battleBuildingGroup = unitMRepos.GetBattleBuildingLevelMasters().Where(t => t.required_technology_m_id <= 0 || 0 <= Array.BinarySearch(techs, t.required_technology_m_id)).GroupBy(m => m.battle_building_m_id);
			List <BattleBuildingLevelMaster> levels = new List<BattleBuildingLevelMaster>();
			foreach (IGrouping <int, BattleBuildingLevelMaster> group in battleBuildingGroup)
			{
				// Takes the highest qualifying level per building. For example, with technologies
				// {3, 7} and levels requiring 0, 7 and 9, the level requiring 7 is chosen.
				BattleBuildingLevelMaster level = group.OrderByDescending(m => m.level).FirstOrDefault();

				if (level != null)
				{
					levels.Add(level);
				}
			}
			Dictionary <int, BattleBuildingDeployable> results = new Dictionary <int, BattleBuildingDeployable>();
			List <int> lockedIds = new List <int>();

			foreach (BattleBuildingLevelMaster level in levels)
			{
				BattleBuildingMaster battleBuilding = unitMRepos.GetBattleBuildingMaster(level.battle_building_m_id);
				BattleBuildingGraphicMaster graphic = unitMRepos.GetBattleBuildingGraphicMaster(level.battle_building_m_id, level.level, civId);
				BattleBuildingUnderlayGraphicMaster underlay = unitMRepos.GetBattleBuildingUnderlayGraphicMaster(level.battle_building_m_id, level.level, civId);
				IEnumerable <CivilizationBattleBuildingStrengthenMaster> civilStrength = techMRepos.GetCivilizationBattleBuildingStrengthenMaster(civId, age, battleBuilding.building_type);
				IEnumerable <TechnologyBattleBuildingStrengthenMaster> techStrength = techMRepos.GetTechnologyBattleBuildingStrengthenMaster(techs, battleBuilding.building_type);

				BattleBuildingDeployable model = new BattleBuildingDeployable(battleBuilding, level, graphic, underlay, civilStrength, techStrength, techMRepos.GetTechnologyMaster(level.required_technology_m_id));

				results.Add(model.BattleBuildingMId, model);

				// IDs not found in the garrison list are the ones added to lockedIds.
				if (Array.BinarySearch(blacklist, model.BattleBuildingMId) < 0)
				{
					lockedIds.Add(model.BattleBuildingMId);
				}
			}

			AvailableBattleBuildingsSet resultSet = new AvailableBattleBuildingsSet(results, lockedIds);
			return resultSet;
		}

		/// <summary>
		/// By default sorts ascending by the Sort field.
		/// </summary>
		public IList<BattleBuildingDeployable> GetSortedAvailableBattleBuildings(IList<int> technologies, int civId, int age, BattleBuildingSortType sortType = BattleBuildingSortType.Sort, BattleBuildingOrderType sortOrder = BattleBuildingOrderType.SortAsc)
		{
			var models = this.GetAvailableBattleBuildings(technologies, civId, age);

			if (sortOrder == BattleBuildingOrderType.SortDesc)
			{
				return models.AvailableBattleBuildings.Values.OrderByDescending(t => this.GetBattleBuildingsSortField(t, sortType)).ToList();
			}

			return models.AvailableBattleBuildings.Values.OrderBy(t => this.GetBattleBuildingsSortField(t, sortType)).ToList();
		}

		/// <summary>
		/// Unknown sort types fall back to Sort; PeriodProduceSec maps to BuildTime.
		/// </summary>
		private double GetBattleBuildingsSortField(BattleBuildingDeployable model, BattleBuildingSortType sortType)
		{
			switch (sortType)
			{
				case BattleBuildingSortType.Sort:
					return model.Sort;

				case BattleBuildingSortType.Hp:
					return model.Hp;

				case BattleBuildingSortType.Attack:
					return model.AttackPower;

				case BattleBuildingSortType.Defence:
					return model.DefencePower;

				case BattleBuildingSortType.RangeDefence:
					return model.RangeDefencePower;

				case BattleBuildingSortType.MaxAttackRange:
					return model.MaxAttackRange;

				case BattleBuildingSortType.AttackSpeed:
					return model.AttackSpeed;

				case BattleBuildingSortType.PeriodProduceSec:
					return model.BuildTime;

				default:
					return model.Sort;
			}
		}

		/// <summary> 出撃可能な攻城兵器を取得する </summary>
		/// <param name="technologies">解除されている技術のリスト</param>
		/// <param name="civId">文明マスターID</param>
		/// <param name="age">文明の時代</param>
		/// <returns></returns>
		public IList<WeaponSiegeDeployable> GetAvailableWeaponSieges(IList<int> technologies, int civId, int age)
		{
			int[] techs = technologies.ToArray();
			Array.Sort(techs);

			IUnitMasterRepository unitMRepos = G.unitMRepos;
			ITechnologyMasterRepository techMRepos = G.technologyMRepos;

			// Same technology filter as for battle buildings, applied to siege weapon masters.
			var available = unitMRepos.GetWeaponSiegeMasters().Where(t => t.technology_m_id <= 0 || 0 <= Array.BinarySearch(techs, t.technology_m_id));

			Dictionary<WeaponSiegeType, WeaponSiegeDeployable> results = new Dictionary<WeaponSiegeType, WeaponSiegeDeployable>();

			foreach (var item in available)
			{
				// Keeps one weapon per siege type: a lower level is skipped, while an equal or
				// higher level replaces the stored one, so the last of equal levels wins.
				if (results.ContainsKey(item.weapon_siege_type) && item.level < results[item.weapon_siege_type].Level)
				{
					continue;
				}

				var civilStrength = techMRepos.GetCivilizationBattleWeaponStrengthenMaster(civId, age, item.weapon_siege_category);
				var techStrength = techMRepos.GetTechnologyBattleWeaponStrengthenMaster(techs, item.weapon_siege_category);
				var graphic = unitMRepos.GetWeaponSiegeGraphicMaster(item.battle_weapon_siege_m_id, civId);
				results[item.weapon_siege_type] = new WeaponSiegeDeployable(item, graphic, civilStrength, techStrength, techMRepos.GetTechnologyMaster(item.technology_m_id));
			}

			return results.Values.ToList();
		}

		public IList<WeaponSiegeDeployable> GetSortedAvailableWeaponSieges(IList<int> technologies, int civId, int age, WeaponSiegeSortType sortType = WeaponSiegeSortType.Sort, WeaponSiegeOrderType sortOrder = WeaponSiegeOrderType.SortAsc)
		{
			var models = this.GetAvailableWeaponSieges(technologies, civId, age);

			if (sortOrder == WeaponSiegeOrderType.SortDesc)
			{
				return models.OrderByDescending(t => this.GetWeaponSegeSortField(t, sortType)).ToList();
			}

			return models.OrderBy(t => this.GetWeaponSegeSortField(t, sortType)).ToList();
		}

		/// <summary>
		/// Matches the building sort, with MoveSpeed added and PeriodProduceSec read directly.
		/// </summary>
		private double GetWeaponSegeSortField(WeaponSiegeDeployable model, WeaponSiegeSortType sortType)
		{
			switch (sortType)
			{
				case WeaponSiegeSortType.Sort:
					return model.Sort;

				case WeaponSiegeSortType.Hp:
					return model.Hp;

				case WeaponSiegeSortType.Attack:
					return model.AttackPower;

				case WeaponSiegeSortType.Defence:
					return model.DefencePower;

				case WeaponSiegeSortType.RangeDefence:
					return model.RangeDefencePower;

				case WeaponSiegeSortType.MoveSpeed:
					return model.MoveSpeed;

				case WeaponSiegeSortType.MaxAttackRange:
					return model.MaxAttackRange;

				case WeaponSiegeSortType.AttackSpeed:
					return model.AttackSpeed;

				case WeaponSiegeSortType.PeriodProduceSec:
					return model.PeriodProduceSec;

				default:
					return model.Sort;
			}
		}

		public void ClearAsyncBattleTutorialDisplay()
		{
			// Returns without change only when neither the tutorial nor the stored flag is set;
			// otherwise it writes true.
			if (!IsAsyncBattleTutorial && !IsClearAsyncBattleTutorialDisplay)
			{
				return;
			}

			G.personDataService.IsClearAsyncBattleTutorialDisplay = true;
		}

		public bool IsHonorRankingDisplay
		{
			// BattleWinCount is fixed at construction, so wins later in the session do not change
			// this.
			get { return BattleWinCount > 0 && CanAsyncBattle; }
		}

		/// <summary>
		/// Refuses the whole charge when the current cost exceeds VirtualMoney. It then shortens
		/// production already in progress and buys whatever is still missing after that.
		/// </summary>
		public void ChargeSoldier()
		{
			Dictionary<int, int> shortage = this.SoldierShortage;
			int chargeSoldierCost = this.CalcChargeSoldierCost(shortage);
			if (chargeSoldierCost > G.playerService.VirtualMoney)
			{
				throw new Exception("not enough money");
			}

			//兵士の準備時間を短縮する
			List <PersonSoldier> chargeSoldiers = new List<PersonSoldier>();
			foreach (ProduceSoldierBuilding building in G.city.ProducingSoldiers.Values)
			{
				if (shortage.ContainsKey(building.SoldierTypeId))
				{
					int perBuildTimeSecond = ProduceSoldierBuilding.GetPeriod(building.BuildingClassId, building.SoldierTypeId);
					// Subtracting from shortage here means a second building of the same type only
					// covers what the first one left.
					int buildNum = Math.Min(shortage[building.SoldierTypeId], building.NumberNotReady);
					shortage[building.SoldierTypeId] -= buildNum;
					// Never shortens by more than the building has left. For example, 10 units at
					// 60 s give 600 s, but with 400 s remaining only 400 s is shortened and paid
					// for.
					long shortenTimeSecond = Math.Min(building.RemainingTimeTotal, perBuildTimeSecond * buildNum);
					int cost = Building.CalculateCostShortenTime(shortenTimeSecond);
					G.commandQueue.ProduceSoldierShortenTime(cost, building.BuildingId, shortenTimeSecond, building.SoldierTypeId, false);
					building.ReadyTime -= shortenTimeSecond;
					G.playerService.VirtualMoney -= cost;
				}
			}

			// 足りない兵士の自動購入
			shortage = this.SoldierShortage;

			chargeSoldierCost = this.CalcChargeSoldierCost(shortage);
			if (chargeSoldierCost > 0)
			{
				G.playerService.VirtualMoney -= chargeSoldierCost;

				// Each remaining shortage is added to the city pool, and one ChargeSoldiers
				// command is queued with the total cost.
				foreach (KeyValuePair <int, int> soldier in shortage)
				{
					G.city.AddSoldiersInPool(soldier.Key, soldier.Value);
					chargeSoldiers.Add(new PersonSoldier(soldier.Key, soldier.Value));
				}

				G.commandQueue.ChargeSoldiers(chargeSoldiers, chargeSoldierCost, false);
			}
		}


		/// <summary>
		/// While true, GetEvents yields a result event; Save clears it.
		/// </summary>
		public bool ShouldShowResult { get; set; }
		public int IntervalSeconds
		{
			get { return 1; }
		}
		public List <CityEvent> GetEvents()
		{
			// Returning null means there is no event. Otherwise a new BattleResultEvent is
			// returned on every call until Save runs.
			if (!ShouldShowResult)
			{
				return null;
			}
			return new List <CityEvent> {
				new BattleResultEvent()
			};
		}
		public void Save(CityEvent cityEvent)
		{
			// The event argument is not used; clearing the flag stops the result event from being
			// raised again.
			this.ShouldShowResult = false;
		}
	}
}
