// Stand-in for the game's server: the city, kept from the commands the client queues and sends with interior/save.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class InteriorApi
    {
        static readonly string[] resourceKeys = { "food", "wood", "gold", "stone" };

        public static void Register()
        {
            Program.Route("interior/save", Save);
            Program.Route("interior/get_other_city_data", OtherCity);
            Program.Route("interior/get_new_reward_and_info_count", req =>
            {
                var p = req.Player;
                var alliance = Program.World.Alliance(p.AllianceId);
                long readId = req.Long("alliance_bbs_id");
                return W.D(
                    "reward_count", p.Rewards.Cast<Dictionary<string, object>>().Count(r => r["opened_at"] == null),
                    "information_count", MiscApi.Informations().Count(n => !p.ReadNews.Contains(W.L(n["id"]))),
                    "alliance_bbs_count", alliance == null ? 0 : Program.World.BbsMessages.Count(m => W.L(m["alliance_id"]) == W.L(alliance["id"]) && W.L(m["id"]) > readId),
                    "friend_request_count", Program.World.FriendRequests.Count(f => W.I(f["to_person_id"]) == p.Id),
                    "maintenance_news", MiscApi.MaintenanceNotice(p, req.Now));
            });
        }

        /// <summary>
        /// Applies the queued commands in order. A command is a dictionary with its id ("command_id" or "id"), its name
        /// ("command", "type" or "command_type") and its arguments, under "params", "data" or "args", or beside the name.
        /// </summary>
        static Dictionary<string, object> Save(Request req)
        {
            var p = req.Player;
            var commands = req.JsonField("commands") as List<object> ?? new List<object>();
            foreach (var c in commands.OfType<Dictionary<string, object>>())
            {
                long id = W.L(Field(c, "command_id", "id"));
                if (id != 0 && id <= W.L(p.Interior["last_command_id"]))
                {
                    continue;
                }
                // The client names its command by the number of its CommandCode.
                string name = (Field(c, "command", "type", "command_type", "name")
                    ?? (c.ContainsKey("code") ? ((Sisters.CommandCode)W.I(c["code"])).ToString() : "")).ToString();
                var args = (Field(c, "params", "data", "args") as Dictionary<string, object>) ?? c;
                Apply(p, name, args, c.ContainsKey("executed_at") ? W.L(c["executed_at"]) : req.Now);
                if (id != 0)
                {
                    p.Interior["last_command_id"] = id;
                }
            }
            var stats = req.JsonField("objective_statistic") as Dictionary<string, object>;
            p.AddStatistics(stats);
            return W.D("last_command_id", p.Interior["last_command_id"], "possession", p.Possession);
        }

        static object Field(Dictionary<string, object> d, params string[] keys)
        {
            foreach (var k in keys)
            {
                object v;
                if (d.TryGetValue(k, out v) && v != null)
                {
                    return v;
                }
            }
            return null;
        }

        static void Apply(Player p, string name, Dictionary<string, object> a, long now)
        {
            name = name.ToLowerInvariant();
            var interior = p.Interior;
            var buildings = (List<object>)interior["buildings"];

            if (name.StartsWith("produce_soldier") || name == "reduce_soldiers")
            {
                Train(p, name, a, now);
                return;
            }
            if (name == "destroy_expand_object")
            {
                DestroyExpandObject(p, a);
                return;
            }
            ApplyResources(p, a);
            if (a.ContainsKey("tutorial_progress"))
            {
                if (W.I(a["tutorial_progress"]) == CityTutorialClear && W.I(p.Person["tutorial_progress"]) != CityTutorialClear)
                {
                    FillSoldierStock(p);
                }
                p.Person["tutorial_progress"] = W.I(a["tutorial_progress"]);
            }
            if (a.ContainsKey("changed_dict") || a.ContainsKey("removed_keys"))
            {
                var setting = (Dictionary<string, object>)interior["setting_data"];
                foreach (var kv in (a["changed_dict"] as Dictionary<string, object>) ?? new Dictionary<string, object>())
                {
                    setting[kv.Key] = kv.Value;
                }
                foreach (var k in (a["removed_keys"] as List<object>) ?? new List<object>())
                {
                    setting.Remove(k.ToString());
                }
            }
            if (a.ContainsKey("civilization_id") && name.Contains("change_civilization"))
            {
                int civ = W.I(a["civilization_id"]);
                var civs = (List<object>)p.Civilization["civilizations"];
                if (!civs.Cast<Dictionary<string, object>>().Any(c => W.I(c["civilization_m_id"]) == civ))
                {
                    civs.Add(AccountApi.NewCivilization(civ));
                }
                p.Civilization["main_civilization_id"] = civ;
                p.Civilization["changed_civilization_at"] = now;
                // The town centre takes the new civilization, as the client corrects it.
                var townCenters = Program.Master.Query("SELECT building_m_id FROM building_m WHERE building_category = 1").Select(r => Convert.ToInt32(r[0])).ToList();
                foreach (var b in buildings.Cast<Dictionary<string, object>>().Where(b => townCenters.Contains(W.I(b["building_m_id"]))))
                {
                    b["civilization_id"] = civ;
                }
            }
            if (name.Contains("civilization") && (name.Contains("age") || name.Contains("shorten")))
            {
                var civ = p.MainCivilization;
                if (civ != null && name == "civilization_increase_age")
                {
                    // The age is raised at once and its evolution ends after the command's time.
                    civ["age"] = W.I(civ["age"]) + 1;
                    civ["increase_age_time"] = now + W.L(a["time"]);
                }
                else if (civ != null && name == "civilization_shorten_time")
                {
                    // The evolution ends the time the command skipped sooner.
                    civ["increase_age_time"] = W.L(civ["increase_age_time"]) - W.L(a["time"]);
                }
                else if (civ != null)
                {
                    foreach (var key in new[] { "age", "level", "level_exp", "increase_age_time" })
                    {
                        if (a.ContainsKey(key))
                        {
                            civ[key] = a[key];
                        }
                    }
                }
            }
            if (a.ContainsKey("added_civ_exp"))
            {
                GainCivilizationExp(p, W.I(a["added_civ_exp"]));
            }
            if (a.ContainsKey("added_soldiers_list"))
            {
                MergeSoldiers(p, (List<object>)a["added_soldiers_list"]);
            }
            if (a.ContainsKey("building_id"))
            {
                int id = W.I(a["building_id"]);
                bool removed = name.Contains("remove") && !name.Contains("cancel") && !name.Contains("shorten");
                bool cancelledBuild = name.Contains("cancel_build");
                UpsertBy(buildings, a, "building_id", removed || cancelledBuild);
                if (id > W.I(interior["max_building_id"]))
                {
                    interior["max_building_id"] = id;
                }
            }
            if (a.ContainsKey("technology_m_id") || a.ContainsKey("technology_id"))
            {
                var techs = (List<object>)interior["unlocked_technologies"];
                int tech = W.I(Field(a, "technology_m_id", "technology_id"));
                if (!techs.Any(t => W.I(t) == tech))
                {
                    techs.Add(tech);
                    // An unlock is paid for with its civilization points.
                    if (a.ContainsKey("civilization_point"))
                    {
                        p.Gain("consumed_civilization_point", W.L(a["civilization_point"]));
                    }
                }
            }
        }

        /// <summary>
        /// The soldier stock as the training commands change it: a training takes its cost from the master for each
        /// soldier (refused when the resources don't cover it) and adds the soldiers to the stock at once, as the client
        /// counts them; the building's record keeps the number, what remains and when the last is ready. Stopping takes
        /// the soldiers not ready away and gives their cost back; a shortening makes them ready now for its money; the
        /// counter lowers what remains; reducing takes soldiers from the stock.
        /// </summary>
        static void Train(Player p, string name, Dictionary<string, object> a, long now)
        {
            var rows = (List<object>)p.Interior["producing_soldiers"];
            var row = a.ContainsKey("building_id")
                ? rows.Cast<Dictionary<string, object>>().FirstOrDefault(x => W.L(x["building_id"]) == W.L(a["building_id"])) : null;
            int soldier = W.I(a["soldier_m_id"]);
            int number = a.ContainsKey("number") ? W.I(a["number"]) : 0;
            switch (name)
            {
                case "produce_soldier_start_training":
                    var building = ((List<object>)p.Interior["buildings"]).Cast<Dictionary<string, object>>()
                        .First(b => W.L(b["building_id"]) == W.L(a["building_id"]));
                    // A building whose construction or level raising is over by now trains at its next level, as the client counts it.
                    int level = W.I(building["level"]) + ((W.I(building["status"]) == 0 || W.I(building["status"]) == 2) && W.L(building["end_at"]) <= now ? 1 : 0);
                    var cost = Program.Master.Query(
                        "SELECT t.cost_food * (1000000 - l.cost_resource_rate) / 1000000, t.cost_wood * (1000000 - l.cost_resource_rate) / 1000000, t.cost_stone * (1000000 - l.cost_resource_rate) / 1000000, t.cost_gold * (1000000 - l.cost_resource_rate) / 1000000 FROM building_soldier_training_type_m t JOIN building_soldier_training_level_m l ON l.building_m_id = t.building_m_id WHERE t.building_m_id = @p0 AND t.battle_soldier_m_id = @p1 AND l.building_level = @p2",
                        W.I(building["building_m_id"]), soldier, level).FirstOrDefault();
                    if (cost == null || Enumerable.Range(0, 4).Any(i => W.L(cost[i]) * number > W.L(p.Possession[TrainingResources[i]])))
                    {
                        return;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        p.Gain(TrainingResources[i], -W.L(cost[i]) * number);
                    }
                    if (row == null)
                    {
                        row = W.D("building_id", W.I(a["building_id"]));
                        rows.Add(row);
                    }
                    foreach (var kv in W.D("soldier_m_id", soldier, "number", number, "remaining_number", number, "period", W.I(a["period"]),
                        "ready_at", now + W.L(a["total_time"]), "food", W.I(cost[0]), "wood", W.I(cost[1]), "stone", W.I(cost[2]), "gold", W.I(cost[3])))
                    {
                        row[kv.Key] = kv.Value;
                    }
                    MergeSoldiers(p, new List<object> { W.D("soldier_m_id", soldier, "amount", number) });
                    break;
                case "produce_soldier_stop_training":
                    if (row == null)
                    {
                        return;
                    }
                    number = Math.Min(number, W.I(row["remaining_number"]));
                    for (int i = 0; i < 4; i++)
                    {
                        p.Gain(TrainingResources[i], W.L(row[TrainingResources[i]]) * number);
                    }
                    MergeSoldiers(p, new List<object> { W.D("soldier_m_id", soldier, "amount", -number) });
                    row["number"] = 0;
                    row["remaining_number"] = 0;
                    row["ready_at"] = now;
                    break;
                case "produce_soldier_shorten_time":
                    if (row != null && W.L(a["used_money"]) <= W.L(p.Possession["money"]))
                    {
                        p.Gain("money", -W.L(a["used_money"]));
                        row["ready_at"] = now;
                    }
                    break;
                case "produce_soldier_training_counter":
                    if (row != null)
                    {
                        row["remaining_number"] = Math.Max(0, W.I(row["remaining_number"]) - number);
                    }
                    break;
                case "reduce_soldiers":
                    var have = ((List<object>)p.Interior["soldiers"]).Cast<Dictionary<string, object>>().FirstOrDefault(x => W.I(x["soldier_m_id"]) == soldier);
                    MergeSoldiers(p, new List<object> { W.D("soldier_m_id", soldier, "amount", -Math.Min(number, have == null ? 0 : W.I(have["amount"]))) });
                    break;
            }
        }

        /// <summary>
        /// The main civilization gains experience; each level that it reaches is gained with its civilization points, as
        /// the client does.
        /// </summary>
        public static void GainCivilizationExp(Player p, int exp)
        {
            var civ = p.MainCivilization;
            if (civ == null)
            {
                return;
            }
            civ["level_exp"] = W.I(civ["level_exp"]) + exp;
            foreach (var row in Program.Master.Query("SELECT level, civilization_point FROM civilization_level_m WHERE civilization_m_id = @p0 AND level > @p1 AND level_exp <= @p2 ORDER BY level",
                W.I(civ["civilization_m_id"]), W.I(civ["level"]), W.I(civ["level_exp"])))
            {
                civ["level"] = Convert.ToInt32(row[0]);
                p.Gain("obtained_civilization_point", Convert.ToInt64(row[1]));
            }
        }

        static readonly int[] ExpandObjectSizes = { 1, 2, 4 };

        /// <summary>
        /// An expand object cleared: its cost in resources or money is taken, it leaves the city and is counted by its size.
        /// </summary>
        static void DestroyExpandObject(Player p, Dictionary<string, object> a)
        {
            ApplyResources(p, a);
            UpsertBy((List<object>)p.Interior["buildings"], a, "building_id", true);
            var size = Program.Master.Scalar("SELECT size_x FROM building_m WHERE building_m_id = @p0", W.I(a["building_m_id"]));
            int i = size == null ? -1 : Array.IndexOf(ExpandObjectSizes, W.I(size));
            if (i >= 0)
            {
                p.ExpandDestroyed[i]++;
            }
        }

        static readonly string[] TrainingResources = { "food", "wood", "stone", "gold" };

        static void ApplyResources(Player p, Dictionary<string, object> a)
        {
            // A command's cost ("cost") is spent and a refund ("restored_resource") given back, as the other sets are.
            foreach (var key in new[] { "added_resource", "used_resource", "cost", "restored_resource" })
            {
                var set = a.ContainsKey(key) ? a[key] as Dictionary<string, object> : null;
                if (set == null)
                {
                    continue;
                }
                int sign = key == "added_resource" || key == "restored_resource" ? 1 : -1;
                foreach (var r in resourceKeys)
                {
                    if (set.ContainsKey(r))
                    {
                        p.Gain(r, sign * W.L(set[r]));
                    }
                }
            }
            if (a.ContainsKey("used_money"))
            {
                p.Gain("money", -W.L(a["used_money"]));
            }
        }

        const int CityTutorialClear = 3;

        /// <summary>
        /// The tutorial's end fills the free places of the soldier stock with the first soldier, as the client does
        /// before it saves (PlayerService.EndTutorial sends no soldiers).
        /// </summary>
        static void FillSoldierStock(Player p)
        {
            var master = Program.Master;
            long capacity = 0;
            foreach (var b in ((List<object>)p.Interior["buildings"]).Cast<Dictionary<string, object>>())
            {
                var c = master.Scalar("SELECT capacity FROM building_soldier_stock_m WHERE building_m_id = @p0 AND building_level = @p1", W.I(b["building_m_id"]), W.I(b["level"]));
                capacity += c == null ? 0 : W.L(c);
            }
            long have = ((List<object>)p.Interior["soldiers"]).Cast<Dictionary<string, object>>().Sum(x => W.L(x["amount"]));
            var soldier = master.Scalar("SELECT constant_value FROM aoe_constant WHERE constant_key = @p0", "INITIAL_SOLDIER_ID");
            if (soldier != null && capacity > have)
            {
                MergeSoldiers(p, new List<object> { W.D("soldier_m_id", W.I(soldier), "amount", capacity - have) });
            }
        }

        static void MergeSoldiers(Player p, List<object> added)
        {
            var soldiers = (List<object>)p.Interior["soldiers"];
            foreach (var s in added.OfType<Dictionary<string, object>>())
            {
                string key = s.Keys.FirstOrDefault(k => k.EndsWith("_m_id") || k == "soldier_id");
                var have = key == null ? null : soldiers.Cast<Dictionary<string, object>>().FirstOrDefault(x => x.ContainsKey(key) && W.L(x[key]) == W.L(s[key]));
                if (have == null)
                {
                    soldiers.Add(new Dictionary<string, object>(s));
                }
                else
                {
                    foreach (var kv in s.Where(kv => kv.Key != key))
                    {
                        have[kv.Key] = kv.Value is long || kv.Value is int ? (object)(W.L(have.ContainsKey(kv.Key) ? have[kv.Key] : 0) + W.L(kv.Value)) : kv.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps one record per key value: the command's fields (other than resources and costs) are written onto it.
        /// </summary>
        static void UpsertBy(List<object> list, Dictionary<string, object> a, string key, bool remove)
        {
            var row = list.Cast<Dictionary<string, object>>().FirstOrDefault(x => x.ContainsKey(key) && W.L(x[key]) == W.L(a[key]));
            if (remove)
            {
                if (row != null)
                {
                    list.Remove(row);
                }
                return;
            }
            if (row == null)
            {
                row = new Dictionary<string, object>();
                list.Add(row);
            }
            foreach (var kv in a)
            {
                if (kv.Key == "added_resource" || kv.Key == "used_resource" || kv.Key == "used_money" || kv.Key == "command_id"
                    || kv.Key == "command" || kv.Key == "type" || kv.Key == "command_type")
                {
                    continue;
                }
                row[kv.Key] = kv.Value;
            }
        }

        static Dictionary<string, object> OtherCity(Request req)
        {
            var target = Program.World.Require(req.Int("target_person_id"));
            var visitor = req.Player;
            if (target != visitor)
            {
                target.Footprints.RemoveAll(f => W.I(((Dictionary<string, object>)f)["person_id"]) == visitor.Id);
                target.Footprints.Insert(0, W.D("person_id", visitor.Id, "visited_at", req.Now));
            }
            var interior = target.Interior;
            return W.D(
                "person", target.Other(),
                "city_data", W.D("buildings_data", interior["buildings"], "building_items", interior["building_items"],
                    "soldiers", interior["soldiers"], "max_building_id", interior["max_building_id"],
                    "resource_bonuses", interior["resource_bonuses"], "unlocked_technologies", interior["unlocked_technologies"],
                    "one_x_one_expand_object_destroyed_count", target.ExpandDestroyed[0],
                    "two_x_two_expand_object_destroyed_count", target.ExpandDestroyed[1],
                    "four_x_four_expand_object_destroyed_count", target.ExpandDestroyed[2]),
                "civilization_data", W.D("civilizations_age_data", target.Civilization["civilizations"]));
        }
    }
}
