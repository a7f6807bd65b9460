/*
 * Keeps the player's world map campaign in memory and turns it into category, scenario and level
 * views for the map screen. SelfRefresh loads the cleared levels, rivals and treasures.
 * CampaignCategories then builds category and scenario objects from master data in sort order,
 * threading one unlock flag through each scenario so that it opens once the scenario before it has
 * any clear. StartBattle records the level and battle id, and SetUpDeckData fills BattleCondition
 * for a level. ReportBattleFinish sends the result, merges newly cleared levels and drops the
 * cached categories so the unlock chain is rebuilt on the next read. The nested classes read the
 * service's lists directly through their service reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// The world map campaign: categories and scenarios in master order, each unlocked once the one
    /// before it is cleared, the rivals and treasures of the last world map reply, and the campaign
    /// battle being fought.
    /// </summary>
    public class CampaignService : ICampaignService
    {
        /// <summary>
        /// Cleared levels as scenario and difficulty pairs; HasCleared and each scenario's Status
        /// read it, and ReportBattleFinish appends only pairs not already held.
        /// </summary>
        private readonly List<CampaignStatus> statuses = new List<CampaignStatus>();
        /// <summary>
        /// Rivals from the last SelfRefresh; only the newest category shows them, outside the async
        /// battle tutorial.
        /// </summary>
        private readonly List<WorldMapRival> rivals = new List<WorldMapRival>();
        private readonly List<PersonWorldMapTreasure> treasures = new List<PersonWorldMapTreasure>();
        /// <summary>
        /// Hero master ids picked for the coming battle; SortieSoldiers keeps only army slots whose
        /// hero is here, and the finish reply empties it.
        /// </summary>
        private readonly List<int> sortieHeroes = new List<int>();
        /// <summary>
        /// Built on the first read of CampaignCategories and set back to null whenever statuses
        /// change, because each scenario fixes its unlocked flag when it is built.
        /// </summary>
        private List<ICampaignCategory> categories;
        /// <summary>
        /// Stored by StartBattle and sent with CallFinish to name the battle being reported.
        /// </summary>
        private long campaignBattleId;

        /// <summary>
        /// Hands out the service's own list, which SelfRefresh refills in place, so a reference
        /// taken earlier stays current.
        /// </summary>
        public IList<CampaignStatus> CampaignStatus { get { return statuses; } }

        public void SelfRefresh(IList<CampaignStatus> campaign_status, IList<WorldMapRival> worldMapRivals, IList<PersonWorldMapTreasure> personWorldMapTreasure)
        {
            // The lists are cleared and refilled rather than replaced; a null argument leaves the
            // matching list empty.
            statuses.Clear();
            statuses.AddRange(campaign_status ?? new List<CampaignStatus>());
            rivals.Clear();
            rivals.AddRange(worldMapRivals ?? new List<WorldMapRival>());
            treasures.Clear();
            treasures.AddRange(personWorldMapTreasure ?? new List<PersonWorldMapTreasure>());
            // Unlock flags depend on the statuses just loaded, so the category cache must be
            // rebuilt.
            categories = null;
        }

        public IList<ICampaignCategory> CampaignCategories
        {
            get
            {
                if (categories == null)
                {
                    categories = new List<ICampaignCategory>();
                    // Starts true so the first scenario of the first category is open. The flag is
                    // passed by ref through every category, so its value after one category's last
                    // scenario decides the next category's first scenario. Example: A holds
                    // scenarios 1 and 2, B holds 3; with only 1 cleared, 1 and 2 are open, the
                    // flag ends false, and 3, and with it B, is locked.
                    bool previousCleared = true;
                    foreach (var master in G.campaignMRepos.GetWorldMapCampaignCategoryMasterList().OrderBy(m => m.sort))
                    {
                        var category = new CampaignCategory(this, master, ref previousCleared);
                        categories.Add(category);
                    }
                }
                return categories;
            }
        }

        public ICampaignCategory GetNewestCategory()
        {
            // The last unlocked category in sort order; with none unlocked the first category is
            // used, and null comes back only when there are no categories.
            return CampaignCategories.LastOrDefault(c => c.IsUnlocked) ?? CampaignCategories.FirstOrDefault();
        }

        public ICampaignCategory GetBeforeCategoryFromNewest(int before = 1)
        {
            var unlocked = CampaignCategories.Where(c => c.IsUnlocked).ToList();
            // Counts back from the newest unlocked category: with three unlocked and before = 1
            // the index is 1, the second one. Too few unlocked gives a negative index and null.
            int index = unlocked.Count - 1 - before;
            return index >= 0 ? unlocked[index] : null;
        }

        public ICampaignScenario GetNewestScenario(ICampaignCategory category)
        {
            // The cast needs scenarios built by this service; null when no scenario of the
            // category is unlocked.
            return category.CampaignScenarios.LastOrDefault(s => ((CampaignScenario)s).Unlocked);
        }

        public bool HasCleared(int campaignScenarioID, CampaignDifficulty difficulty)
        {
            // Matches the exact difficulty only, so a clear at one difficulty says nothing about
            // another.
            return statuses.Any(s => s.campaign_scenario_id == campaignScenarioID && s.difficulty == difficulty);
        }

        public CampaignLevel CurrentlyRagingCampaignBattle { get; private set; }

        public void StartBattle(CampaignLevel level, long battleId)
        {
            // Kept until the battle's reply arrives; ReportBattleFinish, MapDescription and
            // ScenarioName all depend on it.
            CurrentlyRagingCampaignBattle = level;
            campaignBattleId = battleId;
        }

        /// <summary>
        /// Reports the end of the battle being fought; false when none is. A win adds the cleared
        /// levels of the reply to the campaign status.
        /// </summary>
        public bool ReportBattleFinish(bool didWin, Action<BattleResultRewards, List<CampaignStatus>> callback)
        {
            // Without StartBattle first there is nothing to report, so no request is sent.
            if (CurrentlyRagingCampaignBattle == null)
            {
                return false;
            }
            // SortieSoldiers is read now, before the reply clears the sortie heroes. True is
            // returned right away; the state below changes only when the reply arrives.
            G.campaignServiceRemote.CallFinish(campaignBattleId, didWin, SortieSoldiers, G.objectiveService.PreAchievedIds, r =>
            {
                CurrentlyRagingCampaignBattle = null;
                sortieHeroes.Clear();
                // Cleared levels already held are skipped, so statuses gets no second entry for
                // the same scenario and difficulty.
                foreach (var unlocked in r.unlocked_campaigns.Where(u => !HasCleared(u.campaign_scenario_id, u.difficulty)))
                {
                    statuses.Add(unlocked);
                }
                // New clears can open following scenarios and categories, so the cached views are
                // dropped and rebuilt on the next read.
                categories = null;
                foreach (var bonus in r.battle_result_rewards.resource_bonuses)
                {
                    G.city.AddResourceBonus(bonus);
                }
                foreach (var statistic in r.battle_result_rewards.objective_statistics)
                {
                    G.objectiveService.UpdateObjectiveCriteriaTotal(statistic.ObjectiveGroup, statistic.TotalValue);
                }
                // The callback gets the reply's whole unlocked list, including entries that were
                // already held.
                callback(r.battle_result_rewards, r.unlocked_campaigns);
            });
            return true;
        }

        public string MapDescription
        {
            // Empty while no campaign battle is recorded.
            get { return CurrentlyRagingCampaignBattle == null ? string.Empty : CurrentlyRagingCampaignBattle.Map.description; }
        }

        public string ScenarioName
        {
            get { return CurrentlyRagingCampaignBattle == null ? string.Empty : CurrentlyRagingCampaignBattle.CampaignScenario.Subject; }
        }

        public int HonorPoints { get { return G.playerService.HonorPoints; } }

        public string TireTitle { get { return G.playerService.TireClassMaster.Title; } }

        public int? TireClassesPromotionPoint
        {
            // Null when there is no higher tier class to be promoted to.
            get { return Around.higher == null ? (int?)null : G.playerService.TireClassMaster.promotion_point; }
        }

        public int TireClassesDemotionPoint { get { return G.playerService.TireClassMaster.demotion_point; } }

        public string TireClassesLowerTitle { get { return Around.lower == null ? string.Empty : Around.lower.Title; } }

        public string TireClassesHigherTitle { get { return Around.higher == null ? string.Empty : Around.higher.Title; } }

        private AroundTireClassesMasters Around
        {
            // A new AroundTireClassesMasters is built on every read from the player's current tier
            // class id, so it follows tier changes.
            get { return new AroundTireClassesMasters(G.playerService.TireClassMaster.id); }
        }

        public IList<ICampaignWorldMapInfo> GetCampaignWorldMapInfoForSplice(WorldMapGraphicType mapType)
        {
            // One wrapper per world map graphic master of the given type.
            return G.campaignMRepos.GetWorldMapGraphicMasterList(mapType)
                .Select(m => (ICampaignWorldMapInfo)new CampaignWorldMapInfo(m))
                .ToList();
        }

        /// <summary>
        /// No campaign event is held on this build.
        /// </summary>
        public bool IsEventModeNow { get { return false; } }

        public float GetResourceEventRate()
        {
            // Returns 1 because no campaign event is held.
            return 1f;
        }

        public long EventRemainingSeconds { get { return 0; } }

        /// <summary>
        /// Puts the player's deck, the level's enemy and its reinforcements into the battle condition for a campaign battle.
        /// </summary>
        public void SetUpDeckData(ICampaignLevel level)
        {
            // The level must be one built by this service, since its Map is read through this
            // cast.
            var campaignLevel = (CampaignLevel)level;
            G.battleSrvc.SetUpMyArmyData();
            // Filled through TutorialService.Army together with the enemy army, then passed entry
            // by entry to BattleCondition.AddEnemyAIData.
            var enemyAI = new Dictionary<int, int>();
            var enemy = TutorialService.Army(level.EnemyDeckId, level.EnemyCivilizationId, level.EnemyAge, level.EnemyTechnologyPackId, enemyAI, level.EnemyHeroName, level.EnemyHeroLevel);
            BattleCondition.SetUpEnemyArmyData(enemy);
            foreach (var ai in enemyAI)
            {
                BattleCondition.AddEnemyAIData(ai.Key, ai.Value);
            }
            // The deck of the first reinforcement row for the level's reinforcement deck id. The
            // cast to int? makes FirstOrDefault give null rather than 0 when there is no row.
            var reinforcement = G.campaignMRepos.GetEnemyReinforcementMaster(level.ReinforcementDeckId).Select(r => (int?)r.deck_pack_m_id).FirstOrDefault();
            // Unlike the enemy, the reinforcement army writes its AI data straight into
            // BattleCondition.ReinforcementAI.
            BattleCondition.SetUpReinforcementArmyData(TutorialService.Army(reinforcement, level.EnemyCivilizationId, level.EnemyAge, level.EnemyTechnologyPackId, BattleCondition.ReinforcementAI, level.EnemyHeroName, level.EnemyHeroLevel));
            // One event per reinforcement row, with its time in seconds and its order id; AddRange
            // appends to whatever events the list already holds.
            BattleCondition.ReinforcementEvents.AddRange(G.campaignMRepos.GetEnemyReinforcementMaster(level.ReinforcementDeckId).Select(r => new CampaignReinforcementEvent { TimeSec = r.time_sec, OrderId = r.order_id }));
            // Campaign mode on, rob and revenge modes off; the map, time limit and fog then come
            // from the level.
            BattleCondition.SetCampaignMode(true);
            BattleCondition.SetRobMode(false);
            BattleCondition.SetRevengeMode(false);
            BattleCondition.SetSelectMap(campaignLevel.Map);
            BattleCondition.SetTimeLimit(level.TimeLimit);
            BattleCondition.SetExistsFog(level.FogEnable);
        }

        /// <summary>
        /// The effect opens the newest category from the one before it, so the first category opens without it.
        /// </summary>
        public bool IsShowOpenEffectCampaignCategory()
        {
            var newest = GetNewestCategory();
            // Needs at least two unlocked categories. That check runs first, so newest is not null
            // when its id is read. The effect then shows until OpenEffectCampaignCategory stores
            // the newest id.
            return GetBeforeCategoryFromNewest(1) != null && G.personDataService.OpenEffectCampaignCategoryId != newest.CampaignCategoryID;
        }

        public void OpenEffectCampaignCategory()
        {
            var newest = GetNewestCategory();
            // Null only when there are no categories at all.
            if (newest != null)
            {
                G.personDataService.OpenEffectCampaignCategoryId = newest.CampaignCategoryID;
            }
        }

        public void AddSortieHero(int heroMId)
        {
            // A hero added twice is kept once.
            if (!sortieHeroes.Contains(heroMId))
            {
                sortieHeroes.Add(heroMId);
            }
        }

        public IList<SortieSoldier> SortieSoldiers
        {
            get
            {
                var soldiers = new List<SortieSoldier>();
                var army = BattleCondition.MyArmy;
                // A null army gives an empty list.
                for (int i = 0; army != null && i < army.Length; i++)
                {
                    // Counts only valid slots whose hero came through AddSortieHero, each with its
                    // soldier type and number.
                    if (army[i].isValid && sortieHeroes.Contains(army[i].hero_m_id))
                    {
                        soldiers.Add(new SortieSoldier(army[i].hero_m_id, army[i].s_battle_soldier_m_id, army[i].s_num));
                    }
                }
                return soldiers;
            }
        }

        /// <summary>
        /// Rival and treasure pins of a category, by position type, in the order the master list
        /// gives.
        /// </summary>
        private static IList<WorldMapCampaignCategoryPositionMaster> Positions(int categoryId, WorldMapPositionType type)
        {
            return G.campaignMRepos.GetWorldMapCampaignCategoryPositionMasterList(categoryId, type).ToList();
        }

        private class CampaignCategory : ICampaignCategory
        {
            private readonly CampaignService service;
            private readonly WorldMapCampaignCategoryMaster master;

            public CampaignCategory(CampaignService service, WorldMapCampaignCategoryMaster master, ref bool previousCleared)
            {
                this.service = service;
                this.master = master;
                var scenarios = new List<ICampaignScenario>();
                // Scenarios in master sort order; each one takes the flag as it stands, then the
                // flag becomes whether this scenario has a clear.
                foreach (var scenario in G.campaignMRepos.GetWorldMapCampaignScenarioMasterList(master.campaign_category_id).OrderBy(s => s.sort))
                {
                    scenarios.Add(new CampaignScenario(service, this, scenario, previousCleared));
                    // Any difficulty counts, so an easy clear alone opens the next scenario. An
                    // empty category leaves the flag as it came in.
                    previousCleared = service.statuses.Any(s => s.campaign_scenario_id == scenario.campaign_scenario_id);
                }
                CampaignScenarios = scenarios;
            }

            public int CampaignCategoryID { get { return master.campaign_category_id; } }

            public string CategorySubject { get { return master.Name; } }

            public CampaignCategoryStatus Status
            {
                get
                {
                    // Order matters: an empty category passes IsCompleted, because All on no items
                    // is true, but is not unlocked, so it reports LOCKED.
                    if (!IsUnlocked)
                    {
                        return CampaignCategoryStatus.LOCKED;
                    }
                    if (IsCompleted)
                    {
                        return CampaignCategoryStatus.COMPLETED;
                    }
                    // Unlocked with no scenario cleared blinks; some but not all cleared is plain
                    // UNLOCKED.
                    return IsBlinking ? CampaignCategoryStatus.BLINKING : CampaignCategoryStatus.UNLOCKED;
                }
            }

            public IList<ICampaignScenario> CampaignScenarios { get; private set; }

            /// <summary>
            /// The rivals stand in the newest category, each at the next rival position of it;
            /// during the asynchronous battle tutorial they are the NPCs of each open category.
            /// </summary>
            public List<IWorldMapRival> RivalPersons
            {
                get
                {
                    // Pins come from the category's rival positions, reused in turn when rivals
                    // outnumber them: five rivals over two positions take 0, 1, 0, 1, 0. With no
                    // positions the pin is 0, 0.
                    var positions = Positions(CampaignCategoryID, WorldMapPositionType.rival);
                    if (G.battleSrvc.IsAsyncBattleTutorial)
                    {
                        // A locked category shows no NPCs. Each NPC's master fields are wrapped in
                        // an OtherPerson, flagged as NPC and keyed by battle_npc_id.
                        return !IsUnlocked ? new List<IWorldMapRival>() : G.battleMRepos.GetBattleNPCMastersByCampaignCategoryId(CampaignCategoryID).Select((n, i) => (IWorldMapRival)new Rival(n.battle_npc_id,
                            new OtherPerson(0, n.name, n.level, n.title_m_id, n.civilization_m_id, n.civilization_age, n.civilization_level, 0, SnsType.no_sns, n.icon_hero_m_id, 0, n.tier_class_m_id),
                            true, CampaignCategoryID, positions.Count == 0 ? null : positions[i % positions.Count])).ToList();
                    }
                    var newest = service.GetNewestCategory();
                    // Outside the tutorial, all rivals of the last reply stand in the newest
                    // category, and every other category shows none.
                    if (newest == null || newest.CampaignCategoryID != CampaignCategoryID)
                    {
                        return new List<IWorldMapRival>();
                    }
                    return service.rivals.Select((r, i) => (IWorldMapRival)new Rival(r.person_id, r.person, false, CampaignCategoryID, positions.Count == 0 ? null : positions[i % positions.Count])).ToList();
                }
            }

            public bool IsCompleted
            {
                // True when each scenario has a clear at some difficulty.
                get { return CampaignScenarios.All(s => s.Status != null); }
            }

            public bool IsUnlocked
            {
                // A category is open exactly when its first scenario is, as the unlock chain set
                // it at construction.
                get { return CampaignScenarios.Count > 0 && ((CampaignScenario)CampaignScenarios[0]).Unlocked; }
            }

            public bool IsBlinking
            {
                get { return IsUnlocked && CampaignScenarios.All(s => s.Status == null); }
            }

            public List<IWorldMapTreasure> PersonWorldMapTreasures
            {
                get
                {
                    var positions = Positions(CampaignCategoryID, WorldMapPositionType.treasure);
                    // Only treasures of this category, pinned like the rivals by cycling over the
                    // treasure positions.
                    return service.treasures.Where(t => t.campaign_category_id == CampaignCategoryID)
                        .Select((t, i) => (IWorldMapTreasure)new Treasure(t, positions.Count == 0 ? null : positions[i % positions.Count]))
                        .ToList();
                }
            }

            /// <summary>
            /// The id is padded to three digits: category 7 gives worldmap-area007.
            /// </summary>
            public string FogAssetBundle { get { return "worldmap-area" + CampaignCategoryID.ToString("000"); } }

            public ICampaignScenario BlinkingCampaignScenario
            {
                // The first scenario that is unlocked but not yet cleared, or null.
                get { return CampaignScenarios.FirstOrDefault(s => s.IsBlinking); }
            }

            /// <summary>
            /// The category's pin is its first scenario's pin, 0 for an empty category.
            /// </summary>
            public int PinX { get { return CampaignScenarios.Count == 0 ? 0 : CampaignScenarios[0].PinX; } }

            public int PinY { get { return CampaignScenarios.Count == 0 ? 0 : CampaignScenarios[0].PinY; } }
        }

        private class CampaignScenario : ICampaignScenario
        {
            private readonly CampaignService service;
            private readonly WorldMapCampaignScenarioMaster master;
            /// <summary>
            /// Fixed when the scenario is built; it changes only when the service rebuilds its
            /// categories.
            /// </summary>
            private readonly bool unlocked;

            public CampaignScenario(CampaignService service, ICampaignCategory category, WorldMapCampaignScenarioMaster master, bool unlocked)
            {
                this.service = service;
                Category = category;
                this.master = master;
                this.unlocked = unlocked;
            }

            public bool Unlocked { get { return unlocked; } }

            public int CampaignScenarioID { get { return master.campaign_scenario_id; } }

            public int CategoryId { get { return master.campaign_category_id; } }

            public ICampaignCategory Category { get; private set; }

            public string Subject { get { return master.Name; } }

            public string SubjectKey { get { return master.name; } }

            public string Description { get { return FirstLevel == null ? string.Empty : FirstLevel.VictoryConditionDetail; } }

            /// <summary>
            /// The hardest difficulty cleared, null while none is.
            /// </summary>
            public CampaignDifficulty? Status
            {
                get
                {
                    var cleared = service.statuses.Where(s => s.campaign_scenario_id == CampaignScenarioID).Select(s => s.difficulty).ToList();
                    // Max follows CampaignDifficulty's numeric order, the same order
                    // GetCampaignLevel relies on when it steps down with difficulty - 1.
                    return cleared.Count == 0 ? (CampaignDifficulty?)null : cleared.Max();
                }
            }

            /// <summary>
            /// A scenario carries no rivals or treasures of its own; the category holds them.
            /// </summary>
            public List<IWorldMapRival> RivalPersons { get { return new List<IWorldMapRival>(); } }

            public BattleMapMaster Map { get { return FirstLevel == null ? null : ((CampaignLevel)FirstLevel).Map; } }

            private ICampaignLevel FirstLevel
            {
                // The first difficulty that has a level master, easy first; each read builds new
                // level objects through GetCampaignLevel.
                get { return Easy ?? Normal ?? Hard; }
            }

            /// <summary>
            /// The easiest level there is opens with the scenario, each harder one once the one
            /// below it is cleared.
            /// </summary>
            public ICampaignLevel GetCampaignLevel(CampaignDifficulty difficulty)
            {
                // Null when the scenario has no level at this difficulty.
                var levelMaster = G.campaignMRepos.GetCampaignLevelMaster(CampaignScenarioID, difficulty);
                if (levelMaster == null)
                {
                    return null;
                }
                // A difficulty counts as the easiest when it is easy or has no master one step
                // below. Example: with only normal and hard, normal opens with the scenario and
                // hard needs normal cleared.
                bool easiest = difficulty == CampaignDifficulty.easy || G.campaignMRepos.GetCampaignLevelMaster(CampaignScenarioID, difficulty - 1) == null;
                bool open = unlocked && (easiest || service.HasCleared(CampaignScenarioID, difficulty - 1));
                // A cleared level shows CLEARED even in a locked scenario; otherwise it is
                // NOT_CLEARED when open and LOCKED when not.
                var status = service.HasCleared(CampaignScenarioID, difficulty) ? CampaignLevelStatus.CLEARED
                    : open ? CampaignLevelStatus.NOT_CLEARED : CampaignLevelStatus.LOCKED;
                // A new level object is built on every call.
                return new CampaignLevel(this, levelMaster, status);
            }

            public ICampaignLevel Easy { get { return GetCampaignLevel(CampaignDifficulty.easy); } }

            public ICampaignLevel Normal { get { return GetCampaignLevel(CampaignDifficulty.normal); } }

            public ICampaignLevel Hard { get { return GetCampaignLevel(CampaignDifficulty.hard); } }

            /// <summary>
            /// Blinks while it is open and has no clear at any difficulty.
            /// </summary>
            public bool IsBlinking { get { return unlocked && Status == null; } }

            public List<IWorldMapTreasure> PersonWorldMapTreasures { get { return new List<IWorldMapTreasure>(); } }

            public int PinX { get { return master.x; } }

            public int PinY { get { return master.y; } }
        }

        private class Rival : IWorldMapRival
        {
            private readonly OtherPerson person;
            private readonly WorldMapCampaignCategoryPositionMaster position;

            public Rival(int personId, OtherPerson person, bool isNpc, int categoryId, WorldMapCampaignCategoryPositionMaster position)
            {
                PersonId = personId;
                this.person = person;
                IsNPC = isNpc;
                // Position may be null, and the pins then read 0.
                this.position = position;
                CampaignCategoryId = categoryId;
            }

            public int PersonId { get; private set; }

            public string Name { get { return person.Name; } }

            public string IconGraphic { get { return person.IconGraphic; } }

            public int Age { get { return person.Age; } }

            public int CivilizationId { get { return person.MainCivilizationID; } }

            public string CivilizationName { get { return person.Civilization.Name; } }

            public string TierName { get { return person.TierText; } }

            /// <summary>
            /// The tier class number as text.
            /// </summary>
            public string TierClassNumber { get { return person.TireClassMaster.class_number.ToString(); } }

            public string TierSpriteName { get { return person.TierLargeSpriteName; } }

            public string TierIconSpriteName { get { return person.TierLargeIconSpriteName; } }

            public int CampaignCategoryId { get; private set; }

            public bool IsNPC { get; private set; }

            public int PinX { get { return position == null ? 0 : position.x; } }

            public int PinY { get { return position == null ? 0 : position.y; } }
        }

        private class Treasure : IWorldMapTreasure
        {
            private readonly PersonWorldMapTreasure treasure;
            private readonly WorldMapCampaignCategoryPositionMaster position;

            public Treasure(PersonWorldMapTreasure treasure, WorldMapCampaignCategoryPositionMaster position)
            {
                this.treasure = treasure;
                // Position may be null, and the pins then read 0.
                this.position = position;
            }

            public long ID { get { return treasure.id; } }

            public GameElementType GameElementType { get { return treasure.game_element_type; } }

            public int Amount { get { return treasure.amount; } }

            public int CampaignCategoryId { get { return treasure.campaign_category_id; } }

            public int PinX { get { return position == null ? 0 : position.x; } }

            public int PinY { get { return position == null ? 0 : position.y; } }
        }

        private class CampaignWorldMapInfo : ICampaignWorldMapInfo
        {
            private readonly WorldMapGraphicMaster master;

            public CampaignWorldMapInfo(WorldMapGraphicMaster master)
            {
                // Map position, graphic type and asset path come from this master.
                this.master = master;
            }

            public float MapX { get { return master.x; } }

            public float MapY { get { return master.y; } }

            public WorldMapGraphicType MapType { get { return master.graphic_type; } }

            public string AssetPath { get { return master.graphic; } }
        }
    }
}
