// Stand-in for the game's server: alliances, their members, join applications, board, scouting, ranking and revenge.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class AllianceApi
    {
        static readonly Random random = new Random();
        // The resources by their game element type (1 to 4).
        static readonly string[] resources = { "food", "gold", "wood", "stone" };
        // The rows of a page of the alliance ranking, as the client pages it.
        const int RankingPageSize = 5;

        static World World
        {
            get { return Program.World; }
        }

        public static void Register()
        {
            Program.Route("alliance/get_alliance_info", Info);
            Program.Route("alliance/get_visitor_list", req => W.D(
                "alliance_member_list", Mine(req, false) == null ? new List<object>() : Members(Mine(req, false)),
                "person_visitors_info", Visitors(req.Player)));
            Program.Route("alliance/treasure_request", req =>
            {
                req.Player.LastTreasureRequestAt = req.Now;
                // The visitor asked goes exploring for a minute.
                var visitor = req.Player.Footprints.Cast<Dictionary<string, object>>().First(f => W.I(f["person_id"]) == req.Int("target_person_id"));
                visitor["explore_end"] = req.Now + 60;
                return W.D("person_visitors_info", Visitors(req.Player));
            });
            Program.Route("alliance/receive_treasure", req =>
            {
                var p = req.Player;
                var from = p.Footprints.Cast<Dictionary<string, object>>().FirstOrDefault(f => W.I(f["person_id"]) == req.Int("target_person_id") && f.ContainsKey("explore_end"));
                var found = new List<object>();
                bool success = false;
                if (from != null)
                {
                    from.Remove("explore_end");
                    // The search succeeds at EXPLORE_BASE_RATE (millionths), a friend's more often by EXPLORE_BE_FRIEND_AT_RATE; it
                    // always brings a social point and, when it succeeds, EXPLORE_AMOUNT_RATE of one of the player's resources.
                    int rate = DeckApi.Constant("EXPLORE_BASE_RATE") + (p.Friends.Contains(req.Int("target_person_id")) ? DeckApi.Constant("EXPLORE_BE_FRIEND_AT_RATE") : 0);
                    success = random.Next(1000000) < rate;
                    found.Add(PlayerApi.AddReward(p, 5, 0, 1, 0, req.Now));
                    if (success)
                    {
                        int kind = random.Next(resources.Length);
                        found.Add(PlayerApi.AddReward(p, kind + 1, 0, (int)(W.L(p.Possession[resources[kind]]) * DeckApi.Constant("EXPLORE_AMOUNT_RATE") / 1000000), 0, req.Now));
                    }
                }
                var visitor = World.Find(req.Int("target_person_id"));
                return W.D("person_visitors_info", Visitors(p), "possession", p.Possession, "is_success", success,
                    "target_person", visitor == null ? null : visitor.Other(), "new_rewards", found);
            });
            Program.Route("alliance/get_other_alliance_info", req => W.D("alliance", Other(Find(req.Long("target_alliance_id")))));
            Program.Route("alliance/get_other_alliance_member", req => W.D("member_list", Members(Find(req.Long("target_alliance_id")))));
            Program.Route("alliance/establish_alliance", Establish);
            Program.Route("alliance/dissolve_alliance", req =>
            {
                var a = Mine(req, true);
                Master(req, a);
                foreach (var m in MemberPlayers(a))
                {
                    m.AllianceId = null;
                }
                World.Alliances.Remove(a);
                World.JoinApplications.RemoveAll(j => W.L(j["alliance_id"]) == W.L(a["id"]));
                return null;
            });
            Program.Route("alliance/alliance_configuration", req =>
            {
                var a = Mine(req, true);
                Master(req, a);
                if (req.Form.ContainsKey("alliance_name") && req.Str("alliance_name") != (string)a["name"])
                {
                    a["name"] = req.Str("alliance_name");
                    a["name_changed_at"] = req.Now;
                }
                Copy(req, a, "auto_join", "public_comment", "alliance_emblem_m_id", "country_m_id");
                return W.D("alliance", Private(a));
            });
            Program.Route("alliance/send_join_application", SendApplication);
            Program.Route("alliance/accept_join_application", req =>
            {
                var a = Mine(req, true);
                var app = Application(a, req.Int("applicant_id"));
                var applicant = World.Require(req.Int("applicant_id"));
                Join(applicant, a, req.Now);
                return W.D("new_member", Member(applicant));
            });
            Program.Route("alliance/reject_join_application", req =>
            {
                var a = Mine(req, true);
                var app = Application(a, req.Int("applicant_id"));
                World.JoinApplications.Remove(app);
                World.Require(req.Int("applicant_id")).JoinApplicationAllianceId = null;
                return null;
            });
            Program.Route("alliance/withdraw_join_application", req =>
            {
                World.JoinApplications.RemoveAll(j => W.I(j["person_id"]) == req.Player.Id);
                req.Player.JoinApplicationAllianceId = null;
                return null;
            });
            Program.Route("alliance/leave_alliance", req =>
            {
                var a = Mine(req, true);
                if (W.I(a["master_person_id"]) == req.Player.Id)
                {
                    throw new ApiError(6114, "the master can not leave");
                }
                req.Player.AllianceId = null;
                return null;
            });
            Program.Route("alliance/expel_alliance_member", req =>
            {
                var a = Mine(req, true);
                Master(req, a);
                var target = World.Require(req.Int("target_person_id"));
                if (target.AllianceId != req.Player.AllianceId || target == req.Player)
                {
                    throw new ApiError(6120, "not a member");
                }
                target.AllianceId = null;
                return W.D("member_list", Members(a));
            });
            Program.Route("alliance/get_alliance_join_application_list", req => W.D("join_application_list", Applications(Mine(req, true))));
            Program.Route("alliance/transfer_leadership", req =>
            {
                var a = Mine(req, true);
                Master(req, a);
                var target = World.Require(req.Int("target_person_id"));
                if (target.AllianceId != req.Player.AllianceId)
                {
                    throw new ApiError(6116, "not a member");
                }
                a["master_person_id"] = target.Id;
                return W.D("new_master", Member(target));
            });
            Program.Route("alliance/contribute_to_alliance", Contribute);
            Program.Route("alliance/alliance_scout_configuration", req =>
            {
                var a = Mine(req, true);
                Master(req, a);
                if (!req.Bool("is_scouting") && (bool)a["is_scouting"])
                {
                    a["last_scout_closed_at"] = req.Now;
                }
                Copy(req, a, "is_scouting", "play_style", "play_motivation", "scout_comment");
                return W.D("alliance", Private(a));
            });
            Program.Route("alliance/get_next_alliance_scout_board", req =>
            {
                var list = World.Alliances.Where(a => (bool)a["is_scouting"] && W.L(a["id"]) > req.Long("scout_id"));
                if (req.Int("play_style") != 0)
                {
                    list = list.Where(a => W.I(a["play_style"]) == req.Int("play_style"));
                }
                if (req.Int("play_motivation") != 0)
                {
                    list = list.Where(a => W.I(a["play_motivation"]) == req.Int("play_motivation"));
                }
                if (req.Form.ContainsKey("auto_join"))
                {
                    list = list.Where(a => (bool)a["auto_join"] == req.Bool("auto_join"));
                }
                return W.D("alliance_scout_board", list.Take(20).Select(a => (object)Scout(a)).ToList());
            });
            Program.Route("alliance/get_alliance_scout_by_alliance_name", req => W.D("alliance_scout_board",
                World.Alliances.Where(a => ((string)a["name"]).Contains(req.Str("alliance_name")) && W.L(a["id"]) > req.Long("scout_id"))
                    .Take(20).Select(a => (object)Scout(a)).ToList()));
            Program.Route("alliance/get_next_bbs_message_list", req => Board(Mine(req, true), req.Long("message_id")));
            Program.Route("alliance/send_bbs_message", req =>
            {
                var a = Mine(req, true);
                var p = req.Player;
                bool assist = req.Int("game_element_type") != 0 || req.Int("activity_id") != 0 && req.Str("message") == "";
                World.BbsMessages.Add(W.D("id", World.NextId(), "alliance_id", a["id"], "person_id", p.Id, "message", req.Str("message"),
                    "activity_id", req.Int("activity_id"), "game_element_type", req.Int("game_element_type"), "sent_at", req.Now,
                    "is_assist_request", assist, "assisted_person_ids", new List<object>()));
                if (assist)
                {
                    p.LastAssistRequestAt = req.Now;
                }
                MiscApi.Achieve(req, req.Ids("objective_ids"));
                var reply = Board(a, 0);
                reply["objective_statistics"] = p.ObjectiveStatistic;
                return reply;
            });
            Program.Route("alliance/delete_bbs_message", req =>
            {
                var a = Mine(req, true);
                var m = World.BbsMessages.FirstOrDefault(x => W.L(x["id"]) == req.Long("message_id") && W.L(x["alliance_id"]) == W.L(a["id"]));
                if (m == null)
                {
                    throw new ApiError(6123, "no such message");
                }
                if (W.I(m["person_id"]) != req.Player.Id && W.I(a["master_person_id"]) != req.Player.Id)
                {
                    throw new ApiError(6102, "not yours to delete");
                }
                World.BbsMessages.Remove(m);
                return Board(a, 0);
            });
            Program.Route("alliance/assist_alliance_member", Assist);
            Program.Route("alliance/get_alliance_ranking_list", req =>
            {
                var ranked = Ranked();
                return W.D("alliance_list", ranked.Skip(Math.Max(0, req.Int("start") - 1)).Take(Math.Max(1, req.Int("page_count", 20)) * RankingPageSize).Select(a => (object)Other(a)).ToList(),
                    "total_count", ranked.Count);
            });
            Program.Route("alliance/get_my_alliance_ranking_list", req =>
            {
                var ranked = Ranked();
                var mine = Mine(req, false);
                int at = mine == null ? 0 : ranked.IndexOf(mine);
                int count = Math.Max(1, req.Int("page_count", 20)) * RankingPageSize;
                // From the page padding_page pages before the own alliance's page.
                int start = Math.Max(0, at / RankingPageSize - req.Int("padding_page")) * RankingPageSize;
                return W.D("alliance", mine == null ? null : Private(mine), "member_list", mine == null ? new List<object>() : Members(mine),
                    "my_join_application", JoinApplicationWithAlliance(req.Player),
                    "alliance_list", ranked.Skip(start).Take(count).Select(a => (object)Other(a)).ToList(), "total_count", ranked.Count);
            });
            Program.Route("alliance/get_revenge_list", req => W.D("revenge_list", Revenges(Mine(req, true)).Cast<object>().ToList()));
            Program.Route("alliance/revenge_info", req =>
            {
                // The attacker's army, as the raid's, with the soldiers its attack took, and the resources the attack took.
                var r = Revenge(req);
                var attacker = World.Require(W.I(r["attacker_person_id"]));
                var army = BattleApi.Army(attacker);
                var soldiers = ((List<object>)r["soldiers"]).Cast<Dictionary<string, object>>().GroupBy(s => W.I(s["battle_soldier_m_id"]))
                    .Select(g => (object)W.D("battle_soldier_m_id", g.Key, "amount", g.Sum(s => W.L(s["amount"])))).ToList();
                return W.D("alliance_revenge", W.D("as_other_person", attacker.Other(), "rival_deck_heroes", army["battle_rob_deck_heroes"],
                    "rival_heroes", army["battle_rob_heroes"], "rival_technologies", army["battle_rob_technologies"],
                    "rival_battle_decrease_soldier", W.D("battle_decrease_soldiers", soldiers), "resource_set", r["resource_set"]));
            });
            Program.Route("alliance/revenge_start", req =>
            {
                var r = Revenge(req);
                if ((bool)r["finished"])
                {
                    throw new ApiError(6130, "revenge is over");
                }
                req.Player.Battle = W.D("kind", "revenge", "revenge_id", r["id"], "started_at", req.Now);
                r["challenge_person_id"] = req.Player.Id;
                return W.D("alliance_revenge", r, "decrease_soldiers", BattleApi.TakeDeckSoldiers(req.Player));
            });
            Program.Route("alliance/revenge_finish", req =>
            {
                var r = Revenge(req);
                var before = BattleApi.Snapshot(req.Player);
                // The finish reason tells the outcome (the winning reasons are 1 to 5): the damage ratio is always sent whole.
                if (req.Int("finished_reason") <= 5)
                {
                    // A won revenge brings back what the attack took.
                    r["finished"] = true;
                    r["finished_by_person_id"] = req.Player.Id;
                    foreach (var kv in (Dictionary<string, object>)r["resource_set"])
                    {
                        req.Player.Gain(kv.Key, W.L(kv.Value));
                    }
                }
                r.Remove("challenge_person_id");
                req.Player.Battle = null;
                MiscApi.Achieve(req, req.Ids("objective_ids"));
                return W.D("revenge_result", BattleApi.Rewards(req.Player, before));
            });
        }

        static Dictionary<string, object> Find(long id)
        {
            var a = World.Alliance(id);
            if (a == null)
            {
                throw new ApiError(6111, "no such alliance");
            }
            return a;
        }

        static Dictionary<string, object> Mine(Request req, bool required)
        {
            var a = World.Alliance(req.Player.AllianceId);
            if (a == null && required)
            {
                throw new ApiError(6101, "not in an alliance");
            }
            return a;
        }

        static void Master(Request req, Dictionary<string, object> a)
        {
            if (W.I(a["master_person_id"]) != req.Player.Id)
            {
                throw new ApiError(6102, "not the master of the alliance");
            }
        }

        static void Copy(Request req, Dictionary<string, object> a, params string[] keys)
        {
            foreach (var k in keys.Where(req.Form.ContainsKey))
            {
                object old = a.ContainsKey(k) ? a[k] : null;
                a[k] = old is bool ? (object)req.Bool(k) : old is string ? (object)req.Str(k) : req.Int(k);
            }
        }

        static IEnumerable<Player> MemberPlayers(Dictionary<string, object> a)
        {
            return World.Players.Where(p => p.AllianceId == W.L(a["id"]));
        }

        static int MaxMember(int level)
        {
            if (Program.Master.TableExists("alliance_level_m"))
            {
                object v = Program.Master.Scalar("SELECT max_member FROM alliance_level_m WHERE level = @p0", level);
                if (v != null)
                {
                    return Convert.ToInt32(v);
                }
            }
            return 30;
        }

        static List<Dictionary<string, object>> Ranked()
        {
            return World.Alliances.OrderByDescending(a => W.L(a["total_alliance_point"])).ThenBy(a => W.L(a["id"])).ToList();
        }

        public static Dictionary<string, object> Rank(Dictionary<string, object> a)
        {
            int at = Ranked().IndexOf(a);
            return W.D("rank", at + 1, "offset", at + 1, "alliance_id", a["id"], "total_alliance_point", a["total_alliance_point"]);
        }

        /// <summary>
        /// The alliance as its own members see it.
        /// </summary>
        public static Dictionary<string, object> Private(Dictionary<string, object> a)
        {
            var d = Other(a);
            foreach (var k in new[] { "emblems", "current_alliance_point", "last_scout_closed_at", "name_changed_at", "exp" })
            {
                d[k] = a[k];
            }
            return d;
        }

        /// <summary>
        /// The alliance as anyone sees it.
        /// </summary>
        public static Dictionary<string, object> Other(Dictionary<string, object> a)
        {
            var master = World.Find(W.I(a["master_person_id"]));
            int level = W.I(a["level"]);
            return W.D(
                "id", a["id"], "name", a["name"], "level", level, "max_member", MaxMember(level),
                "master_person", master == null ? null : master.Other(), "alliance_emblem_m_id", a["alliance_emblem_m_id"],
                "country_m_id", a["country_m_id"], "total_alliance_point", a["total_alliance_point"],
                "public_comment", a["public_comment"], "auto_join", a["auto_join"], "ranking", Rank(a),
                "member_count", MemberPlayers(a).Count(), "play_style", a["play_style"], "play_motivation", a["play_motivation"],
                "scout_comment", a["scout_comment"], "is_scouting", a["is_scouting"]);
        }

        static Dictionary<string, object> Scout(Dictionary<string, object> a)
        {
            var d = Other(a);
            d["scout_id"] = a["id"];
            d["alliance"] = Other(a);
            return d;
        }

        static Dictionary<string, object> Member(Player p)
        {
            return W.D("person", p.Other(), "person_id", p.Id, "alliance_id", p.AllianceId,
                "joined_at", p.Person.ContainsKey("alliance_joined_at") ? p.Person["alliance_joined_at"] : 0L,
                "last_assist_requested_at", p.LastAssistRequestAt,
                "member_assist_count", World.BbsMessages.Count(m => ((List<object>)m["assisted_person_ids"]).Any(x => W.I(x) == p.Id)),
                "member_assisted_count", World.BbsMessages.Where(m => W.I(m["person_id"]) == p.Id).Sum(m => ((List<object>)m["assisted_person_ids"]).Count),
                "contributed_food", Contributed(p, "food"), "contributed_wood", Contributed(p, "wood"), "contributed_stone", Contributed(p, "stone"),
                "contributed_gold", Contributed(p, "gold"), "contributed_alliance_point", Contributed(p, "alliance_point"));
        }

        static long Contributed(Player p, string what)
        {
            return p.Person.ContainsKey("contributed_" + what) ? W.L(p.Person["contributed_" + what]) : 0;
        }

        public static List<object> Members(Dictionary<string, object> a)
        {
            return MemberPlayers(a).Select(p => (object)Member(p)).ToList();
        }

        static void Join(Player p, Dictionary<string, object> a, long now)
        {
            if (MemberPlayers(a).Count() >= MaxMember(W.I(a["level"])))
            {
                throw new ApiError(6110, "the alliance is full");
            }
            p.AllianceId = W.L(a["id"]);
            p.Person["alliance_joined_at"] = now;
            // What a member gave is counted in the alliance it gave to.
            foreach (var k in p.Person.Keys.Where(k => k.StartsWith("contributed_")).ToList())
            {
                p.Person.Remove(k);
            }
            p.JoinApplicationAllianceId = null;
            World.JoinApplications.RemoveAll(j => W.I(j["person_id"]) == p.Id);
        }

        static Dictionary<string, object> Establish(Request req)
        {
            var p = req.Player;
            if (p.AllianceId != null)
            {
                throw new ApiError(6124, "already in an alliance");
            }
            var a = W.D("id", World.NextId(), "name", req.Str("alliance_name"), "level", 1, "exp", 0, "master_person_id", p.Id,
                "alliance_emblem_m_id", 0, "emblems", new List<object>(), "country_m_id", req.Int("country_m_id"),
                "current_alliance_point", 0, "total_alliance_point", 0, "public_comment", req.Str("public_comment"),
                "auto_join", req.Bool("auto_join"), "is_scouting", req.Bool("is_scouting"), "play_style", req.Int("play_style"),
                "play_motivation", req.Int("play_motivation"), "scout_comment", req.Str("scout_comment"),
                "last_scout_closed_at", 0L, "name_changed_at", 0L);
            if (Program.Master.TableExists("alliance_emblem_m"))
            {
                var first = Program.Master.Scalar("SELECT id FROM alliance_emblem_m WHERE alliance_level <= 1 ORDER BY id LIMIT 1");
                if (first != null)
                {
                    a["alliance_emblem_m_id"] = Convert.ToInt32(first);
                    ((List<object>)a["emblems"]).Add(Convert.ToInt32(first));
                }
            }
            World.Alliances.Add(a);
            Join(p, a, req.Now);
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D("alliance", Private(a), "member_list", Members(a), "objective_statistics", p.ObjectiveStatistic);
        }

        static Dictionary<string, object> SendApplication(Request req)
        {
            var p = req.Player;
            var a = Find(req.Long("to_alliance_id"));
            if (p.AllianceId != null)
            {
                throw new ApiError(6124, "already in an alliance");
            }
            if ((bool)a["auto_join"])
            {
                Join(p, a, req.Now);
                return W.D("application", null, "alliance", Private(a), "member_list", Members(a));
            }
            World.JoinApplications.RemoveAll(j => W.I(j["person_id"]) == p.Id);
            var app = W.D("id", World.NextId(), "alliance_id", a["id"], "person_id", p.Id, "sent_at", req.Now);
            World.JoinApplications.Add(app);
            p.JoinApplicationAllianceId = W.L(a["id"]);
            return W.D("application", JoinApplicationWithAlliance(p));
        }

        static Dictionary<string, object> Application(Dictionary<string, object> a, int applicant)
        {
            var app = World.JoinApplications.FirstOrDefault(j => W.L(j["alliance_id"]) == W.L(a["id"]) && W.I(j["person_id"]) == applicant);
            if (app == null)
            {
                throw new ApiError(6122, "no such application");
            }
            return app;
        }

        static List<object> Applications(Dictionary<string, object> a)
        {
            return World.JoinApplications.Where(j => W.L(j["alliance_id"]) == W.L(a["id"]))
                .Select(j =>
                {
                    var d = new Dictionary<string, object>(j);
                    var applicant = World.Find(W.I(j["person_id"]));
                    d["person"] = applicant == null ? null : applicant.Other();
                    return (object)d;
                }).ToList();
        }

        public static Dictionary<string, object> JoinApplicationWithAlliance(Player p)
        {
            var app = World.JoinApplications.FirstOrDefault(j => W.I(j["person_id"]) == p.Id);
            var a = app == null ? null : World.Alliance(W.L(app["alliance_id"]));
            if (a == null)
            {
                return null;
            }
            var d = new Dictionary<string, object>(app);
            d["alliance"] = Other(a);
            d["target_alliance"] = d["alliance"];
            return d;
        }

        static Dictionary<string, object> Info(Request req)
        {
            var p = req.Player;
            var a = Mine(req, false);
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            long readId = req.Long("alliance_read_revenge_id");
            return W.D(
                "alliance", a == null ? null : Private(a),
                "member_list", a == null ? new List<object>() : Members(a),
                "join_application_list", a == null ? new List<object>() : Applications(a),
                "my_join_application", JoinApplicationWithAlliance(p),
                "alliance_new_revenge_count", a == null ? 0 : Revenges(a).Count(r => W.L(((Dictionary<string, object>)r["revenge"])["id"]) > readId),
                "objective_statistics", p.ObjectiveStatistic);
        }

        static Dictionary<string, object> Contribute(Request req)
        {
            var p = req.Player;
            var a = Mine(req, true);
            long total = 0;
            foreach (var r in new[] { "food", "wood", "gold", "stone" })
            {
                long amount = req.Long(r);
                if (amount < 0 || !p.Pay(r, amount))
                {
                    throw new ApiError(1004, "not enough " + r);
                }
                // Each resource brings points by the proportion of the master data, as the client reckons them.
                long points = amount / Convert.ToInt64(Program.Master.Scalar("SELECT constant_value FROM aoe_constant WHERE constant_key = @p0",
                    "RESOURCE_CONTRIBUTION_" + r.ToUpperInvariant() + "_PROPORTION"));
                p.Person["contributed_" + r] = Contributed(p, r) + amount;
                p.Person["contributed_alliance_point"] = Contributed(p, "alliance_point") + points;
                total += points;
            }
            GainExp(a, total);
            a["current_alliance_point"] = W.L(a["current_alliance_point"]) + total;
            a["total_alliance_point"] = W.L(a["total_alliance_point"]) + total;
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D("alliance", Private(a), "member_list", Members(a), "objective_statistics", p.ObjectiveStatistic, "possession", p.Possession);
        }

        /// <summary>The alliance gains experience, and the level that alliance_level_m gives it.</summary>
        public static void GainExp(Dictionary<string, object> a, long exp)
        {
            a["exp"] = W.L(a["exp"]) + exp;
            if (Program.Master.TableExists("alliance_level_m"))
            {
                var next = Program.Master.Scalar("SELECT MAX(level) FROM alliance_level_m WHERE need_exp <= @p0", W.L(a["exp"]));
                if (next != null && next != DBNull.Value && Convert.ToInt32(next) > W.I(a["level"]))
                {
                    a["level"] = Convert.ToInt32(next);
                }
            }
        }

        static Dictionary<string, object> Board(Dictionary<string, object> a, long beforeId)
        {
            var messages = World.BbsMessages.Where(m => W.L(m["alliance_id"]) == W.L(a["id"]) && (beforeId == 0 || W.L(m["id"]) < beforeId))
                .OrderByDescending(m => W.L(m["id"])).Take(30).Select(m =>
                {
                    var d = new Dictionary<string, object>(m);
                    var author = World.Find(W.I(m["person_id"]));
                    d["person"] = author == null ? null : author.Other();
                    return d;
                }).ToList();
            return W.D("message_list", messages.Cast<object>().ToList(), "assist_list", messages.Where(m => (bool)m["is_assist_request"]).Cast<object>().ToList());
        }

        static Dictionary<string, object> Assist(Request req)
        {
            var a = Mine(req, true);
            var p = req.Player;
            var m = World.BbsMessages.FirstOrDefault(x => W.L(x["id"]) == req.Long("message_id") && W.L(x["alliance_id"]) == W.L(a["id"]));
            if (m == null || !(bool)m["is_assist_request"])
            {
                throw new ApiError(6118, "no such assist request");
            }
            var assisted = (List<object>)m["assisted_person_ids"];
            if (assisted.Any(x => W.I(x) == p.Id) || W.I(m["person_id"]) == p.Id)
            {
                throw new ApiError(6119, "already assisted");
            }
            // The helper sends ALLIANCE_MEMBER_ASSIST_RESOURCE of the resource asked for to the member who asked.
            var resource = resources[W.I(m["game_element_type"]) - 1];
            int amount = DeckApi.Constant("ALLIANCE_MEMBER_ASSIST_RESOURCE");
            if (!p.Pay(resource, amount))
            {
                throw new ApiError(1004, "not enough " + resource);
            }
            World.Find(W.I(m["person_id"]))?.Gain(resource, amount);
            assisted.Add(p.Id);
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            var reply = Board(a, 0);
            reply["objective_statistics"] = p.ObjectiveStatistic;
            reply["possession"] = p.Possession;
            return reply;
        }

        static Dictionary<string, object> Visitors(Player p)
        {
            return W.D("visitors", p.Footprints.Cast<Dictionary<string, object>>().Take(20).Select(f =>
            {
                var d = new Dictionary<string, object>(f);
                var v = World.Find(W.I(f["person_id"]));
                d["target_person"] = v == null ? null : v.Other();
                return (object)d;
            }).ToList(), "last_treasure_requested_at", p.LastTreasureRequestAt);
        }

        static IEnumerable<Dictionary<string, object>> Revenges(Dictionary<string, object> a)
        {
            return World.Revenges.Where(r => W.L(r["alliance_id"]) == W.L(a["id"])).Select(RevengeView);
        }

        /// <summary>
        /// A row of the revenge list: the revenge (open for a day after the attack, in battle while a member fights it, won
        /// once one has), the attacker and its alliance, and the member who fights or won it.
        /// </summary>
        static Dictionary<string, object> RevengeView(Dictionary<string, object> r)
        {
            var attacker = World.Find(W.I(r["attacker_person_id"]));
            var challenger = World.Find(W.I(r.ContainsKey("finished_by_person_id") ? r["finished_by_person_id"] : r.ContainsKey("challenge_person_id") ? r["challenge_person_id"] : null));
            var alliance = attacker == null ? null : World.Alliance(attacker.AllianceId);
            int status = (bool)r["finished"] ? 3 : r.ContainsKey("challenge_person_id") ? 2 : 1;
            return W.D("revenge", W.D("id", r["id"], "revenge_status", status, "expired_at", W.L(r["created_at"]) + 86400),
                "rival_person", attacker == null ? null : attacker.Other(), "rival_alliance", alliance == null ? null : Other(alliance),
                "challenge_person", challenger == null ? null : challenger.Other());
        }

        static Dictionary<string, object> Revenge(Request req)
        {
            var a = Mine(req, true);
            var r = World.Revenges.FirstOrDefault(x => W.L(x["id"]) == req.Long("revenge_id") && W.L(x["alliance_id"]) == W.L(a["id"]));
            if (r == null)
            {
                throw new ApiError(6130, "no such revenge");
            }
            return r;
        }
    }
}
