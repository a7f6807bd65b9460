// Stand-in for the game's server: news, objectives, the secret box, the shop (paid purchases answer unpaid).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class MiscApi
    {
        const int PurchaseFailure = 1021;
        static readonly Random random = new Random();

        /// <summary>
        /// The news that the operators post: none, or those of the file the server is started with.
        /// </summary>
        static readonly List<Dictionary<string, object>> news = new List<Dictionary<string, object>>();
        static readonly List<Dictionary<string, object>> specialNews = new List<Dictionary<string, object>>();

        /// <summary>
        /// newsFile, where given, is a JSON object whose "special_news" (login news) and "operation_news"
        /// (information) lists hold news as the replies carry them.
        /// </summary>
        public static void Register(string newsFile)
        {
            if (newsFile != null)
            {
                var posted = (Dictionary<string, object>)Json.Read(System.IO.File.ReadAllText(newsFile));
                foreach (var list in new[] { "special_news", "operation_news" }.Where(posted.ContainsKey))
                {
                    (list == "special_news" ? specialNews : news).AddRange(((List<object>)posted[list]).Cast<Dictionary<string, object>>());
                }
            }
            Program.Route("login_news/get_all", req => W.D("special_news", SpecialNews()));
            Program.Route("information/get_all", req => InformationPage(req.Player, 0, 0));
            Program.Route("information/get_next_page", req => InformationPage(req.Player, req.Int("information_category"), req.Long("information_from_id")));
            Program.Route("information/read", req =>
            {
                foreach (long id in req.Form.ContainsKey("operation_news_ids") ? req.Ids("operation_news_ids") : new List<long>())
                {
                    req.Player.ReadNews.Add(id);
                }
                if (req.Long("information_from_id") > 0)
                {
                    foreach (var n in Informations().Where(n => W.L(n["id"]) <= req.Long("information_from_id")))
                    {
                        req.Player.ReadNews.Add(W.L(n["id"]));
                    }
                }
                return null;
            });
            Program.Route("information/maintenance_news_read", req =>
            {
                req.Player.ReadMaintenanceNotices.Add(req.Long("operation_news_id") + ":" + req.Int("news_type"));
                return null;
            });
            Program.Route("objective/achieve_objectives", req =>
            {
                var rewards = new List<object>();
                var achieved = Achieve(req, req.Ids("objective_ids"), rewards);
                return W.D("achieved_objectives", achieved, "rewards", rewards, "objective_statistics", req.Player.ObjectiveStatistic);
            });
            Program.Route("secret_box/use", SecretBox);
            Program.Route("shop/buy", Buy);
            Program.Route("shop/logs", req => W.D("logs", req.Player.ShopLogs));
            Program.Route("shop/money_logs", req => W.D("received", new List<object>(), "spent", req.Player.ShopLogs
                .Cast<Dictionary<string, object>>().Where(l => W.I(l["cost_type"]) == 1).Select(l => (object)W.D("platform", 99,
                    "title", Program.Master.Scalar("SELECT shop_title FROM shop_commodity_m WHERE id = @p0", l["shop_commodity_m_id"]),
                    "payment_money", 0, "free_money", l["cost"], "money", l["cost"], "consumed_at", l["created_at"], "is_deletion_by_gm", false)).ToList(),
                "summary", new List<object> { W.D("platform", 99, "product_id", "", "money", req.Player.Possession["money"]) }));
            Program.Route("apple/purchase", req => { throw new ApiError(PurchaseFailure, "payment not made"); });
            Program.Route("google/pre_purchase", req => W.D("payload", Guid.NewGuid().ToString("N")));
            Program.Route("google/purchase", req => { throw new ApiError(PurchaseFailure, "payment not made"); });
        }

        public static List<object> SpecialNews()
        {
            return specialNews.Cast<object>().ToList();
        }

        public static IEnumerable<Dictionary<string, object>> Informations()
        {
            return news;
        }

        /// <summary>
        /// The first information that announces a maintenance not yet over, as a notice with the maintenance's times and
        /// the notice's type (news_type) of the news file, until that notice is read; null when there is none.
        /// </summary>
        public static Dictionary<string, object> MaintenanceNotice(Player p, long now)
        {
            var n = news.FirstOrDefault(x => x.ContainsKey("is_maintenance_news") && true.Equals(x["is_maintenance_news"])
                && !p.ReadMaintenanceNotices.Contains(W.L(x["id"]) + ":" + W.I(x["news_type"])) && W.L(x["maintenance_end_at"]) > now);
            return n == null ? null : W.D("operation_news_id", n["id"], "start_time", n["maintenance_start_at"], "end_time", n["maintenance_end_at"],
                "description", n["message"], "news_type", n["news_type"]);
        }

        static Dictionary<string, object> InformationPage(Player p, int category, long fromId)
        {
            var page = news.Where(n => (category == 0 || W.I(n["category"]) == category) && (fromId == 0 || W.L(n["id"]) < fromId))
                .OrderByDescending(n => W.L(n["id"])).Take(20).Cast<object>().ToList();
            return W.D(
                "operation_news", page,
                "operation_news_read", p.ReadNews.Select(id => (object)W.D("operation_news_id", id)).ToList(),
                "maintenance_news", new List<object>(),
                "maintenance_news_read", new List<object>());
        }

        /// <summary>
        /// Marks the objectives achieved; each one's reward pack goes to the reward inbox.
        /// </summary>
        public static List<object> Achieve(Request req, IEnumerable<long> ids, List<object> rewards = null)
        {
            var p = req.Player;
            var master = Program.Master;
            bool haveObjectives = master.TableExists("objective_m");
            var achieved = new List<object>();
            foreach (long id in ids.Distinct())
            {
                if (p.AchievedObjectives.Cast<Dictionary<string, object>>().Any(o => W.L(o["objective_m_id"]) == id))
                {
                    continue;
                }
                var row = W.D("objective_m_id", id, "objective_id", id, "created_at", req.Now);
                p.AchievedObjectives.Add(row);
                achieved.Add(row);
                if (!haveObjectives || !master.TableExists("objective_reward_pack_m"))
                {
                    continue;
                }
                object pack = master.Scalar("SELECT reward_pack_id FROM objective_m WHERE id = @p0", id);
                if (pack == null || pack == DBNull.Value)
                {
                    continue;
                }
                foreach (var r in master.Query("SELECT game_element_type, element_m_id, amount, show_delay FROM objective_reward_pack_m WHERE reward_pack_id = @p0 ORDER BY sort_id", pack))
                {
                    var reward = PlayerApi.AddReward(p, W.I(r[0]), W.I(r[1]), W.I(r[2]), 0, req.Now + (r[3] == DBNull.Value ? 0 : W.L(r[3])));
                    if (rewards != null)
                    {
                        rewards.Add(reward);
                    }
                }
            }
            return achieved;
        }

        /// <summary>
        /// Draws a hero from the box, paid with money, social points or one of the box's tickets: a rarity by
        /// secret_box_drop_group_m's rates, then one of the box's heroes of that rarity. A hero the player owns breaks its
        /// limit instead.
        /// </summary>
        static Dictionary<string, object> SecretBox(Request req)
        {
            var p = req.Player;
            var master = Program.Master;
            int box = req.Int("secret_box_m_id");
            var boxRow = master.TableExists("secret_box_m")
                ? master.Query("SELECT cost_amount, time_start, time_end FROM secret_box_m WHERE secret_box_m_id = @p0", box).FirstOrDefault()
                : null;
            if (boxRow == null || (boxRow[1] != DBNull.Value && W.L(boxRow[1]) > req.Now) || (boxRow[2] != DBNull.Value && W.L(boxRow[2]) < req.Now))
            {
                throw new ApiError(6001, "the secret box is not available");
            }
            var groups = master.Query("SELECT g.rarity, g.rate FROM secret_box_drop_group_m g WHERE g.secret_box_m_id = @p0 AND EXISTS "
                + "(SELECT 1 FROM secret_box_drop_m d JOIN hero_m h ON h.hero_m_id = d.hero_m_id WHERE d.secret_box_m_id = g.secret_box_m_id AND h.rarity = g.rarity) ORDER BY g.rarity", box);
            long total = groups.Sum(g => W.L(g[1]));
            if (total <= 0)
            {
                throw new ApiError(6001, "the secret box is empty");
            }
            if (req.Int("cost_type") == 10)
            {
                object ticket = master.TableExists("secret_box_ticket_m") ? master.Scalar("SELECT item_m_id FROM secret_box_ticket_m WHERE secret_box_m_id = @p0", box) : null;
                var item = ticket == null ? null : p.Items.Cast<Dictionary<string, object>>().FirstOrDefault(i => W.L(i["item_m_id"]) == W.L(ticket) && W.I(i["amount"]) > 0);
                if (item == null)
                {
                    throw new ApiError(1004, "no ticket");
                }
                item["amount"] = W.I(item["amount"]) - 1;
                p.Items.RemoveAll(i => W.I(((Dictionary<string, object>)i)["amount"]) <= 0);
            }
            else if (!p.Pay(req.Int("cost_type") == 5 ? "social_point" : "money", W.L(boxRow[0])))
            {
                throw new ApiError(1004, "not enough to pay");
            }
            long draw = (long)(random.NextDouble() * total);
            var rarity = groups.First(g => (draw -= W.L(g[1])) < 0)[0];
            var drops = master.Query("SELECT d.hero_m_id FROM secret_box_drop_m d JOIN hero_m h ON h.hero_m_id = d.hero_m_id WHERE d.secret_box_m_id = @p0 AND h.rarity = @p1 ORDER BY d.sort", box, rarity);
            var limitBreaks = new List<object>();
            var hero = PlayerApi.GainHero(p, W.I(drops[random.Next(drops.Count)][0]), req.Now, limitBreaks);
            Achieve(req, req.Ids("objective_ids"));
            return W.D("person_hero", hero, "limit_break_result", limitBreaks.FirstOrDefault(), "heroes", new List<object> { hero },
                "possession", PlayerApi.PossessionBeforeSales(p, limitBreaks), "items", p.Items, "person", p.Person, "objective_statistics", p.ObjectiveStatistic);
        }

        /// <summary>
        /// Buys a shop commodity with money, social points or alliance points (shop_commodity_m.cost_type 1-3).
        /// </summary>
        static Dictionary<string, object> Buy(Request req)
        {
            var p = req.Player;
            var master = Program.Master;
            int id = req.Int("shop_commodity_m_id");
            int amount = Math.Max(1, req.Int("amount", 1));
            var row = master.TableExists("shop_commodity_m")
                ? master.Query("SELECT cost_type, default_cost, game_element_type, element_m_id, commodity_amount, buying_limit, release_start, release_end, num_days_reset_limit FROM shop_commodity_m WHERE id = @p0", id).FirstOrDefault()
                : null;
            if (row == null)
            {
                throw new ApiError(1004, "no such commodity");
            }
            if ((row[6] != DBNull.Value && W.L(row[6]) > req.Now) || (row[7] != DBNull.Value && W.L(row[7]) < req.Now))
            {
                throw new ApiError(1019, "not on sale");
            }
            var counter = p.LimitedCommodityCounter.Cast<Dictionary<string, object>>().FirstOrDefault(c => W.I(c["shop_commodity_m_id"]) == id);
            // A counter counts from its last reset (Unix seconds) for num_days_reset_limit days, as ShopCommodity reads it.
            if (counter != null && req.Now >= W.L(counter["last_reset_date"]) + (row[8] == DBNull.Value ? 0 : W.L(row[8])) * 24 * 60 * 60)
            {
                p.LimitedCommodityCounter.Remove(counter);
                counter = null;
            }
            int limit = row[5] == DBNull.Value ? 0 : W.I(row[5]);
            if (limit > 0 && (counter == null ? 0 : W.I(counter["amount"])) + amount > limit)
            {
                throw new ApiError(1020, "purchase limit reached");
            }
            int costType = W.I(row[0]);
            long cost = W.L(row[1]) * amount;
            if (costType == 3)
            {
                var alliance = Program.World.Alliance(p.AllianceId);
                if (alliance == null || W.L(alliance["current_alliance_point"]) < cost)
                {
                    throw new ApiError(6105, "not enough alliance points");
                }
                alliance["current_alliance_point"] = W.L(alliance["current_alliance_point"]) - cost;
            }
            else if (!p.Pay(costType == 2 ? "social_point" : "money", cost))
            {
                throw new ApiError(PurchaseFailure, "not enough to pay");
            }
            int type = W.I(row[2]);
            int count = W.I(row[4]) * amount;
            if (type == 40 && master.TableExists("shop_pack_set_m"))
            {
                foreach (var e in master.Query("SELECT game_element_type, element_m_id, amount FROM shop_pack_set_m WHERE pack_id = @p0 ORDER BY id", W.I(row[3])))
                {
                    PlayerApi.Grant(p, W.I(e[0]), W.I(e[1]), W.I(e[2]) * amount, req.Now);
                }
            }
            else
            {
                PlayerApi.Grant(p, type, row[3] == DBNull.Value ? 0 : W.I(row[3]), count == 0 ? req.Int("resource_amount") : count, req.Now);
            }
            if (limit > 0)
            {
                if (counter == null)
                {
                    // The counter's period starts as ShopCommodity.LastResetDate counts it: whole periods of game days after release_start.
                    long days = W.L(row[8]), start = W.L(row[6]), gameDays = PlayerApi.Today(req.Now) - PlayerApi.Today(start);
                    counter = W.D("shop_commodity_m_id", id, "amount", 0, "last_reset_date", gameDays <= 0 ? start : start + gameDays / days * days * 86400);
                    p.LimitedCommodityCounter.Add(counter);
                }
                counter["amount"] = W.I(counter["amount"]) + amount;
            }
            p.ShopLogs.Insert(0, W.D("shop_commodity_m_id", id, "amount", amount, "cost", cost, "cost_type", costType, "created_at", req.Now));
            Achieve(req, req.Ids("objective_ids"));
            var a = Program.World.Alliance(p.AllianceId);
            return W.D("possession", p.Possession, "items", p.Items, "rewards", new List<object>(),
                "limited_commodity_counters", p.LimitedCommodityCounter, "alliance_limited_commodity_counters", p.AllianceLimitedCommodityCounter,
                "alliance", a == null ? null : AllianceApi.Private(a), "objective_statistics", p.ObjectiveStatistic,
                "heroes", p.Heroes, "person", p.Person);
        }
    }
}
