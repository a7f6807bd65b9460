// Stand-in for the game's server: the person paths, heroes, rewards and the daily login bonus.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class PlayerApi
    {
        static readonly Random random = new Random();

        public static void Register()
        {
            Program.Route("person/update_profile", UpdateProfile);
            Program.Route("person/update_device", req =>
            {
                var person = req.Player.Person;
                person["remote_push_on"] = req.Bool("remote_push_on");
                person["device_token"] = req.Str("device_token", (string)person["device_token"]);
                person["object_id"] = req.Str("object_id", (string)person["object_id"]);
                return null;
            });
            Program.Route("person/update_sns", req =>
            {
                req.Player.Person["sns_type"] = req.Int("sns_type");
                req.Player.Person["sns_id"] = req.Str("sns_id");
                return null;
            });
            Program.Route("person/update_tutorial_progress", req =>
            {
                req.Player.Person["tutorial_progress"] = req.Int("tutorial_progress");
                return W.D("person", req.Player.Person);
            });
            Program.Route("person/update_language", req =>
            {
                req.Player.Person["language"] = req.Int("language");
                return null;
            });
            Program.Route("person/update_icon", req =>
            {
                req.Player.Person["icon_hero_m_id"] = req.Int("icon_hero_m_id");
                return W.D("person", req.Player.Other());
            });
            Program.Route("person/profile", req => Profile(Program.World.Require(req.Int("person_id"))));
            Program.Route("person/profile_by_sns", req =>
            {
                var p = BySns(req.Int("sns_type"), new[] { req.Str("sns_id") }).FirstOrDefault();
                if (p == null)
                {
                    throw new ApiError(1009, "no person with this sns id");
                }
                return Profile(p);
            });
            Program.Route("person/persons_by_sns_list", req =>
            {
                var ids = ((List<object>)req.JsonField("sns_ids") ?? new List<object>()).Select(o => o.ToString());
                return W.D("sns_person_list", BySns(req.Int("sns_type"), ids).Select(p => (object)p.Other()).ToList());
            });
            Program.Route("login_bonus/shuffle", Shuffle);
            Program.Route("reward/not_opened_list", req => W.D("rewards", Rewards(req.Player, false, req.Now)));
            Program.Route("reward/opened_history", req => W.D("rewards", Rewards(req.Player, true, req.Now)));
            Program.Route("reward/retrieve", Retrieve);
        }

        static Dictionary<string, object> UpdateProfile(Request req)
        {
            var person = req.Player.Person;
            if (req.Form.ContainsKey("name") && req.Str("name") != (string)person["name"])
            {
                person["name"] = req.Str("name");
                person["last_renamed_at"] = req.Now;
            }
            if (req.Form.ContainsKey("title_m_id"))
            {
                person["title_m_id"] = req.Int("title_m_id");
            }
            return null;
        }

        static Dictionary<string, object> Profile(Player p)
        {
            var alliance = Program.World.Alliance(p.AllianceId);
            return W.D("person", p.Other(), "alliance", alliance == null ? null : AllianceApi.Other(alliance));
        }

        static IEnumerable<Player> BySns(int type, IEnumerable<string> ids)
        {
            var set = new HashSet<string>(ids);
            return Program.World.Players.Where(p => W.I(p.Person["sns_type"]) == type && set.Contains((string)p.Person["sns_id"]));
        }

        public static Dictionary<string, object> AddHero(Player p, int heroMId, long now)
        {
            var hero = W.D("id", Program.World.NextId(), "exp", 0, "level_cap_up_count", 0, "level", 1, "hero_m_id", heroMId, "created_at", now);
            p.Heroes.Add(hero);
            var known = (List<object>)p.Person["known_hero_m_ids"];
            if (!known.Any(k => W.I(k) == heroMId))
            {
                known.Add(heroMId);
            }
            return hero;
        }

        public static Dictionary<string, object> Hero(Player p, long id)
        {
            return p.Heroes.Cast<Dictionary<string, object>>().FirstOrDefault(h => W.L(h["id"]) == id);
        }

        /// <summary>
        /// Gives a hero of the master; a second copy of one the player owns breaks that one's limit instead (its level cap
        /// goes up), or, where hero_level_cap_m has no further cap, pays its sale price in social points. The limit break's
        /// result goes to the list given, as the replies carry it.
        /// </summary>
        public static Dictionary<string, object> GainHero(Player p, int heroMId, long now, List<object> limitBreaks)
        {
            var owned = p.Heroes.Cast<Dictionary<string, object>>().Where(h => W.I(h["hero_m_id"]) == heroMId)
                .OrderByDescending(h => W.I(h["level_cap_up_count"])).FirstOrDefault();
            if (owned == null)
            {
                return AddHero(p, heroMId, now);
            }
            int count = W.I(owned["level_cap_up_count"]);
            int cap = LevelCap(owned);
            bool breaks = Program.Master.Scalar("SELECT level_cap FROM hero_level_cap_m WHERE rarity = @p0 AND level_cap_up_count = @p1", Rarity(heroMId), count + 1) != null;
            int price = Price(W.D("hero_m_id", heroMId, "level", 1, "level_cap_up_count", 0));
            if (breaks)
            {
                owned["level_cap_up_count"] = count + 1;
            }
            else
            {
                p.Gain("social_point", price);
            }
            limitBreaks.Add(W.D("result_type", breaks ? 3 : 4, "hero_level_cap_changes", W.Changes(cap, LevelCap(owned)),
                "hero_level_cap_up_count_changes", W.Changes(count, W.I(owned["level_cap_up_count"])), "sell_hero_price", breaks ? 0 : price,
                "person_hero", owned));
            return owned;
        }

        /// <summary>
        /// The possession that a reply with limit break results carries: without the sale prices they hold, which the
        /// client adds itself (DeckService.UpdateMergeHeroAndSocialPoint).
        /// </summary>
        public static Dictionary<string, object> PossessionBeforeSales(Player p, List<object> limitBreaks)
        {
            var possession = new Dictionary<string, object>(p.Possession);
            possession["social_point"] = W.L(possession["social_point"]) - limitBreaks.Sum(l => W.L(((Dictionary<string, object>)l)["sell_hero_price"]));
            return possession;
        }

        static int Rarity(int heroMId)
        {
            return W.I(Program.Master.Scalar("SELECT rarity FROM hero_m WHERE hero_m_id = @p0", heroMId));
        }

        /// <summary>The hero's level cap: hero_level_cap_m's for its rarity and limit breaks.</summary>
        public static int LevelCap(Dictionary<string, object> hero)
        {
            return W.I(Program.Master.Scalar("SELECT level_cap FROM hero_level_cap_m WHERE rarity = @p0 AND level_cap_up_count = @p1",
                Rarity(W.I(hero["hero_m_id"])), W.I(hero["level_cap_up_count"])));
        }

        /// <summary>
        /// The hero's sale price in social points, by the HERO_SELL_CALC_* constants as the client shows it:
        /// rarity^B × C × ((level-1)/(cap-1))² × F + rarity^B × C × (1 + limit breaks × H).
        /// </summary>
        public static int Price(Dictionary<string, object> hero)
        {
            double factor = Math.Pow(Rarity(W.I(hero["hero_m_id"])), DeckApi.Constant("HERO_SELL_CALC_B") * 1e-6);
            double c = DeckApi.Constant("HERO_SELL_CALC_C") * 1e-6;
            double levels = (W.I(hero["level"]) - 1.0) / (LevelCap(hero) - 1.0);
            return (int)Math.Round(factor * c * levels * levels * DeckApi.Constant("HERO_SELL_CALC_F") * 1e-6
                + factor * c * (1.0 + W.I(hero["level_cap_up_count"]) * DeckApi.Constant("HERO_SELL_CALC_H") * 1e-6));
        }

        /// <summary>
        /// Gives a game element (GameElementType: resources 1-7, item 10, hero 30, alliance emblem 50, alliance point 51, title 60, technology 70).
        /// </summary>
        public static void Grant(Player p, int type, int elementId, int amount, long now, List<object> limitBreaks = null)
        {
            switch (type)
            {
                case 1: p.Gain("food", amount); break;
                case 2: p.Gain("gold", amount); break;
                case 3: p.Gain("wood", amount); break;
                case 4: p.Gain("stone", amount); break;
                case 5: p.Gain("social_point", amount); break;
                case 6: p.Gain("money", amount); break;
                case 7: p.Gain("obtained_civilization_point", amount); break;
                case 10: AddItem(p, elementId, amount); break;
                case 30:
                    for (int i = 0; i < Math.Max(1, amount); i++)
                    {
                        GainHero(p, elementId, now, limitBreaks ?? new List<object>());
                    }
                    break;
                case 50:
                    var owner = Program.World.Alliance(p.AllianceId);
                    if (owner != null && !((List<object>)owner["emblems"]).Any(e => W.I(e) == elementId))
                    {
                        ((List<object>)owner["emblems"]).Add(elementId);
                    }
                    break;
                case 51:
                    var alliance = Program.World.Alliance(p.AllianceId);
                    if (alliance != null)
                    {
                        alliance["current_alliance_point"] = W.I(alliance["current_alliance_point"]) + amount;
                        alliance["total_alliance_point"] = W.I(alliance["total_alliance_point"]) + amount;
                    }
                    break;
                case 60:
                    var titles = (List<object>)p.Person["owning_title_m_id"];
                    if (!titles.Any(t => W.I(t) == elementId))
                    {
                        titles.Add(elementId);
                    }
                    break;
                case 70:
                    var techs = (List<object>)p.Interior["unlocked_technologies"];
                    if (!techs.Any(t => W.I(t) == elementId))
                    {
                        techs.Add(elementId);
                    }
                    break;
            }
        }

        public static void AddItem(Player p, int itemMId, int amount)
        {
            var item = p.Items.Cast<Dictionary<string, object>>().FirstOrDefault(i => W.I(i["item_m_id"]) == itemMId);
            if (item == null)
            {
                p.Items.Add(W.D("item_m_id", itemMId, "amount", amount));
            }
            else
            {
                item["amount"] = W.I(item["amount"]) + amount;
            }
        }

        /// <summary>
        /// Puts a reward in the player's inbox, to be taken with reward/retrieve.
        /// </summary>
        public static Dictionary<string, object> AddReward(Player p, int type, int elementId, int amount, int reason, long now)
        {
            var reward = W.D("id", Program.World.NextId(), "game_element_type", type, "element_m_id", elementId, "amount", amount,
                "reward_reason", reason, "show_start", now, "show_end", null, "opened_at", null);
            p.Rewards.Add(reward);
            return reward;
        }

        static List<object> Rewards(Player p, bool opened, long now)
        {
            return p.Rewards.Cast<Dictionary<string, object>>()
                .Where(r => (r["opened_at"] != null) == opened && (opened || r["show_end"] == null || W.L(r["show_end"]) > now))
                .Cast<object>().ToList();
        }

        static Dictionary<string, object> Retrieve(Request req)
        {
            var p = req.Player;
            var taken = new List<object>();
            var limitBreaks = new List<object>();
            foreach (long id in req.Ids("reward_ids"))
            {
                var r = p.Rewards.Cast<Dictionary<string, object>>().FirstOrDefault(x => W.L(x["id"]) == id && x["opened_at"] == null);
                if (r == null)
                {
                    continue;
                }
                r["opened_at"] = req.Now;
                Grant(p, W.I(r["game_element_type"]), W.I(r["element_m_id"]), W.I(r["amount"]), req.Now, limitBreaks);
                taken.Add(r);
            }
            var achieved = MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D("rewards", taken, "possession", PossessionBeforeSales(p, limitBreaks), "heroes", p.Heroes, "items", p.Items, "person", p.Person,
                "limit_break_results", limitBreaks, "achieved_objectives", achieved, "objective_statistics", p.ObjectiveStatistic);
        }

        /// <summary>The day in the game's time (UTC-5), counted from the epoch, as the client's TimeUtil counts it.</summary>
        internal static int Today(long now)
        {
            return (int)Math.Floor((now - 5 * 3600) / 86400.0);
        }

        /// <summary>
        /// On the first login of a day: counts the consecutive days, opens that day's chances and shuffles its boxes,
        /// whose won ones go to the reward inbox. Later logins of that day win nothing more, and have no chance left once the
        /// client has taken the day's bonus.
        /// </summary>
        public static List<object> DailyLoginBonus(Player p, long now)
        {
            var info = p.LoginBonus;
            int today = Today(now);
            var won = new List<object>();
            if (info["last_bonus_aoe_date"] != null && W.I(info["last_bonus_aoe_date"]) == today)
            {
                if (p.LoginBonusTaken)
                {
                    info["chance_count"] = 0;
                }
                return won;
            }
            int days = info["last_bonus_aoe_date"] != null && W.I(info["last_bonus_aoe_date"]) == today - 1 ? W.I(info["consecutive_days"]) + 1 : 1;
            var row = BonusRow(days, now);
            var boxes = row == null ? new List<object[]>() : Program.Master.Query("SELECT box_index, reward_type, reward_id, reward_amount FROM login_bonus_pack_m WHERE pack_id = @p0 ORDER BY box_index", row[2]);
            var shuffled = boxes.OrderBy(b => random.Next()).ToList();
            info["fetched_today"] = true;
            p.LoginBonusTaken = false;
            info["consecutive_days"] = days;
            info["last_bonus_aoe_date"] = today;
            info["chance_count"] = row == null ? 0 : Convert.ToInt32(row[1]);
            info["shuffled_boxes"] = shuffled.Select(b => (object)W.D("game_element_type", W.I(b[1]), "element_m_id", W.I(b[2]), "amount", W.I(b[3]))).ToList();
            foreach (var b in shuffled.Take(W.I(info["chance_count"])))
            {
                won.Add(AddReward(p, W.I(b[1]), W.I(b[2]), W.I(b[3]), 0, now));
            }
            return won;
        }

        static object[] BonusRow(int days, long now)
        {
            var master = Program.Master;
            if (!master.TableExists("login_bonus_m"))
            {
                return null;
            }
            var rows = master.Query("SELECT consecutive_day, chance_count, bonus_pack_id, bonus_start, bonus_end FROM login_bonus_m WHERE consecutive_day <= @p0 ORDER BY consecutive_day DESC", days);
            return rows.FirstOrDefault(r => (r[3] == DBNull.Value || W.L(r[3]) <= now) && (r[4] == DBNull.Value || W.L(r[4]) >= now));
        }

        /// <summary>
        /// Asked for when the day changes while the player plays: the new day's bonus, as its first login gives it.
        /// </summary>
        static Dictionary<string, object> Shuffle(Request req)
        {
            var won = DailyLoginBonus(req.Player, req.Now);
            return W.D("login_bonus_info", req.Player.LoginBonus, "rewards", won);
        }
    }
}
