// Stand-in for the game's server: account creation, login, device transfer and the master data version.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    static class AccountApi
    {
        public static void Register()
        {
            Program.Route("account/create", Create, true);
            Program.Route("account/login", Login, true);
            Program.Route("account/transfer", Transfer, true);
            Program.Route("account/master_version", MasterVersion, true);
        }

        static World World
        {
            get { return Program.World; }
        }

        /// <summary>
        /// The version and hash of the master data the client must hold, and the bundles it fetches before the master
        /// data is in (the fonts); the rest it reads from the master data.
        /// </summary>
        static Dictionary<string, object> MasterVersion(Request req)
        {
            var master = Program.Master;
            var bundles = new List<object>();
            if (master.TableExists("asset_bundle_list_m"))
            {
                foreach (var row in master.Query("SELECT filename, filesize, hash FROM asset_bundle_list_m WHERE platform = @p0 AND filename LIKE 'font-%'", req.Int("platform")))
                {
                    bundles.Add(W.D("file_name", row[0], "file_size", row[1], "hash", row[2]));
                }
            }
            return W.D("version", master.Version, "hash", master.Hash, "is_review", false, "asset_bundles", bundles);
        }

        static Dictionary<string, object> Create(Request req)
        {
            byte[] mask = Unwrap(req.Str("mask"));
            var p = new Player
            {
                Id = (int)World.NextId(),
                Uuid = req.Str("uuid"),
                AuthCount = 0,
                DeviceId = req.Str("device_id"),
                DeviceModel = req.Str("device_model"),
            };
            int civ = req.Int("main_civilization_id", 1);
            // The civilization starts at its first level, which brings that level's civilization points.
            object firstPoints = Program.Master.Scalar("SELECT civilization_point FROM civilization_level_m WHERE civilization_m_id = @p0 AND level = 1", civ);
            p.Person = W.D(
                "id", p.Id, "name", req.Str("name"), "level", 1, "exp", 0, "created_at", req.Now,
                "deck_enable_page", 1, "device_token", "", "honor_points", 0, "icon_hero_m_id", 0,
                "known_hero_m_ids", new List<object>(), "language", 0, "last_login_at", req.Now, "last_renamed_at", 0L,
                "matching_changed_counter", 0, "object_id", "", "owning_title_m_id", FirstTitle() == 0 ? new List<object>() : new List<object> { FirstTitle() },
                "remote_push_on", false, "sns_type", 0, "sns_id", "", "tier_class_m_id", FirstTierClass(),
                "title_m_id", FirstTitle(), "tutorial_progress", 0);
            p.Interior = W.D(
                "last_command_id", 0L, "max_building_id", 0, "setting_data", new Dictionary<string, object>(),
                "soldiers", new List<object>(),
                "possession", W.D("money", 0, "social_point", 0, "wood", 500, "stone", 200, "gold", 200, "food", 500,
                    "merge_success_bonus", 0, "obtained_civilization_point", firstPoints == null ? 0 : W.I(firstPoints), "consumed_civilization_point", 0),
                "producing_soldiers", new List<object>(), "building_items", new List<object>(), "buildings", new List<object>(),
                "resource_bonuses", new List<object>(), "unlocked_technologies", AgeUnlockTechnologies(civ, 1),
                "civilization", W.D("main_civilization_id", civ, "changed_civilization_at", null,
                    "civilizations", new List<object> { NewCivilization(civ) }));
            AddTownCenter(p, civ, req.Now);
            AddExpandObjects(p, civ, req.Now);
            p.LoginBonus = W.D("fetched_today", false, "consecutive_days", 0, "last_bonus_aoe_date", null, "chance_count", 0, "shuffled_boxes", new List<object>());
            p.DataLink = W.D("game_center", false, "google_play", false, "reported_achievements", new List<object>());

            var deckHeroes = new List<object>();
            if (Program.Master.TableExists("initial_heroes_m"))
            {
                foreach (var row in Program.Master.Query("SELECT hero_m_id FROM initial_heroes_m WHERE civilization_m_id = @p0 ORDER BY sort_id", civ))
                {
                    var hero = PlayerApi.AddHero(p, Convert.ToInt32(row[0]), req.Now);
                    // Each hero leads the first soldier of the type its first level names.
                    object soldier = Program.Master.Scalar(
                        "SELECT s.id FROM battle_soldier_m s JOIN hero_level_m h ON h.soldier_type = s.soldier_type WHERE h.hero_m_id = @p0 AND h.level = 1 ORDER BY s.id LIMIT 1", row[0]);
                    deckHeroes.Add(W.D("order_id", deckHeroes.Count, "hero_id", hero["id"], "soldier_id", soldier == null ? 0 : Convert.ToInt32(soldier)));
                }
            }
            if (p.Heroes.Count > 0)
            {
                p.Person["icon_hero_m_id"] = ((Dictionary<string, object>)p.Heroes[0])["hero_m_id"];
            }
            p.Decks.Add(W.D("id", World.NextId(), "name", (p.Decks.Count + 1).ToString(), "is_favorite", true, "hero_list", deckHeroes));

            if (req.Form.ContainsKey("service_type"))
            {
                p.Links[req.Int("service_type")] = new[] { req.Str("service_id"), req.Str("passcode") };
                DataLinkFlags(p);
            }
            p.CommonKey = NewKey();
            World.Players.Add(p);
            return W.D("person_id", p.Id, "common_key", Masked(p.CommonKey, mask));
        }

        /// <summary>The technologies of the civilization that the age unlocks by itself (the client unlocks those of later ages).</summary>
        static List<object> AgeUnlockTechnologies(int civ, int age)
        {
            return Program.Master.Query(
                "SELECT t.technology_m_id FROM technology_m t JOIN technology_civilization_m c ON c.technology_m_id = t.technology_m_id WHERE c.civilization_m_id = @p0 AND t.age = @p1 AND t.age_unlock = 1 ORDER BY t.technology_m_id", civ, age)
                .Select(r => (object)Convert.ToInt32(r[0])).ToList();
        }

        static Dictionary<string, object> Login(Request req)
        {
            var p = World.Players.FirstOrDefault(x => x.Uuid == req.Str("uuid"));
            if (p == null)
            {
                throw new ApiError(1009, "no account for this uuid");
            }
            if (req.Int("auth_count") != p.AuthCount + 1)
            {
                throw new ApiError(1006, "auth count mismatch", W.D("auth_count", p.AuthCount));
            }
            p.AuthCount++;
            p.Token = Guid.NewGuid().ToString("N");
            p.Person["last_login_at"] = req.Now;
            PlayerApi.DailyLoginBonus(p, req.Now);
            var data = PersonData(p);
            data["token"] = p.Token;
            return data;
        }

        /// <summary>
        /// Moves an account, found by its data link, to this device with a new uuid and common key.
        /// </summary>
        static Dictionary<string, object> Transfer(Request req)
        {
            byte[] mask = Unwrap(req.Str("mask"));
            var p = World.Require(req.Int("person_id"));
            string[] link;
            if (!p.Links.TryGetValue(req.Int("service_type"), out link) || link[0] != req.Str("service_id") || link[1] != req.Str("passcode"))
            {
                throw new ApiError(1004, "data link does not match");
            }
            p.Uuid = req.Str("uuid");
            p.DeviceId = req.Str("device_id");
            p.DeviceModel = req.Str("device_model");
            // The device keeps its count of logins across players, so it goes on from that of the device's player, if any.
            p.AuthCount = req.Player == null ? 0 : req.Player.AuthCount;
            p.Token = null;
            p.CommonKey = NewKey();
            return W.D("person_id", p.Id, "common_key", Masked(p.CommonKey, mask));
        }

        /// <summary>
        /// The whole of a player's data, as login gives it.
        /// </summary>
        public static Dictionary<string, object> PersonData(Player p)
        {
            var alliance = World.Alliance(p.AllianceId);
            var app = p.JoinApplicationAllianceId == null ? null : AllianceApi.JoinApplicationWithAlliance(p);
            p.Interior["setting_data"] = p.Interior["setting_data"] ?? new Dictionary<string, object>();
            return W.D(
                "alliance_limited_commodity_counter", p.AllianceLimitedCommodityCounter,
                "alliance", alliance == null ? null : AllianceApi.Private(alliance),
                "alliance_member_list", alliance == null ? new List<object>() : AllianceApi.Members(alliance),
                "my_join_application", app,
                "decks", p.Decks,
                "heroes", p.Heroes,
                "items", p.Items,
                "limited_commodity_counter", p.LimitedCommodityCounter,
                "person", p.Person,
                "token", p.Token,
                "dbhash", Program.Master.Hash,
                "async_offensive_battle_count", W.D("battle_win_count", p.AsyncWinCount),
                "login_bonus_info", p.LoginBonus,
                "special_news", MiscApi.SpecialNews(),
                "one_x_one_expand_object_destroyed_count", p.ExpandDestroyed[0],
                "two_x_two_expand_object_destroyed_count", p.ExpandDestroyed[1],
                "four_x_four_expand_object_destroyed_count", p.ExpandDestroyed[2],
                "achieved_objectives", p.AchievedObjectives,
                "objective_statistic", p.ObjectiveStatistic,
                "interior", p.Interior,
                "data_link", p.DataLink,
                "rob_req", BattleApi.RobRequest(p, DateTimeOffset.UtcNow.ToUnixTimeSeconds()),
                "is_in_japan", false);
        }

        /// <summary>A new city has its town center (the master's building of category 1 for the civilization), built, at the city's first tile.</summary>
        static void AddTownCenter(Player p, int civ, long now)
        {
            object id = Program.Master.Scalar(
                "SELECT building_m_id FROM building_m WHERE building_category = 1 AND (civilization_m_id IS NULL OR civilization_m_id = @p0) ORDER BY sort LIMIT 1", civ);
            if (id == null)
            {
                return;
            }
            ((List<object>)p.Interior["buildings"]).Add(W.D(
                "building_id", 1, "building_m_id", Convert.ToInt32(id), "x", 0, "y", 0, "level", 1, "status", 1,
                "civilization_id", civ, "civilization_age", 1, "started_at", now, "end_at", now, "harvested_at", now,
                "civ_exp_received", true));
            p.Interior["max_building_id"] = 1;
        }

        /// <summary>
        /// A new city has the master's expand objects (category 90) on the ground beside its town center (4 tiles wide),
        /// in a row along the city's edge, a tile apart.
        /// </summary>
        static void AddExpandObjects(Player p, int civ, long now)
        {
            int x = 5;
            foreach (var row in Program.Master.Query("SELECT building_m_id, size_x FROM building_m WHERE building_category = 90 ORDER BY sort"))
            {
                int id = W.I(p.Interior["max_building_id"]) + 1;
                ((List<object>)p.Interior["buildings"]).Add(W.D(
                    "building_id", id, "building_m_id", Convert.ToInt32(row[0]), "x", x, "y", 0, "level", 1, "status", 1,
                    "civilization_id", civ, "civilization_age", 1, "started_at", now, "end_at", now, "harvested_at", now,
                    "civ_exp_received", true));
                p.Interior["max_building_id"] = id;
                x += Convert.ToInt32(row[1]) + 1;
            }
        }

        public static Dictionary<string, object> NewCivilization(int civ)
        {
            return W.D("civilization_m_id", civ, "level", 1, "level_exp", 0, "age", 1, "increase_age_time", 0L);
        }

        public static void DataLinkFlags(Player p)
        {
            p.DataLink["game_center"] = p.Links.ContainsKey(1);
            p.DataLink["google_play"] = p.Links.ContainsKey(2);
        }

        static int FirstTierClass()
        {
            if (Program.Master.TableExists("tier_classes_m"))
            {
                object id = Program.Master.Scalar("SELECT id FROM tier_classes_m ORDER BY id LIMIT 1");
                return id == null ? 0 : Convert.ToInt32(id);
            }
            return 0;
        }

        /// <summary>A new player holds the first title (of the lowest grade), as the screens that show the player's title read it.</summary>
        static int FirstTitle()
        {
            object id = Program.Master.Scalar("SELECT id FROM person_title_m ORDER BY grade, id LIMIT 1");
            return id == null ? 0 : Convert.ToInt32(id);
        }

        static byte[] Unwrap(string mask)
        {
            try
            {
                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(ServerKey.RsaPrivateKey);
                    return rsa.Decrypt(Convert.FromBase64String(mask), true);
                }
            }
            catch (Exception)
            {
                throw new ApiError(1004, "mask can not be read");
            }
        }

        static string NewKey()
        {
            var bytes = new byte[24];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return Convert.ToBase64String(bytes);
        }

        static string Masked(string key, byte[] mask)
        {
            byte[] data = Encoding.UTF8.GetBytes(key);
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= mask[i % mask.Length];
            }
            return Convert.ToBase64String(data);
        }
    }
}
