// Stand-in for the game's server: decks, hero enchanting and selling.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class DeckApi
    {
        static readonly Random random = new Random();

        public static void Register()
        {
            Program.Route("deck/set", SetDecks);
            Program.Route("deck/buy_enable_page", req =>
            {
                var p = req.Player;
                if (W.I(p.Person["deck_enable_page"]) >= Constant("MAX_DECK_ENABLE_PAGE"))
                {
                    throw new ApiError(1004, "no more deck pages");
                }
                if (!p.Pay("money", Constant("COST_DECK_ENABLE_PAGE")))
                {
                    throw new ApiError(1021, "not enough to pay");
                }
                p.Person["deck_enable_page"] = W.I(p.Person["deck_enable_page"]) + 1;
                p.Decks.Add(W.D("id", Program.World.NextId(), "name", "", "is_favorite", false, "hero_list", new List<object>()));
                return W.D("decks", p.Decks, "person", p.Person, "possession", p.Possession);
            });
            Program.Route("merge/enchant", Enchant);
            Program.Route("hero/sell", req =>
            {
                var p = req.Player;
                var ids = new HashSet<long>(req.Ids("hero_ids_json"));
                foreach (var h in p.Heroes.Cast<Dictionary<string, object>>().Where(h => ids.Contains(W.L(h["id"]))))
                {
                    p.Gain("social_point", PlayerApi.Price(h));
                }
                p.Heroes.RemoveAll(h => ids.Contains(W.L(((Dictionary<string, object>)h)["id"])));
                return W.D("possession", p.Possession, "heroes", p.Heroes);
            });
        }

        /// <summary>
        /// Replaces the player's decks with those sent (decks_json: {"decks": [...]}), keeping only heroes the player owns.
        /// </summary>
        static Dictionary<string, object> SetDecks(Request req)
        {
            var p = req.Player;
            var sent = req.JsonField("decks_json") as Dictionary<string, object>;
            var decks = (sent != null ? sent["decks"] : req.JsonField("decks")) as List<object>;
            if (decks == null)
            {
                throw new ApiError(1004, "decks_json missing");
            }
            var kept = new List<object>();
            foreach (var d in decks.OfType<Dictionary<string, object>>())
            {
                var heroes = ((d.ContainsKey("hero_list") ? d["hero_list"] : null) as List<object> ?? new List<object>())
                    .OfType<Dictionary<string, object>>()
                    .Where(h => PlayerApi.Hero(p, W.L(h["hero_id"])) != null)
                    .Select(h => (object)W.D("order_id", W.I(h["order_id"]), "hero_id", W.L(h["hero_id"]), "soldier_id", W.I(h.ContainsKey("soldier_id") ? h["soldier_id"] : 0)))
                    .ToList();
                long id = d.ContainsKey("id") && W.L(d["id"]) != 0 ? W.L(d["id"]) : Program.World.NextId();
                kept.Add(W.D("id", id, "name", d.ContainsKey("name") ? d["name"] ?? "" : "", "is_favorite", d.ContainsKey("is_favorite") && true.Equals(d["is_favorite"]), "hero_list", heroes));
            }
            p.Decks.Clear();
            p.Decks.AddRange(kept);
            // The decks saved count toward the save_deck objectives (ObjectiveGroup 6001).
            var saved = p.ObjectiveStatistic.Cast<Dictionary<string, object>>().FirstOrDefault(s => W.I(s["objective_group"]) == 6001);
            p.AddStatistics(W.D("6001", (saved == null ? 0 : W.L(saved["total_value"])) + 1));
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D("decks", p.Decks, "objective_statistics", p.ObjectiveStatistic);
        }

        /// <summary>An aoe_constant value.</summary>
        public static int Constant(string key)
        {
            return W.I(Program.Master.Scalar("SELECT constant_value FROM aoe_constant WHERE constant_key = @p0", key));
        }

        /// <summary>An aoe_parameter value (a rate in millionths).</summary>
        static double Rate(string key)
        {
            return W.L(Program.Master.Scalar("SELECT parameter_value FROM aoe_parameter WHERE parameter_key = @p0", key)) * 1e-6;
        }

        /// <summary>
        /// Uses the items on the hero: each item's effect_value is experience (times MERGE_EXP_RATE); the resources of
        /// merge_cost_m for the hero's rarity, per item, times merge_cost_enchant_m's rate for its level and MERGE_COST_RATE,
        /// are paid; the hero climbs the levels of hero_level_m that its total experience reaches, up to its level cap.
        /// A great or ultimate success comes by the MERGE_BONUS_PROBABILITY_* rates.
        /// </summary>
        static Dictionary<string, object> Enchant(Request req)
        {
            var p = req.Player;
            var master = Program.Master;
            var hero = PlayerApi.Hero(p, req.Long("person_hero_id"));
            var itemIds = req.Ids("item_ids");
            if (hero == null || itemIds.Count == 0)
            {
                throw new ApiError(1004, "no such hero or no item");
            }
            int heroMId = W.I(hero["hero_m_id"]);
            int level = W.I(hero["level"]);
            long exp = W.L(hero["exp"]);
            int rarity = W.I(master.Scalar("SELECT rarity FROM hero_m WHERE hero_m_id = @p0", heroMId));
            var cost = master.Query("SELECT cost_food, cost_wood, cost_stone, cost_gold FROM merge_cost_m WHERE hero_rarity = @p0", rarity).FirstOrDefault();
            double rate = W.L(master.Scalar("SELECT rate FROM merge_cost_enchant_m WHERE hero_level = @p0", level)) * 1e-6 * Rate("MERGE_COST_RATE");
            var fields = new[] { "food", "wood", "stone", "gold" };
            var pay = fields.Select((f, i) => cost == null ? 0L : (long)Math.Ceiling(W.L(cost[i]) * itemIds.Count * rate)).ToArray();
            if (fields.Where((f, i) => W.L(p.Possession[f]) < pay[i]).Any())
            {
                throw new ApiError(1004, "not enough resources");
            }
            long gained = 0;
            foreach (long itemId in itemIds)
            {
                var item = p.Items.Cast<Dictionary<string, object>>().FirstOrDefault(i => W.L(i["item_m_id"]) == itemId && W.I(i["amount"]) > 0);
                if (item == null)
                {
                    throw new ApiError(1004, "item " + itemId + " not owned");
                }
                item["amount"] = W.I(item["amount"]) - 1;
                gained += W.L(master.Scalar("SELECT effect_value FROM item_m WHERE item_m_id = @p0", itemId));
            }
            p.Items.RemoveAll(i => W.I(((Dictionary<string, object>)i)["amount"]) <= 0);
            for (int i = 0; i < fields.Length; i++)
            {
                p.Pay(fields[i], pay[i]);
            }
            long total = exp + (long)Math.Ceiling(gained * Rate("MERGE_EXP_RATE"));
            int cap = PlayerApi.LevelCap(hero);
            int newLevel = level;
            foreach (var row in master.Query("SELECT level, level_exp FROM hero_level_m WHERE hero_m_id = @p0 AND level > @p1 AND level <= @p2 ORDER BY level", heroMId, level, cap))
            {
                if (total < W.L(row[1]))
                {
                    break;
                }
                newLevel = W.I(row[0]);
            }
            if (newLevel == cap)
            {
                total = Math.Min(total, W.L(master.Scalar("SELECT next_level_exp FROM hero_level_m WHERE hero_m_id = @p0 AND level = @p1", heroMId, cap)));
            }
            hero["level"] = newLevel;
            hero["exp"] = total;
            double draw = random.NextDouble();
            int result = draw < Rate("MERGE_BONUS_PROBABILITY_ULTIMATE") ? 3 : draw < Rate("MERGE_BONUS_PROBABILITY_ULTIMATE") + Rate("MERGE_BONUS_PROBABILITY_GREAT") ? 2 : 1;
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D(
                "merge_result_type", result,
                "person_hero", hero,
                "possession", p.Possession,
                "exp_changes", W.Changes(exp, total),
                "level_changes", W.Changes(level, newLevel),
                "objective_statistics", p.ObjectiveStatistic);
        }
    }
}
