// Stand-in for the game's server: world map, rivals, asynchronous battles, campaign battles and raids.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class BattleApi
    {
        static readonly Random random = new Random();
        static readonly string[] resources = { "food", "wood", "gold", "stone" };

        public static void Register()
        {
            Program.Route("battle/world_map", WorldMap);
            Program.Route("battle/world_map_treasure_receive", req =>
            {
                var p = req.Player;
                var t = p.WorldMapTreasures.Cast<Dictionary<string, object>>().FirstOrDefault(x => W.L(x["id"]) == req.Long("world_map_treasure_id"));
                if (t == null)
                {
                    throw new ApiError(1004, "no such treasure");
                }
                p.WorldMapTreasures.Remove(t);
                PlayerApi.Grant(p, W.I(t["game_element_type"]), W.I(t["element_m_id"]), W.I(t["amount"]), req.Now);
                return W.D("possession", p.Possession);
            });
            Program.Route("battle/rival_info", req => req.Int("person_id") < 0 ? NpcInfo(-req.Int("person_id")) : RivalInfo(Program.World.Require(req.Int("person_id"))));
            Program.Route("battle/async_start", AsyncStart);
            Program.Route("battle/async_finish", AsyncFinish);
            Program.Route("battle/campaign_start", req =>
            {
                var p = req.Player;
                if (!LevelOpen(p, req.Int("campaign_scenario_id"), req.Int("difficulty")))
                {
                    throw new ApiError(1004, "the campaign level is not open");
                }
                p.Battle = W.D("kind", "campaign", "id", Program.World.NextId(), "campaign_scenario_id", req.Int("campaign_scenario_id"), "difficulty", req.Int("difficulty"), "started_at", req.Now);
                return W.D("campaign_battle_id", p.Battle["id"], "decrease_soldiers", TakeDeckSoldiers(p));
            });
            Program.Route("battle/campaign_finish", CampaignFinish);
            Program.Route("battle_rob/battle_rob_info", req => W.D("battle_rob_info", RobInfo(req.Player, req.Now)));
            Program.Route("battle_rob/start_intercept", req =>
            {
                req.Player.Battle = W.D("kind", "rob", "started_at", req.Now);
                return W.D("decrease_soldiers", TakeDeckSoldiers(req.Player));
            });
            Program.Route("battle_rob/finish", req =>
            {
                var p = req.Player;
                var before = Snapshot(p);
                Dictionary<string, object> looted = null;
                var items = new List<object>();
                var heroes = new List<object>();
                if (p.Robbery != null)
                {
                    // The finish reason tells the outcome (the winning reasons are 1 to 5), as the client sends it: a raider
                    // driven off leaves the rewards of the player's tier; else (or given up, or too late) it takes the loot.
                    if (req.Int("finished_reason") <= 5)
                    {
                        GrantRewards(p, Program.Master.Query("SELECT game_element_type, element_m_id, amount, rate FROM battle_rob_reward_m WHERE tier_class_m_id = @p0", W.I(p.Person["tier_class_m_id"])), items, heroes, req.Now);
                    }
                    else
                    {
                        looted = Loot(p, (Dictionary<string, object>)((Dictionary<string, object>)p.Robbery["loot_full_set"])["resource_set"], p.Robbery["battle_rob_person"]);
                    }
                    p.Robbery = null;
                    p.NextRobAt = req.Now + RobInterval();
                }
                p.Battle = null;
                MiscApi.Achieve(req, req.Ids("objective_ids"));
                var rewards = Rewards(p, before);
                rewards["item_rewards"] = items;
                rewards["hero_rewards"] = heroes;
                return W.D("looted", looted, "battle_result_rewards", rewards);
            });
        }

        static Dictionary<string, object> WorldMap(Request req)
        {
            var p = req.Player;
            PutTreasure(p, req.Now);
            var rivals = Program.World.Players.Where(x => x != p && x.Decks.Count > 0).ToList();
            // A change of rivals costs each of the four resources the square of the changes so far (this one
            // included) times ASYNC_CHANGE_BASE_COST.
            Func<long> cost = () => (long)Math.Pow(W.I(p.Person["matching_changed_counter"]) + 1, 2)
                * W.L(Program.Master.Scalar("SELECT constant_value FROM aoe_constant WHERE constant_key = @p0", "ASYNC_CHANGE_BASE_COST"));
            if (req.Bool("change_flag") && resources.Any(r => W.L(p.Possession[r]) < cost()))
            {
                throw new ApiError(1004, "not enough resources to change rivals");
            }
            if (req.Bool("change_flag"))
            {
                long paid = cost();
                foreach (var r in resources)
                {
                    p.Gain(r, -paid);
                }
            }
            if (req.Bool("change_flag") || !p.Person.ContainsKey("world_map_rival_ids"))
            {
                p.Person["matching_changed_counter"] = W.I(p.Person["matching_changed_counter"]) + (req.Bool("change_flag") ? 1 : 0);
                // Other players with a deck, or else the master's NPCs under their negative ids, as a raider is chosen.
                var ids = rivals.Select(x => x.Id).ToList();
                if (ids.Count == 0)
                {
                    ids = Program.Master.Query("SELECT battle_npc_id FROM battle_npc_m").Select(r => -W.I(r[0])).ToList();
                }
                p.Person["world_map_rival_ids"] = ids.OrderBy(x => random.Next()).Take(5).Select(x => (object)x).ToList();
            }
            var chosen = ((List<object>)p.Person["world_map_rival_ids"]).Select(id => W.I(id) < 0 ? (Dictionary<string, object>)NpcInfo(-W.I(id))["person"] : Program.World.Find(W.I(id))?.Other()).Where(x => x != null);
            return W.D(
                "campaign_status", p.CampaignStatus,
                "matching_change_cost", cost(),
                "person_world_map_treasures", p.WorldMapTreasures,
                "possession", p.Possession,
                "world_map_rivals", chosen.Select(x => (object)W.D("person_id", x["id"], "person", x)).ToList());
        }

        /// <summary>
        /// The campaign's scenarios in the order they open: by category, then scenario.
        /// </summary>
        static List<int> ScenarioOrder()
        {
            return Program.Master.Query("SELECT s.campaign_scenario_id FROM world_map_campaign_scenario_m s JOIN world_map_campaign_category_m c ON c.campaign_category_id = s.campaign_category_id ORDER BY c.sort, s.sort")
                .Select(r => W.I(r[0])).ToList();
        }

        static bool Cleared(Player p, int scenario, int? difficulty)
        {
            return p.CampaignStatus.Cast<Dictionary<string, object>>().Any(c => W.I(c["campaign_scenario_id"]) == scenario && (difficulty == null || W.I(c["difficulty"]) == difficulty));
        }

        /// <summary>
        /// A level is open when its scenario is (the first, or the one before it has a cleared level) and it is the
        /// easiest (no level a step below it) or the level a step below it is cleared.
        /// </summary>
        public static bool LevelOpen(Player p, int scenario, int difficulty)
        {
            var order = ScenarioOrder();
            int at = order.IndexOf(scenario);
            Func<int, bool> exists = d => Program.Master.Scalar("SELECT id FROM campaign_level_m WHERE campaign_scenario_id = @p0 AND difficulty = @p1", scenario, d) != null;
            if (at < 0 || !exists(difficulty) || (at > 0 && !Cleared(p, order[at - 1], null)))
            {
                return false;
            }
            return difficulty == 1 || !exists(difficulty - 1) || Cleared(p, scenario, difficulty - 1);
        }

        /// <summary>
        /// A treasure of a kind that world_map_treasure_m lists, in the newest open category, once an hour while the
        /// map holds none: a hundred for each level of the player.
        /// </summary>
        static void PutTreasure(Player p, long now)
        {
            var kinds = Program.Master.Query("SELECT game_element_type FROM world_map_treasure_m");
            if (kinds.Count == 0 || p.WorldMapTreasures.Count > 0 || now - p.LastWorldMapTreasureAt < 3600)
            {
                return;
            }
            var order = ScenarioOrder();
            int open = order.Where((s, i) => i == 0 || Cleared(p, order[i - 1], null)).LastOrDefault();
            var category = Program.Master.Scalar("SELECT campaign_category_id FROM world_map_campaign_scenario_m WHERE campaign_scenario_id = @p0", open);
            p.LastWorldMapTreasureAt = now;
            p.WorldMapTreasures.Add(W.D("id", Program.World.NextId(), "game_element_type", W.I(kinds[random.Next(kinds.Count)][0]), "element_m_id", 0,
                "amount", 100 * W.I(p.Person["level"]), "campaign_category_id", W.I(category)));
        }

        /// <summary>
        /// The soldiers of the favourite deck leave the stock: as many for each hero as its level leads, as far as the
        /// stock has them.
        /// </summary>
        public static List<object> TakeDeckSoldiers(Player p)
        {
            var taken = new List<object>();
            var stock = ((List<object>)p.Interior["soldiers"]).Cast<Dictionary<string, object>>().ToList();
            foreach (var member in DeckHeroes(p))
            {
                var hero = PlayerApi.Hero(p, W.L(member["hero_id"]));
                var have = stock.FirstOrDefault(x => W.I(x["soldier_m_id"]) == W.I(member["soldier_id"]));
                if (hero == null || have == null)
                {
                    continue;
                }
                long lead = W.L(Program.Master.Scalar("SELECT max_number_of_soldier FROM hero_level_m WHERE hero_m_id = @p0 AND level = @p1", W.I(hero["hero_m_id"]), W.I(hero["level"])));
                long amount = Math.Min(lead, W.L(have["amount"]));
                if (amount > 0)
                {
                    have["amount"] = W.L(have["amount"]) - amount;
                    taken.Add(W.D("battle_soldier_m_id", W.I(member["soldier_id"]), "amount", amount));
                }
            }
            return taken;
        }

        /// <summary>
        /// The members of the favourite deck (the first deck without one).
        /// </summary>
        static IEnumerable<Dictionary<string, object>> DeckHeroes(Player p)
        {
            var deck = p.Decks.Cast<Dictionary<string, object>>().FirstOrDefault(d => Equals(d["is_favorite"], true)) ?? p.Decks.Cast<Dictionary<string, object>>().FirstOrDefault();
            return deck == null ? Enumerable.Empty<Dictionary<string, object>>() : ((List<object>)deck["hero_list"]).Cast<Dictionary<string, object>>();
        }

        /// <summary>
        /// The battle's experience for the player, the main civilization, the alliance and each hero of the favourite deck,
        /// whose levels follow person_level_m (each level reached bringing its civilization points), civilization_level_m,
        /// alliance_level_m and hero_level_m (up to the hero's level cap).
        /// </summary>
        public static void GainExp(Player p, int exp)
        {
            int personLevel = W.I(p.Person["level"]);
            p.Person["exp"] = W.L(p.Person["exp"]) + exp;
            p.Person["level"] = W.I(Program.Master.Scalar("SELECT MAX(level) FROM person_level_m WHERE level_exp <= @p0", W.L(p.Person["exp"])) ?? p.Person["level"]);
            p.Gain("obtained_civilization_point", W.L(Program.Master.Scalar("SELECT COALESCE(SUM(reward_civilization_point), 0) FROM person_level_m WHERE level > @p0 AND level <= @p1", personLevel, p.Person["level"])));
            InteriorApi.GainCivilizationExp(p, exp);
            var alliance = Program.World.Alliance(p.AllianceId);
            if (alliance != null)
            {
                AllianceApi.GainExp(alliance, exp);
            }
            foreach (var member in DeckHeroes(p))
            {
                var hero = PlayerApi.Hero(p, W.L(member["hero_id"]));
                if (hero == null)
                {
                    continue;
                }
                int heroMId = W.I(hero["hero_m_id"]);
                var cap = Program.Master.Scalar("SELECT c.level_cap FROM hero_level_cap_m c JOIN hero_m h ON h.rarity = c.rarity WHERE h.hero_m_id = @p0 AND c.level_cap_up_count = @p1", heroMId, W.I(hero["level_cap_up_count"]));
                hero["exp"] = W.L(hero["exp"]) + exp;
                var level = Program.Master.Scalar("SELECT MAX(level) FROM hero_level_m WHERE hero_m_id = @p0 AND level_exp <= @p1", heroMId, W.L(hero["exp"]));
                if (level != null && level != DBNull.Value)
                {
                    hero["level"] = cap == null ? W.I(level) : Math.Min(W.I(level), W.I(cap));
                }
            }
        }

        static int RobMinutes(string key)
        {
            return W.I(Program.Master.Scalar("SELECT constant_value FROM aoe_constant WHERE constant_key = @p0", key));
        }

        /// <summary>The seconds between raids: BATTLE_ROB_INTERVAL_MIN to _MAX minutes, as the client reads them.</summary>
        static long RobInterval()
        {
            return 60 * random.Next(RobMinutes("BATTLE_ROB_INTERVAL_MIN"), RobMinutes("BATTLE_ROB_INTERVAL_MAX") + 1);
        }

        /// <summary>
        /// The login's countdown to the raid request: the client asks once it has run BATTLE_ROB_INTERVAL_MIN minutes
        /// below zero, so it asks when the next raid can come.
        /// </summary>
        public static long RobRequest(Player p, long now)
        {
            return Math.Max(0, p.NextRobAt - now) - 60 * RobMinutes("BATTLE_ROB_INTERVAL_MIN");
        }

        /// <summary>
        /// The raid on the player's city: once its time has come, a raider (another player with a deck, or else one of the
        /// master's NPCs) with its deck, heroes, technologies and soldiers, the tenth of each resource it would take, and
        /// the seconds left before it arrives (the shortest interval between raids).
        /// </summary>
        static Dictionary<string, object> RobInfo(Player p, long now)
        {
            if (p.Robbery == null && now >= p.NextRobAt)
            {
                var others = Program.World.Players.Where(x => x != p && x.Decks.Count > 0).ToList();
                var npcs = Program.Master.Query("SELECT battle_npc_id, name, level, icon_hero_m_id, title_m_id, civilization_m_id, civilization_level, civilization_age, tier_class_m_id, deck_pack_m_id, technology_pack_id FROM battle_npc_m");
                if (others.Count > 0)
                {
                    var raider = others[random.Next(others.Count)];
                    p.Robbery = Army(raider);
                    p.Robbery["battle_rob_person"] = raider.Other();
                }
                else if (npcs.Count > 0)
                {
                    var n = npcs[random.Next(npcs.Count)];
                    var npc = NpcInfo(W.I(n[0]));
                    var details = new List<object>();
                    var heroes = new List<object>();
                    var soldiers = new Dictionary<int, long>();
                    foreach (var d in Program.Master.Query("SELECT order_id, hero_m_id, hero_level, soldier_id, soldier_quantity FROM deck_pack_m WHERE deck_pack_m_id = @p0", W.I(n[9])))
                    {
                        AddRaider(details, heroes, soldiers, W.I(d[0]), W.I(d[1]), W.I(d[2]), W.I(d[3]), W.L(d[4]));
                    }
                    p.Robbery = ArmyOf(details, heroes, soldiers, (List<object>)npc["technologies"]);
                    p.Robbery["battle_rob_person"] = npc["person"];
                }
                else
                {
                    return null;
                }
                var have = p.Possession;
                p.Robbery["is_disrupt"] = false;
                p.Robbery["loot_full_set"] = W.D("resource_set", W.ResourceSet(W.L(have["food"]) / 10, W.L(have["wood"]) / 10, W.L(have["gold"]) / 10, W.L(have["stone"]) / 10));
                p.Robbery["arrives_at"] = now + 60 * RobMinutes("BATTLE_ROB_INTERVAL_MIN");
            }
            if (p.Robbery == null)
            {
                return null;
            }
            var info = new Dictionary<string, object>(p.Robbery);
            info["remaining_time"] = Math.Max(0, W.L(p.Robbery["arrives_at"]) - now);
            return info;
        }

        /// <summary>
        /// One of the master's NPCs as a rival: its person (under the negative of its id, beside the players' own), its deck
        /// pack as its favourite deck, and its technology pack; beating it takes nothing from anyone.
        /// </summary>
        static Dictionary<string, object> NpcInfo(int npcId)
        {
            var n = Program.Master.Query("SELECT battle_npc_id, name, level, icon_hero_m_id, title_m_id, civilization_m_id, civilization_level, civilization_age, tier_class_m_id, deck_pack_m_id, technology_pack_id FROM battle_npc_m WHERE battle_npc_id = @p0", npcId).FirstOrDefault();
            if (n == null)
            {
                throw new ApiError(1009, "person " + -npcId + " not found");
            }
            var members = new List<object>();
            var heroes = new List<object>();
            foreach (var d in Program.Master.Query("SELECT order_id, hero_m_id, hero_level, soldier_id FROM deck_pack_m WHERE deck_pack_m_id = @p0", W.I(n[9])))
            {
                members.Add(W.D("order_id", W.I(d[0]), "hero_id", W.I(d[0]) + 1, "soldier_id", W.I(d[3])));
                heroes.Add(W.D("id", W.I(d[0]) + 1, "exp", 0, "level_cap_up_count", 0, "level", W.I(d[2]), "hero_m_id", W.I(d[1]), "created_at", 0));
            }
            return W.D(
                "person", W.D("id", -W.I(n[0]), "name", n[1], "level", n[2], "icon_hero_m_id", n[3], "title_m_id", n[4], "main_civilization_id", n[5],
                    "main_civilization_level", n[6], "main_age", n[7], "tier_class_m_id", n[8], "honor_points", 0, "alliance_id", null),
                "decks", new List<object> { W.D("id", -W.I(n[0]), "name", n[1], "is_favorite", true, "hero_list", members) },
                "heroes", heroes,
                "technologies", Program.Master.Query("SELECT technology_m_id FROM technology_pack_m WHERE technology_pack_id = @p0", W.I(n[10])).Select(r => (object)W.I(r[0])).ToList(),
                "async_resource_reward", W.ResourceSet(0, 0, 0, 0));
        }

        /// <summary>
        /// A player's favourite deck as an army that attacks: its members, heroes, technologies and the soldiers its heroes lead.
        /// </summary>
        public static Dictionary<string, object> Army(Player p)
        {
            var details = new List<object>();
            var heroes = new List<object>();
            var soldiers = new Dictionary<int, long>();
            foreach (var member in DeckHeroes(p))
            {
                var hero = PlayerApi.Hero(p, W.L(member["hero_id"]));
                if (hero != null)
                {
                    long lead = W.L(Program.Master.Scalar("SELECT max_number_of_soldier FROM hero_level_m WHERE hero_m_id = @p0 AND level = @p1", W.I(hero["hero_m_id"]), W.I(hero["level"])));
                    AddRaider(details, heroes, soldiers, W.I(member["order_id"]), W.I(hero["hero_m_id"]), W.I(hero["level"]), W.I(member["soldier_id"]), lead);
                }
            }
            return ArmyOf(details, heroes, soldiers, (List<object>)p.Interior["unlocked_technologies"]);
        }

        static Dictionary<string, object> ArmyOf(List<object> details, List<object> heroes, Dictionary<int, long> soldiers, List<object> technologies)
        {
            return W.D("battle_rob_deck_heroes", W.D("deck_details", details), "battle_rob_heroes", W.D("heroes", heroes),
                "battle_rob_technologies", W.D("technologies", technologies),
                "battle_rob_decrease_soldier", W.D("battle_decrease_soldiers", soldiers.Select(x => (object)W.D("battle_soldier_m_id", x.Key, "amount", x.Value)).ToList()));
        }

        /// <summary>A member of the raider's deck: the deck names the hero by its master id, as the client looks it up.</summary>
        static void AddRaider(List<object> details, List<object> heroes, Dictionary<int, long> soldiers, int order, int heroMId, int level, int soldier, long amount)
        {
            details.Add(W.D("order_id", order, "hero_id", heroMId, "soldier_id", soldier));
            heroes.Add(W.D("hero_m_id", heroMId, "level", level));
            long had;
            soldiers.TryGetValue(soldier, out had);
            soldiers[soldier] = had + amount;
        }

        /// <summary>The raider takes the loot from the player's resources, as far as they go.</summary>
        static Dictionary<string, object> Loot(Player p, Dictionary<string, object> loot, object raider)
        {
            var taken = new Dictionary<string, object>();
            foreach (var r in resources)
            {
                long before = W.L(p.Possession[r]);
                p.Gain(r, -Math.Min(before, W.L(loot[r])));
                taken[r] = W.Changes(before, W.L(p.Possession[r]));
            }
            taken["person"] = raider;
            return taken;
        }

        /// <summary>
        /// A rival's army and what beating them brings: a tenth of each resource they hold.
        /// </summary>
        static Dictionary<string, object> RivalInfo(Player rival)
        {
            var have = rival.Possession;
            return W.D(
                "person", rival.Other(),
                "decks", rival.Decks,
                "heroes", rival.Heroes,
                "technologies", rival.Interior["unlocked_technologies"],
                "async_resource_reward", W.ResourceSet(W.L(have["food"]) / 10, W.L(have["wood"]) / 10, W.L(have["gold"]) / 10, W.L(have["stone"]) / 10));
        }

        /// <summary>A new start replaces an open battle, as campaign_start does.</summary>
        static Dictionary<string, object> AsyncStart(Request req)
        {
            var p = req.Player;
            int rivalId = req.Int("person_id");
            if (rivalId > 0)
            {
                Program.World.Require(rivalId);
            }
            p.Battle = W.D("kind", "async", "rival", rivalId, "npc", req.Int("battle_npc_id"), "map_id", req.Int("map_id"), "started_at", req.Now, "soldiers", TakeDeckSoldiers(p));
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D("decrease_soldiers", p.Battle["soldiers"], "objective_statistics", p.ObjectiveStatistic);
        }

        /// <summary>
        /// Ends the asynchronous battle: the damage ratio (sent in millionths, taken in percent) of the rival's reward is taken from the rival and
        /// given to the player; the finish reason tells the outcome, as the client decided it (the winning reasons are 1 to 5).
        /// </summary>
        static Dictionary<string, object> AsyncFinish(Request req)
        {
            var p = req.Player;
            if (p.Battle == null || (string)p.Battle["kind"] != "async")
            {
                throw new ApiError(5002, "no asynchronous battle going on");
            }
            var before = Snapshot(p);
            long ratio = Math.Max(0, Math.Min(100, req.Long("damage_ratio") / 10000));
            var rival = Program.World.Find(W.I(p.Battle["rival"]));
            if (rival != null)
            {
                var lost = new Dictionary<string, object>();
                foreach (var r in resources)
                {
                    long taken = W.L(rival.Possession[r]) / 10 * ratio / 100;
                    rival.Gain(r, -taken);
                    p.Gain(r, taken);
                    lost[r] = taken;
                }
                if (ratio > 0 && rival.AllianceId != null)
                {
                    Program.World.Revenges.Add(W.D("id", Program.World.NextId(), "alliance_id", rival.AllianceId, "victim_person_id", rival.Id,
                        "attacker_person_id", p.Id, "damage_ratio", ratio, "resource_set", lost, "soldiers", p.Battle["soldiers"], "created_at", req.Now, "finished", false));
                }
            }
            bool win = req.Int("finished_reason") <= 5;
            if (win)
            {
                p.AsyncWinCount++;
            }
            var tier = Tier(p, win, ratio);
            // Experience: the damage ratio.
            GainExp(p, (int)ratio);
            p.Battle = null;
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            var results = W.D("is_win", win, "damage_ratio", ratio, "finished_reason", req.Int("finished_reason"));
            foreach (var kv in tier)
            {
                results[kv.Key] = kv.Value;
            }
            return W.D(
                "async_battle_results", results,
                "battle_result_rewards", Rewards(p, before, (int)ratio));
        }

        /// <summary>
        /// The honour points, tier class and promotion counter after an asynchronous battle: a win brings a fifth of the
        /// damage ratio, a loss costs five. At its class's promotion point the player moves up to the next class
        /// (tier_classes_m by id), but in a gold class only after TIRE_GOLD_WIN_CONSECUTIVE_AMOUNT wins in a row there
        /// (the promotion counter, which a loss ends); at or under its demotion point, after a loss, down to the one before.
        /// </summary>
        static Dictionary<string, object> Tier(Player p, bool win, long ratio)
        {
            long points = W.L(p.Person["honor_points"]), classId = W.L(p.Person["tier_class_m_id"]);
            long counter = p.Person.ContainsKey("tier_promotion_counter") ? W.L(p.Person["tier_promotion_counter"]) : 0;
            var current = Program.Master.Query("SELECT promotion_point, demotion_point, tier_type FROM tier_classes_m WHERE id = @p0", classId).FirstOrDefault();
            var higher = Program.Master.Scalar("SELECT MIN(id) FROM tier_classes_m WHERE id > @p0", classId);
            var lower = Program.Master.Scalar("SELECT MAX(id) FROM tier_classes_m WHERE id < @p0", classId);
            // Gold is tier type 1: its wins count once the points stood at the promotion point before the battle.
            bool gold = current != null && W.I(current[2]) == 1;
            long streak = W.L(Program.Master.Scalar("SELECT constant_value FROM aoe_constant WHERE constant_key = @p0", "TIRE_GOLD_WIN_CONSECUTIVE_AMOUNT"));
            long newPoints = win ? points + ratio / 5 : Math.Max(0, points - 5), newClass = classId;
            long newCounter = win && gold && higher != DBNull.Value && points >= W.L(current[0]) ? counter + 1 : 0;
            if (current != null && win && higher != DBNull.Value && newPoints >= W.L(current[0]) && (!gold || newCounter >= streak))
            {
                newClass = W.L(higher);
                newCounter = 0;
            }
            else if (current != null && !win && lower != DBNull.Value && newPoints <= W.L(current[1]))
            {
                newClass = W.L(lower);
            }
            p.Person["honor_points"] = (int)newPoints;
            p.Person["tier_class_m_id"] = (int)newClass;
            p.Person["tier_promotion_counter"] = (int)newCounter;
            return W.D("honor_points", W.Changes(points, newPoints), "tire_class_m_id", W.Changes(classId, newClass),
                "tier_promotion_counter", W.Changes(counter, newCounter));
        }

        static Dictionary<string, object> CampaignFinish(Request req)
        {
            var p = req.Player;
            if (p.Battle == null || (string)p.Battle["kind"] != "campaign" || W.L(p.Battle["id"]) != req.Long("campaign_battle_id"))
            {
                throw new ApiError(1004, "no such campaign battle");
            }
            var before = Snapshot(p);
            var unlocked = new List<object>();
            int scenario = W.I(p.Battle["campaign_scenario_id"]);
            int difficulty = W.I(p.Battle["difficulty"]);
            bool win = req.Bool("is_win");
            var items = new List<object>();
            var heroes = new List<object>();
            if (win)
            {
                // The level's rewards: those of a first clear, or the others.
                bool first = !Cleared(p, scenario, difficulty);
                GrantRewards(p, Program.Master.Query("SELECT game_element_type, element_m_id, amount, rate FROM campaign_reward_m WHERE campaign_scenario_id = @p0 AND difficulty = @p1 AND is_first = @p2", scenario, difficulty, first ? 1 : 0), items, heroes, req.Now);
            }
            if (win && !Cleared(p, scenario, difficulty))
            {
                var status = W.D("campaign_scenario_id", scenario, "difficulty", difficulty);
                p.CampaignStatus.Add(status);
                unlocked.Add(status);
            }
            // Experience: fifty a step of difficulty for a win, ten for a loss.
            int exp = (win ? 50 : 10) * difficulty;
            GainExp(p, exp);
            p.Battle = null;
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            var rewards = Rewards(p, before, exp);
            rewards["item_rewards"] = items;
            rewards["hero_rewards"] = heroes;
            return W.D("battle_result_rewards", rewards, "unlocked_campaigns", unlocked);
        }

        /// <summary>
        /// Grants reward rows (type, element, amount, rate), each by its rate (millionths); the items and heroes granted
        /// are listed as the result shows them.
        /// </summary>
        static void GrantRewards(Player p, List<object[]> rows, List<object> items, List<object> heroes, long now)
        {
            foreach (var r in rows)
            {
                if (random.Next(1000000) >= W.I(r[3]))
                {
                    continue;
                }
                PlayerApi.Grant(p, W.I(r[0]), W.I(r[1]), W.I(r[2]), now);
                if (W.I(r[0]) == 10)
                {
                    items.Add(W.D("item_m_id", W.I(r[1]), "amount", W.I(r[2])));
                }
                else if (W.I(r[0]) == 30)
                {
                    heroes.Add(W.I(r[1]));
                }
            }
        }

        public static Dictionary<string, object> Snapshot(Player p)
        {
            var s = new Dictionary<string, object>(p.Possession);
            s["level"] = p.Person["level"];
            s["exp"] = p.Person["exp"];
            var civ = p.MainCivilization;
            s["civ_level"] = civ == null ? 1 : civ["level"];
            s["civ_exp"] = civ == null ? 0 : civ["level_exp"];
            var alliance = Program.World.Alliance(p.AllianceId);
            s["alliance_level"] = alliance == null ? -1 : alliance["level"];
            s["alliance_exp"] = alliance == null ? 0 : alliance["exp"];
            s["alliance_rank"] = alliance == null ? 0 : AllianceApi.Rank(alliance)["rank"];
            s["alliance_point"] = alliance == null ? 0 : alliance["current_alliance_point"];
            s["heroes"] = DeckHeroes(p).Select(m => PlayerApi.Hero(p, W.L(m["hero_id"]))).Where(h => h != null)
                .Select(h => (object)W.D("person_hero_id", h["id"], "exp", h["exp"], "level", h["level"])).ToList();
            return s;
        }

        /// <summary>
        /// What a battle changed for the player, from a snapshot taken before it.
        /// </summary>
        public static Dictionary<string, object> Rewards(Player p, Dictionary<string, object> before, int exp = 0)
        {
            var after = Snapshot(p);
            // Each hero of the deck, as it was and is: its experience and level.
            Func<string, List<object>> heroes = k => ((List<object>)after["heroes"]).Cast<Dictionary<string, object>>().Select(h =>
            {
                var was = ((List<object>)before["heroes"]).Cast<Dictionary<string, object>>().FirstOrDefault(b => W.L(b["person_hero_id"]) == W.L(h["person_hero_id"])) ?? h;
                return (object)W.D("person_hero_id", h["person_hero_id"], "before", W.L(was[k]), "after", W.L(h[k]));
            }).ToList();
            Func<string, Dictionary<string, object>> ch = k => W.Changes(W.L(before[k]), W.L(after[k]));
            Func<string, Dictionary<string, object>> ext = k => W.D("before", W.L(before[k]), "after", W.L(after[k]), "thrown", 0);
            return W.D(
                "person_level", ch("level"), "person_exp", ch("exp"),
                "civilization_level", ch("civ_level"), "civilization_exp", ch("civ_exp"),
                "alliance_level", ch("alliance_level"), "alliance_exp", ch("alliance_exp"),
                "hero_level", heroes("level"), "hero_exp", heroes("exp"),
                "food", ext("food"), "gold", ext("gold"), "wood", ext("wood"), "stone", ext("stone"),
                "money", ch("money"), "social_point", ch("social_point"),
                "civilization_point", W.L(after["obtained_civilization_point"]) - W.L(before["obtained_civilization_point"]),
                "alliance_point", ch("alliance_point"), "alliance_rank", ch("alliance_rank"),
                "technologies", new List<object>(), "limit_break_results", new List<object>(), "hero_rewards", new List<object>(),
                "item_rewards", new List<object>(), "resource_bonuses", new List<object>(),
                "reward_person_exp", exp, "reward_hero_exp", exp, "reward_alliance_exp", W.L(after["alliance_exp"]) - W.L(before["alliance_exp"]),
                "reward_civilization_exp", p.MainCivilization == null ? 0 : exp,
                "objective_statistics", p.ObjectiveStatistic, "repatriated_soldiers", new List<object>());
        }
    }
}
