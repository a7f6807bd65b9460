// Stand-in for the game's server: the state it keeps in memory, per player and shared (alliances, friend requests, news).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>
    /// A player's state, kept in the shapes the client reads it in.
    /// </summary>
    class Player
    {
        public int Id;
        public string Uuid;
        public string CommonKey;
        public int AuthCount;
        public string Token;
        public string DeviceId;
        public string DeviceModel;
        public long LastSeen;
        /// <summary>The day's login bonus, handed with a login, is taken: the client went on from that login (any call but the save that a login sends before it logs in again).</summary>
        public bool LoginBonusTaken;

        public Dictionary<string, object> Person;
        public Dictionary<string, object> Interior;
        public List<object> Heroes = new List<object>();
        public List<object> Decks = new List<object>();
        public List<object> Items = new List<object>();
        public List<object> LimitedCommodityCounter = new List<object>();
        public List<object> AllianceLimitedCommodityCounter = new List<object>();
        public List<object> AchievedObjectives = new List<object>();
        public List<object> ObjectiveStatistic = new List<object>();
        public List<object> Rewards = new List<object>();
        public List<object> ShopLogs = new List<object>();
        public Dictionary<string, object> LoginBonus;
        public Dictionary<string, object> DataLink;
        public Dictionary<int, string[]> Links = new Dictionary<int, string[]>();
        public int AsyncWinCount;
        public int[] ExpandDestroyed = new int[3];
        public long? AllianceId;
        public long? JoinApplicationAllianceId;
        public long AllianceBbsReadId;
        public HashSet<int> Friends = new HashSet<int>();
        public List<object> Footprints = new List<object>();
        public HashSet<long> ReadNews = new HashSet<long>();
        /// <summary>The maintenance notices read, each as its information's id and its news_type ("2:1").</summary>
        public HashSet<string> ReadMaintenanceNotices = new HashSet<string>();
        public List<object> WorldMapTreasures = new List<object>();
        public List<object> CampaignStatus = new List<object>();
        public Dictionary<string, object> Battle;
        public long LastTreasureRequestAt;
        public long LastAssistRequestAt;
        public long LastWorldMapTreasureAt;
        public Dictionary<string, object> Robbery;
        public long NextRobAt;

        public Dictionary<string, object> Possession
        {
            get { return (Dictionary<string, object>)Interior["possession"]; }
        }

        public Dictionary<string, object> Civilization
        {
            get { return (Dictionary<string, object>)Interior["civilization"]; }
        }

        public int MainCivilizationId
        {
            get { return W.I(Civilization["main_civilization_id"]); }
        }

        public Dictionary<string, object> MainCivilization
        {
            get
            {
                return ((List<object>)Civilization["civilizations"]).Cast<Dictionary<string, object>>()
                    .FirstOrDefault(c => W.I(c["civilization_m_id"]) == MainCivilizationId);
            }
        }

        /// <summary>
        /// The player as others see them.
        /// </summary>
        public Dictionary<string, object> Other()
        {
            var civ = MainCivilization;
            return W.D(
                "id", Id,
                "name", Person["name"],
                "level", Person["level"],
                "main_civilization_id", MainCivilizationId,
                "main_civilization_level", civ == null ? 1 : civ["level"],
                "main_age", civ == null ? 1 : civ["age"],
                "icon_hero_m_id", Person["icon_hero_m_id"],
                "last_login_at", Person["last_login_at"],
                "sns_type", Person["sns_type"],
                "title_m_id", Person["title_m_id"],
                "tier_class_m_id", Person["tier_class_m_id"],
                "honor_points", Person["honor_points"],
                "alliance_id", AllianceId);
        }

        /// <summary>
        /// Adds to (or, with a negative amount, takes from) a possession field; false when there is not enough.
        /// </summary>
        public bool Pay(string field, long amount)
        {
            long have = W.L(Possession[field]);
            if (have - amount < 0)
            {
                return false;
            }
            Possession[field] = (int)(have - amount);
            return true;
        }

        public void Gain(string field, long amount)
        {
            Possession[field] = (int)(W.L(Possession[field]) + amount);
        }

        public void AddStatistics(Dictionary<string, object> stats)
        {
            if (stats == null)
            {
                return;
            }
            foreach (var kv in stats)
            {
                var row = ObjectiveStatistic.Cast<Dictionary<string, object>>().FirstOrDefault(s => s["objective_group"].ToString() == kv.Key);
                if (row == null)
                {
                    ObjectiveStatistic.Add(W.D("objective_group", int.Parse(kv.Key), "total_value", W.L(kv.Value)));
                }
                else
                {
                    row["total_value"] = W.L(kv.Value);
                }
            }
        }
    }

    /// <summary>
    /// Everything the server keeps: the players, and what they share.
    /// </summary>
    class World
    {
        public readonly List<Player> Players = new List<Player>();
        public readonly List<Dictionary<string, object>> Alliances = new List<Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> JoinApplications = new List<Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> BbsMessages = new List<Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> FriendRequests = new List<Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> Revenges = new List<Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> BattleRobCandidates = new List<Dictionary<string, object>>();
        long nextId = 1;

        public long NextId()
        {
            return nextId++;
        }

        public Player Find(int id)
        {
            return Players.FirstOrDefault(p => p.Id == id);
        }

        public Player Require(int id)
        {
            var p = Find(id);
            if (p == null)
            {
                throw new ApiError(1009, "person " + id + " not found");
            }
            return p;
        }

        public Dictionary<string, object> Alliance(long? id)
        {
            return id == null ? null : Alliances.FirstOrDefault(a => W.L(a["id"]) == id.Value);
        }
    }

    /// <summary>
    /// Small helpers for the dictionaries the replies are made of.
    /// </summary>
    static class W
    {
        public static Dictionary<string, object> D(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < kv.Length; i += 2)
            {
                d[(string)kv[i]] = kv[i + 1];
            }
            return d;
        }

        public static long L(object o)
        {
            return o == null ? 0 : Convert.ToInt64(o);
        }

        public static int I(object o)
        {
            return o == null ? 0 : Convert.ToInt32(o);
        }

        public static Dictionary<string, object> Changes(long before, long after)
        {
            return D("before", before, "after", after);
        }

        public static Dictionary<string, object> ResourceSet(long food, long wood, long gold, long stone)
        {
            return D("food", food, "wood", wood, "gold", gold, "stone", stone);
        }

        public static List<object> List(IEnumerable<object> items)
        {
            return items.ToList();
        }
    }
}
