/*
 * Holds the setup for one battle: mode flags, map and object placement, the armies, reinforcement
 * events and AI tables, time limit, fog and battle resource settings. The constructor runs
 * Initialize, which can be called again to reset a reused instance. WorldMapData resolves a
 * campaign category id and scenario id to their master records from the campaign repository once,
 * at construction.
 */
using System.Collections.Generic;
using DataModelImplements;
using Sisters;

namespace DataModel
{
    public class WorldMapData
    {
        public WorldMapData(int campaignCategoryId, int campaignScenarioId)
        {
            this.campaignCategoryId = campaignCategoryId;
            this.campaignScenarioId = campaignScenarioId;

            // Master records are fetched only here; changing the id fields later does not refresh
            // them.
            this.campaignCategoryMaster = G.campaignMRepos.GetWorldMapCampaignCategoryMaster(campaignCategoryId);
            this.campaignScenarioMaster = G.campaignMRepos.GetWorldMapScenarioMaster(campaignScenarioId);
        }

        public int campaignCategoryId;
        public int campaignScenarioId;
        public WorldMapCampaignCategoryMaster campaignCategoryMaster;
        public WorldMapCampaignScenarioMaster campaignScenarioMaster;
    }

    public class BattleSetting
    {
        public BattleSetting()
        {
            Initialize();
        }

        public bool IsTutorial { get; set; }

        public bool IsCampaign { get; set; }

        public bool IsRob { get; set; }

        public bool IsRevenge { get; set; }

        public BattleMapMaster Map { get; set; }

        /// <summary>
        /// Reads Map, so Map must be set first. A map_data of 4 or 13 gives RedCray, 5 gives
        /// Desert, and any other value gives Grass.
        /// </summary>
        public GroundType GroundType
        {
            get
            {
                switch (this.Map.map_data)
                {
                    case 4:
                    case 13:
                        return GroundType.RedCray;
                    case 5:
                        return GroundType.Desert;
                    default:
                        return GroundType.Grass;
                }
            }
        }

        public Dictionary<int, List<object>> MapObjectPlacement { get; set; }
        public ActiveArmy MyArmy { get; set; }
        public ActiveArmy EnemyArmy { get; set; }
        public ActiveArmy ReinforcementArmy { get; set; }
        public List<CampaignReinforcementEvent> ReinforcementEvents { get; set; }
        public Dictionary<int, int> EnemyAI { get; set; }
        public Dictionary<int, int> ReinforcementAI { get; set; }
        public int TimeLimit { get; set; }
        public bool ExistsFog { get; set; }
        public int InitialBattleResource { get; set; }
        public float BattleResourceAddInterval { get; set; }


        /// <summary>
        /// IsRob and IsRevenge are reset here as well, so a reused instance does not keep their
        /// previous values.
        /// </summary>
        public void Initialize()
        {
            IsTutorial = false;
            IsCampaign = false;
            IsRob = false;
            IsRevenge = false;
            Map = null;
            // Collections are replaced with new empty ones rather than cleared, so references
            // handed out earlier keep their old contents.
            MapObjectPlacement = new Dictionary<int, List<object>>();
            MyArmy = null;
            EnemyArmy = null;
            ReinforcementArmy = null;
            ReinforcementEvents = new List<CampaignReinforcementEvent>();
            EnemyAI = new Dictionary<int, int>();
            ReinforcementAI = new Dictionary<int, int>();
            TimeLimit = 0;
            ExistsFog = false;
            // The starting resource and the add interval come from global constants; the interval
            // is stored as a rate converted from a permillion value.
            InitialBattleResource = G.constant.BATTLE_RESOURCE_START_VALUE;
            BattleResourceAddInterval = (float)Permillion.ToRate(G.constant.BATTLE_RESOURCE_GET_BASE_ADD_INTERVAL);
        }
    }
}
