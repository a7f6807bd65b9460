using System.Collections.Generic;
using DataModelImplements;
using Sisters;

namespace DataModel
{
    /// <summary>
    /// The conditions of the battle about to be played: one or more battle settings (a tutorial
    /// battle can run before a campaign one), the current one read through the static properties,
    /// and the enemy player's resource and AI figures.
    /// </summary>
    public static class BattleCondition
    {
        /// <summary>Group of the player's army; the enemy's is the next.</summary>
        private const int PlayerGroupId = 0;
        private const int EnemyGroupId = 1;

        private static readonly List<BattleSetting> settings = new List<BattleSetting>();
        private static BattleSetting current;

        public static int BattleSettingCount { get { return settings.Count; } }

        public static bool EnableAutoMode { get; private set; }

        public static bool IsTutorial { get { return Current.IsTutorial; } }
        public static bool IsCampaign { get { return Current.IsCampaign; } }
        public static bool IsRob { get { return Current.IsRob; } }
        public static bool IsRevenge { get { return Current.IsRevenge; } }

        public static BattleMapMaster SelectedMap { get { return Current.Map; } }
        public static int MapWidth { get { return Current.Map.size_x; } }
        public static int MapHeight { get { return Current.Map.size_y; } }
        public static int TimeLimit { get { return Current.TimeLimit; } }
        public static bool ExistsFog { get { return Current.ExistsFog; } }

        public static ActiveArmy MyArmy { get { return Current.MyArmy; } }
        public static ActiveArmy EnemyArmy { get { return Current.EnemyArmy; } }
        public static ActiveArmy ReinforcementArmy { get { return Current.ReinforcementArmy; } }
        public static Dictionary<int, int> EnemyAI { get { return Current.EnemyAI; } }
        public static Dictionary<int, int> ReinforcementAI { get { return Current.ReinforcementAI; } }
        public static List<CampaignReinforcementEvent> ReinforcementEvents { get { return Current.ReinforcementEvents; } }

        /// <summary>The objects placed on the current setting's map, by kind.</summary>
        public static Dictionary<int, List<object>> MapObjectPlacement { get { return Current.MapObjectPlacement; } }

        public static int InitialBattleResource { get { return Current.InitialBattleResource; } }
        public static float BattleResourceAddInterval { get { return Current.BattleResourceAddInterval; } }

        public static int EnemyInitialBattleResource { get; private set; }
        public static float EnemyBattleResourceAddInterval { get; private set; }
        public static int EnemyBattleResourceGetBase { get; private set; }
        public static int EnemyPlayerAIId { get; private set; }

        private static BattleSetting Current
        {
            get
            {
                if (current == null)
                {
                    Initialize();
                }
                return current;
            }
        }

        /// <summary>Starts over with one blank setting and the enemy player's figures at their defaults.</summary>
        public static void Initialize()
        {
            settings.Clear();
            settings.Add(new BattleSetting());
            current = settings[0];
            EnemyInitialBattleResource = current.InitialBattleResource;
            EnemyBattleResourceAddInterval = current.BattleResourceAddInterval;
            EnemyBattleResourceGetBase = G.constant.BATTLE_RESOURCE_GET_BASE;
            EnemyPlayerAIId = 0;
        }

        public static void InsertBattleSetting(int index)
        {
            if (current == null)
            {
                Initialize();
            }
            settings.Insert(index, new BattleSetting());
        }

        public static BattleSetting GetBattleSetting(int index)
        {
            return settings[index];
        }

        public static void SwitchBattleSetting(int index)
        {
            current = settings[index];
        }

        /// <summary>Makes the setting after the current one current; false when it was the last.</summary>
        public static bool SwitchNextBattleSetting()
        {
            int next = settings.IndexOf(current) + 1;
            if (next <= 0 || next >= settings.Count)
            {
                return false;
            }
            current = settings[next];
            return true;
        }

        public static void SetCampaignMode(bool flag)
        {
            Current.IsCampaign = flag;
        }

        public static void SetRobMode(bool flag)
        {
            Current.IsRob = flag;
        }

        public static void SetRevengeMode(bool flag)
        {
            Current.IsRevenge = flag;
        }

        public static void SetExistsFog(bool flag)
        {
            Current.ExistsFog = flag;
        }

        public static void SetSelectMap(BattleMapMaster map)
        {
            Current.Map = map;
        }

        public static void SetTimeLimit(int seconds)
        {
            Current.TimeLimit = seconds;
        }

        public static void SetUpMyArmyData(ActiveArmy army)
        {
            army.GroupID = PlayerGroupId;
            Current.MyArmy = army;
        }

        public static void SetUpEnemyArmyData(ActiveArmy army)
        {
            army.GroupID = EnemyGroupId;
            Current.EnemyArmy = army;
        }

        /// <summary>The campaign enemy's reinforcements, who join the enemy's side.</summary>
        public static void SetUpReinforcementArmyData(ActiveArmy army)
        {
            army.GroupID = EnemyGroupId;
            Current.ReinforcementArmy = army;
        }

        /// <summary>The AI of the enemy hero in the given deck slot.</summary>
        public static void AddEnemyAIData(int index, int aiId)
        {
            Current.EnemyAI[index] = aiId;
        }

        public static void SetEnemyPlayerAIData(int aiId)
        {
            EnemyPlayerAIId = aiId;
        }

        /// <summary>The enemy player's battle resource: gain per payout, payout interval (parts per million of a second) and start value.</summary>
        public static void SetEnemyAddBrInfo(int getBase, int addInterval, int startValue)
        {
            EnemyBattleResourceGetBase = getBase;
            EnemyBattleResourceAddInterval = (float)Permillion.ToRate(addInterval);
            EnemyInitialBattleResource = startValue;
        }
    }
}
