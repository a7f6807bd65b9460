/*
 * Wraps one campaign level's master record together with its scenario and the player's status for
 * it. Most values are read straight from the master, while the map, rewards and win and lose
 * conditions are looked up again in the global master repositories on every read. Which reward
 * list is fetched depends on Status. BattleStart chains two server calls: the town save must
 * finish before the start request is sent, and only a successful start response reduces the city's
 * soldiers and registers the running battle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// One difficulty of a campaign scenario: its enemy, conditions and rewards, and the start of its battle.
    /// </summary>
    public class CampaignLevel : ICampaignLevel
    {
        /// <summary>
        /// Static definition of the level; every property below reads from it on access, so nothing
        /// is cached here.
        /// </summary>
        private readonly CampaignLevelMaster master;

        public CampaignLevel(ICampaignScenario scenario, CampaignLevelMaster master, CampaignLevelStatus status)
        {
            CampaignScenario = scenario;
            this.master = master;
            Status = status;
        }

        public ICampaignScenario CampaignScenario { get; private set; }

        public CampaignLevelStatus Status { get; private set; }

        public CampaignDifficulty Difficulty { get { return master.difficulty; } }

        /// <summary>
        /// Resolved by battle_map_id on each read rather than stored.
        /// </summary>
        public BattleMapMaster Map { get { return G.battleMRepos.GetMap(master.battle_map_id); } }

        public string VictoryCondition { get { return master.VictoryCondition; } }

        public string VictoryConditionDetail { get { return master.VictoryConditionDetail; } }

        public int EnemyAge { get { return master.enemy_age; } }

        public int EnemyCivilizationId { get { return master.enemy_civilization_m_id; } }

        public int EnemyTechnologyPackId { get { return master.enemy_technology_pack_id; } }

        public int EnemyDeckId { get { return master.enemy_deck_id; } }

        public int ReinforcementDeckId { get { return master.reinforcement_deck_id; } }

        public string EnemyHeroName { get { return master.EnemyHeroName; } }

        public int EnemyHeroLevel { get { return master.enemy_hero_level; } }

        /// <summary>
        /// The first-clear rewards until the level is cleared, the repeat rewards after.
        /// </summary>
        public IList<ICampaignReward> Rewards
        {
            get
            {
                // The third argument is true for every status except CLEARED. A level not yet
                // cleared gets one reward list, and once Status is CLEARED the other list is
                // fetched. Each read builds a fresh list of wrappers.
                return G.campaignMRepos.GetCampaignRewardMasterList(master.campaign_scenario_id, master.difficulty, Status != CampaignLevelStatus.CLEARED)
                    .Select(r => (ICampaignReward)new CampaignReward(r))
                    .ToList();
            }
        }

        public IList<CampaignConditionMaster> WinCampaignConditionMasters
        {
            // Each pack entry is resolved to its condition master in pack order, and the list is
            // rebuilt on every read.
            get { return G.campaignMRepos.GetCampaignWinConditionPackMaster(master.win_condition_pack_id).Select(p => G.campaignMRepos.GetCampaignConditionMaster(p.campaign_condition_id)).ToList(); }
        }

        public IList<CampaignConditionMaster> LoseCampaignConditionMasters
        {
            get { return G.campaignMRepos.GetCampaignLoseConditionPackMaster(master.lose_condition_pack_id).Select(p => G.campaignMRepos.GetCampaignConditionMaster(p.campaign_condition_id)).ToList(); }
        }

        public IList<ICampaignCondition> WinCampaignConditions
        {
            // The true flag marks these as win conditions; LoseCampaignConditions passes false for
            // the same kind of master pair.
            get { return WinCampaignConditionMasters.Select(c => (ICampaignCondition)new CampaignCondition(master, c, true)).ToList(); }
        }

        public IList<ICampaignCondition> LoseCampaignConditions
        {
            get { return LoseCampaignConditionMasters.Select(c => (ICampaignCondition)new CampaignCondition(master, c, false)).ToList(); }
        }

        public int TimeLimit { get { return master.time_limit_sec; } }

        public int? BattleTutorialID { get { return master.battle_tutorial_id; } }

        public bool FogEnable { get { return master.fog_enable; } }

        /// <summary>
        /// Saves the town, then asks the server to start the battle; the soldiers it takes leave
        /// the city and the level becomes the campaign battle being fought.
        /// </summary>
        public void BattleStart(bool is_event, Action<bool> callback, Action onBattleEventFinished, Action onSoldierNotEnough, Action onRestrictedBattleError)
        {
            // Maps the three error codes the caller handles to its callbacks, so CallStart can
            // route each of these failures to its own action.
            var errors = new Dictionary<ErrorCode, Action>
            {
                { ErrorCode.BATTLE_EVENT_FINISHED, onBattleEventFinished },
                { ErrorCode.SOLDIER_NOT_ENOUGH, onSoldierNotEnough },
                { ErrorCode.RESTRICTED_BATTLE, onRestrictedBattleError },
            };
            // The start request is sent only from the save's completion callback, so the server
            // sees the saved town before the battle begins.
            G.interiorServiceRemote.Save(() =>
            {
                G.campaignServiceRemote.CallStart(CampaignScenario.CampaignScenarioID, master.difficulty, is_event, r =>
                {
                    // Soldiers leave the city only after the server accepts the start, using the
                    // per-type amounts the response returns.
                    foreach (var soldier in r.decrease_soldiers)
                    {
                        G.city.ReduceSoldiers(soldier.battle_soldier_m_id, soldier.amount);
                    }
                    // The battle is registered with the campaign service before callback(true)
                    // runs, so the caller already finds this level as the current battle. Callback
                    // is invoked only on success.
                    G.campaignService.StartBattle(this, r.campaign_battle_id);
                    callback(true);
                }, errors);
            }, false);
        }

        /// <summary>
        /// Exposes a reward master through ICampaignReward, adding lookups of the graphic and of
        /// the type-specific master behind the reward.
        /// </summary>
        private class CampaignReward : ICampaignReward
        {
            private readonly CampaignRewardMaster master;

            public CampaignReward(CampaignRewardMaster master)
            {
                this.master = master;
            }

            public int ID { get { return master.element_m_id; } }

            public GameElementType ElementType { get { return master.game_element_type; } }

            public int Amount { get { return master.amount; } }

            public int Rate { get { return master.rate; } }

            public string SpriteName { get { return G.gameElementDictionary.GetGraphic(master.game_element_type, master.element_m_id); } }

            /// <summary>
            /// Each typed lookup uses the same ID and runs only when the element type matches, so
            /// for an item reward ItemMaster resolves while this and the other typed properties
            /// return null.
            /// </summary>
            public AllianceEmblemMaster EmblemMaster { get { return Is(GameElementType.alliance_emblem) ? G.allianceMRepos.GetAllianceEmblemMaster(ID) : null; } }

            public ItemMaster ItemMaster { get { return Is(GameElementType.item) ? G.itemMRepos.GetItemMaster(ID) : null; } }

            public HeroMaster HeroMaster { get { return Is(GameElementType.hero) ? G.unitMRepos.GetHeroMaster(ID) : null; } }

            public PersonTitleMaster TitleMaster { get { return Is(GameElementType.person_title) ? G.playerMRepos.GetPersonTitleMaster(ID) : null; } }

            public IList<ShopPackSetMaster> ShopPackSet { get { return Is(GameElementType.shop_pack) ? G.shopMRepos.GetShopPackSetMasters(ID) : null; } }

            public BuildingMaster Building { get { return Is(GameElementType.building) ? G.buildingMRepos.GetBuildingClassMaster(ID) : null; } }

            public TechnologyMaster Technology { get { return Is(GameElementType.technology) ? G.technologyMRepos.GetTechnologyMaster(ID) : null; } }

            private bool Is(GameElementType type)
            {
                return master.game_element_type == type;
            }
        }
    }
}
