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
            Program.Route("battle/rival_info", req => RivalInfo(Program.World.Require(req.Int("person_id"))));
            Program.Route("battle/async_start", AsyncStart);
            Program.Route("battle/async_finish", AsyncFinish);
            Program.Route("battle/campaign_start", req =>
            {
                var p = req.Player;
                p.Battle = W.D("kind", "campaign", "id", Program.World.NextId(), "campaign_scenario_id", req.Int("campaign_scenario_id"), "difficulty", req.Int("difficulty"), "started_at", req.Now);
                return W.D("campaign_battle_id", p.Battle["id"], "decrease_soldiers", Sortied(p));
            });
            Program.Route("battle/campaign_finish", CampaignFinish);
            Program.Route("battle_rob/battle_rob_info", req => W.D("battle_rob_info", null));
            Program.Route("battle_rob/start_intercept", req =>
            {
                req.Player.Battle = W.D("kind", "rob", "started_at", req.Now);
                return W.D("decrease_soldiers", new List<object>());
            });
            Program.Route("battle_rob/finish", req =>
            {
                var before = Snapshot(req.Player);
                req.Player.Battle = null;
                MiscApi.Achieve(req, req.Ids("objective_ids"));
                return W.D("looted", null, "battle_result_rewards", Rewards(req.Player, before));
            });
        }

        static Dictionary<string, object> WorldMap(Request req)
        {
            var p = req.Player;
            var rivals = Program.World.Players.Where(x => x != p && x.Decks.Count > 0).ToList();
            if (req.Bool("change_flag") || !p.Person.ContainsKey("world_map_rival_ids"))
            {
                p.Person["matching_changed_counter"] = W.I(p.Person["matching_changed_counter"]) + (req.Bool("change_flag") ? 1 : 0);
                p.Person["world_map_rival_ids"] = rivals.OrderBy(x => random.Next()).Take(5).Select(x => (object)x.Id).ToList();
            }
            var chosen = ((List<object>)p.Person["world_map_rival_ids"]).Select(id => Program.World.Find(W.I(id))).Where(x => x != null);
            return W.D(
                "campaign_status", p.CampaignStatus,
                "matching_change_cost", 0,
                "person_world_map_treasures", p.WorldMapTreasures,
                "possession", p.Possession,
                "world_map_rivals", chosen.Select(x => (object)W.D("person_id", x.Id, "person", x.Other())).ToList());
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

        static Dictionary<string, object> AsyncStart(Request req)
        {
            var p = req.Player;
            if (p.Battle != null && (string)p.Battle["kind"] == "async" && W.L(p.Battle["started_at"]) > req.Now - 600)
            {
                throw new ApiError(5003, "an asynchronous battle is already going on");
            }
            int rivalId = req.Int("person_id");
            if (rivalId != 0)
            {
                Program.World.Require(rivalId);
            }
            p.Battle = W.D("kind", "async", "rival", rivalId, "npc", req.Int("battle_npc_id"), "map_id", req.Int("map_id"), "started_at", req.Now);
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D("decrease_soldiers", Sortied(p), "objective_statistics", p.ObjectiveStatistic);
        }

        /// <summary>
        /// Ends the asynchronous battle: the damage ratio (percent) of the rival's reward is taken from the rival and
        /// given to the player; half or more counts as a win.
        /// </summary>
        static Dictionary<string, object> AsyncFinish(Request req)
        {
            var p = req.Player;
            if (p.Battle == null || (string)p.Battle["kind"] != "async")
            {
                throw new ApiError(5002, "no asynchronous battle going on");
            }
            var before = Snapshot(p);
            long ratio = Math.Max(0, Math.Min(100, req.Long("damage_ratio")));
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
                        "attacker_person_id", p.Id, "damage_ratio", ratio, "resource_set", lost, "created_at", req.Now, "finished", false));
                }
            }
            if (ratio >= 50)
            {
                p.AsyncWinCount++;
                p.Person["honor_points"] = W.I(p.Person["honor_points"]) + 1;
            }
            p.Battle = null;
            Sortie(req);
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D(
                "async_battle_results", W.D("is_win", ratio >= 50, "damage_ratio", ratio, "finished_reason", req.Int("finished_reason")),
                "battle_result_rewards", Rewards(p, before));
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
            if (req.Bool("is_win") && !p.CampaignStatus.Cast<Dictionary<string, object>>().Any(c => W.I(c["campaign_scenario_id"]) == scenario && W.I(c["difficulty"]) == difficulty))
            {
                var status = W.D("campaign_scenario_id", scenario, "difficulty", difficulty);
                p.CampaignStatus.Add(status);
                unlocked.Add(status);
            }
            p.Battle = null;
            Sortie(req);
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D("battle_result_rewards", Rewards(p, before), "unlocked_campaigns", unlocked);
        }

        /// <summary>The soldiers that the player's last battle reports it sent out, which the next start takes from the stock.</summary>
        static readonly Dictionary<Player, List<object>> sortied = new Dictionary<Player, List<object>>();

        static void Sortie(Request req)
        {
            sortied[req.Player] = ((List<object>)req.JsonField("sortie_soldiers") ?? new List<object>()).Select(s => (Dictionary<string, object>)Json.Read((string)s)).Select(s => (object)W.D("battle_soldier_m_id", s["battle_soldier_m_id"], "amount", s["amount"])).ToList();
        }

        static List<object> Sortied(Player p)
        {
            List<object> soldiers;
            sortied.TryGetValue(p, out soldiers);
            sortied.Remove(p);
            return soldiers ?? new List<object>();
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
            s["alliance_level"] = alliance == null ? 0 : alliance["level"];
            s["alliance_point"] = alliance == null ? 0 : alliance["current_alliance_point"];
            return s;
        }

        /// <summary>
        /// What a battle changed for the player, from a snapshot taken before it.
        /// </summary>
        public static Dictionary<string, object> Rewards(Player p, Dictionary<string, object> before)
        {
            var after = Snapshot(p);
            Func<string, Dictionary<string, object>> ch = k => W.Changes(W.L(before[k]), W.L(after[k]));
            Func<string, Dictionary<string, object>> ext = k => W.D("before", W.L(before[k]), "after", W.L(after[k]), "thrown", 0);
            return W.D(
                "person_level", ch("level"), "person_exp", ch("exp"),
                "civilization_level", ch("civ_level"), "civilization_exp", ch("civ_exp"),
                "alliance_level", ch("alliance_level"), "alliance_exp", W.Changes(0, 0),
                "hero_level", new List<object>(), "hero_exp", new List<object>(),
                "food", ext("food"), "gold", ext("gold"), "wood", ext("wood"), "stone", ext("stone"),
                "money", ch("money"), "social_point", ch("social_point"),
                "civilization_point", 0, "alliance_point", ch("alliance_point"), "alliance_rank", W.Changes(0, 0),
                "technologies", new List<object>(), "limit_break_results", new List<object>(), "hero_rewards", new List<object>(),
                "item_rewards", new List<object>(), "resource_bonuses", new List<object>(),
                "reward_person_exp", 0, "reward_hero_exp", 0, "reward_alliance_exp", 0, "reward_civilization_exp", 0,
                "objective_statistics", p.ObjectiveStatistic, "repatriated_soldiers", new List<object>());
        }
    }
}
