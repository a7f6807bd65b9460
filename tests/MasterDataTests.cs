using System.IO;
using System.Linq;
using DataModel;
using DataModelImplements;
using Mono.Data.Sqlite;
using Sisters;
using Xunit;

/// <summary>
/// The master database that ships with the client (src/MasterData) loads into the repositories
/// that the game reads its masters through, as LoadDB has SqliteMasterLoader load it.
/// </summary>
public class MasterDataTests
{
    private static string MasterDataFile(string name)
    {
        var dir = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Client.slnx")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "src", "MasterData", name);
    }

    private static void Run(SqliteConnection conn, string file)
    {
        using (var cmd = conn.CreateCommand())
        {
            cmd.CommandText = File.ReadAllText(MasterDataFile(file));
            cmd.ExecuteNonQuery();
        }
    }

    [Fact]
    public void ShippedMasterDatabaseLoadsIntoTheRepositories()
    {
        using (var conn = new SqliteConnection("Data Source=:memory:"))
        {
            conn.Open();
            Run(conn, "schema.sql");
            Run(conn, "rows.sql");

            Assert.Equal(1, MasterDataVersion.LoadAll(conn, string.Empty).Single().version);

            // Preload: the UI dictionary and the localizer. The dictionary ships empty, so a key
            // comes back as it is.
            SqliteMasterLoader.Preload(conn, LanguageCode.en);
            Assert.False(G.uiDicMapping.Contains("HOME_TITLE"));
            Assert.Equal("CIVILIZATION_NAME_1", Localizer.Translate("CIVILIZATION_NAME_1"));

            // Load: every constant that the client requires is there.
            SqliteMasterLoader.Load(conn, 0);
            var constant = G.constant;
            Assert.Equal(1, constant.COUNTRY_M_ID_DEFAULT);

            // The first civilization, its ages and levels, and its technology.
            var technology = G.technologyMRepos;
            var civilization = technology.GetCivilizationMaster((int)CivilizationType.BRITONS);
            Assert.Equal("CIVILIZATION_NAME_1", civilization.Name);
            Assert.Equal(1, technology.GetCivilizationAgeMaster(civilization.civilization_m_id, 2).IncreaseAgeLevel);
            Assert.Equal(6, technology.GetCivilizationMaxLevel(civilization.civilization_m_id));
            Assert.Equal(100, technology.GetCivilizationLevelMaster(civilization.civilization_m_id, 2).level_exp);
            var tech = technology.GetTechnologyMastersAvailable().First();
            Assert.Equal(civilization.civilization_m_id, technology.GetTechnologyCivilizationMasterList(tech.technology_m_id).Single().civilization_m_id);
            Assert.Equal(SoldierCategory.spear_man, technology.getBattleSoldierCategory()[SoldierType.spear_man]);

            // The tutorials that a new player goes through.
            var tutorial = G.tutorialMRepos;
            Assert.Equal(TutorialCommand.go_technology, tutorial.GetTutorialSequenceMaster(constant.TECHNOLOGY_TUTORIAL_ID).Single().command);
            Assert.NotNull(tutorial.GetBattleTutorialMaster(constant.FIRST_BATTLE_TUTORIAL_ID));

            // A campaign stage with its level, conditions and rewards.
            var campaign = G.campaignMRepos;
            var scenario = campaign.GetFirstScenarioMaster();
            var level = campaign.GetCampaignLevelMaster(scenario.campaign_scenario_id, CampaignDifficulty.normal);
            var win = campaign.GetCampaignWinConditionPackMaster(level.win_condition_pack_id).Single();
            Assert.Equal(CampaignTargetType.enemy_garrison, campaign.GetCampaignConditionMaster(win.campaign_condition_id).target_type);
            Assert.Single(campaign.GetCampaignRewardMasterList(scenario.campaign_scenario_id, CampaignDifficulty.normal, true));
            var battle = G.battleMRepos;
            Assert.Equal(level.time_limit_sec, battle.GetMap(level.battle_map_id).time_limit_sec);

            // The secret box draws the heroes of a rarity; the shop sells its items.
            var secretBox = G.secretboxMRepos;
            var box = secretBox.GetSecretBoxMasters(1000).First(b => b.secret_box_m_id == 1);
            Assert.Equal("HERO_NAME_3", secretBox.GetSecretBoxDropMasterHerosByRarity(box.secret_box_m_id, 3).Single().Name);
            var shop = G.shopMRepos;
            Assert.All(shop.GetShopCommodityMasters(), c => Assert.Equal(Sisters.ShopType.item, c.shop_type));
        }
    }
}
