// Stand-in for the game's server: decks, hero enchanting and selling.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class DeckApi
    {
        public static void Register()
        {
            Program.Route("deck/set", SetDecks);
            Program.Route("deck/buy_enable_page", req =>
            {
                var p = req.Player;
                p.Person["deck_enable_page"] = W.I(p.Person["deck_enable_page"]) + 1;
                p.Decks.Add(W.D("id", Program.World.NextId(), "name", "", "is_favorite", false, "hero_list", new List<object>()));
                return W.D("decks", p.Decks, "person", p.Person, "possession", p.Possession);
            });
            Program.Route("merge/enchant", Enchant);
            Program.Route("hero/sell", req =>
            {
                var p = req.Player;
                var ids = new HashSet<long>(req.Ids("hero_ids_json"));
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
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D("decks", p.Decks, "objective_statistics", p.ObjectiveStatistic);
        }

        /// <summary>
        /// Uses the items on the hero: each item used is taken from the player, and the hero goes up a level.
        /// </summary>
        static Dictionary<string, object> Enchant(Request req)
        {
            var p = req.Player;
            var hero = PlayerApi.Hero(p, req.Long("person_hero_id"));
            if (hero == null)
            {
                throw new ApiError(1004, "no such hero");
            }
            foreach (long itemId in req.Ids("item_ids"))
            {
                var item = p.Items.Cast<Dictionary<string, object>>().FirstOrDefault(i => W.L(i["item_m_id"]) == itemId && W.I(i["amount"]) > 0);
                if (item == null)
                {
                    throw new ApiError(1004, "item " + itemId + " not owned");
                }
                item["amount"] = W.I(item["amount"]) - 1;
            }
            p.Items.RemoveAll(i => W.I(((Dictionary<string, object>)i)["amount"]) <= 0);
            int level = W.I(hero["level"]);
            int exp = W.I(hero["exp"]);
            hero["level"] = level + 1;
            MiscApi.Achieve(req, req.Ids("objective_ids"));
            return W.D(
                "merge_result_type", 1,
                "person_hero", hero,
                "possession", p.Possession,
                "exp_changes", W.Changes(exp, exp),
                "level_changes", W.Changes(level, level + 1),
                "objective_statistics", p.ObjectiveStatistic);
        }
    }
}
