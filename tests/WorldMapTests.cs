using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DataModel;
using DataModelImplements;
using Mono.Data.Sqlite;
using Sisters;
using UnityEngine;
using Xunit;

/// <summary>
/// The world map, the battle preparation and the battle result (jobs 8, 9 and 11): the services as the game builds them
/// from the shipped master data and a login reply, their calls going over HTTP to loopback port 5000 as Model connects
/// them, answered there as the server stand-in answers.
/// </summary>
public class WorldMapTests : IDisposable
{
    private readonly SqliteConnection conn;
    private readonly HttpListener listener;

    public WorldMapTests()
    {
        conn = ServicesTests.LoadMasterData();
        G.composition = new DataModelComposition(new AccountLoginResponse((Dictionary<string, object>)MiniJSON.Json.Deserialize(ServicesTests.Login)));
        listener = ServerCallTests.Listen();
    }

    public void Dispose()
    {
        listener.Close();
        conn.Dispose();
    }

    /// <summary>Answers the next request with the reply, signed as the server signs it; the path and form it got.</summary>
    private Task<KeyValuePair<string, Dictionary<string, string>>> Serve(string reply)
    {
        return Task.Run(() =>
        {
            var ctx = listener.GetContext();
            var form = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd().Split('&').Select(p => p.Split('='))
                .ToDictionary(kv => Uri.UnescapeDataString(kv[0]), kv => Uri.UnescapeDataString(kv[1]));
            reply = "{\"error_code\":0," + reply.Substring(1);
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(APIConfig.responseCommonKey)))
            {
                ctx.Response.Headers["X-AUTH-SIGNATURE"] = string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(reply)).Select(b => b.ToString("x2")));
            }
            var data = Encoding.UTF8.GetBytes(reply);
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
            return new KeyValuePair<string, Dictionary<string, string>>(ctx.Request.Url.AbsolutePath, form);
        });
    }

    private static void RunFrames(Func<bool> until)
    {
        for (int i = 0; i < 500 && !until(); i++)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(10);
        }
    }

    private const string Possession = @"{ ""money"": 0, ""social_point"": 0, ""wood"": 100, ""stone"": 0, ""gold"": 0, ""food"": 450,
        ""merge_success_bonus"": 0, ""obtained_civilization_point"": 0, ""consumed_civilization_point"": 0 }";

    [Fact]
    public void TheWorldMapShowsTwoScenariosOpeningInTurnAndATreasureTheMapHoldsIsReceived()
    {
        G.campaignService.SelfRefresh(new List<CampaignStatus>(), new List<WorldMapRival>(),
            new List<PersonWorldMapTreasure> { new PersonWorldMapTreasure(new Dictionary<string, object> { { "id", 5L }, { "game_element_type", 1L }, { "amount", 300L }, { "campaign_category_id", 1L } }) });
        ICampaignCategory category = G.campaignService.GetNewestCategory();

        Assert.Equal(2, category.CampaignScenarios.Count);
        Assert.Equal(CampaignLevelStatus.LOCKED, category.CampaignScenarios[1].Easy.Status);
        Assert.Equal(300, category.PersonWorldMapTreasures.Single().Amount);

        var served = Serve("{\"possession\": " + Possession + "}");
        bool received = false;
        G.battleSrvc.worldMapTreasureReceive(category.PersonWorldMapTreasures[0].ID, () => received = true);
        RunFrames(() => received);

        Assert.Equal("/battle/world_map_treasure_receive", served.Result.Key);
        Assert.Equal("5", served.Result.Value["world_map_treasure_id"]);
        Assert.Equal(450, G.playerService.Resource.Food);
    }

    [Fact]
    public void OnceTheFirstScenarioIsClearedTheRivalTutorialsPinsAreTheOpenCategorysNpcs()
    {
        G.campaignService.SelfRefresh(new List<CampaignStatus> { new CampaignStatus(new Dictionary<string, object> { { "campaign_scenario_id", 1L }, { "difficulty", 1L } }) },
            new List<WorldMapRival>(), new List<PersonWorldMapTreasure>());
        G.battleSrvc = new BattleService(new AsyncOffensiveBattleCount(0, 0));

        IWorldMapRival rival = G.campaignService.GetNewestCategory().RivalPersons.Single();

        Assert.True(G.battleSrvc.IsAsyncBattleTutorial);
        Assert.True(rival.IsNPC);
        Assert.Equal(1, rival.PersonId);
        Assert.Equal("NPC_NAME_1", rival.Name);
    }

    [Fact]
    public void TheRivalsPreparationSetsUpTheRivalsFavouriteDeckAsTheEnemy()
    {
        var served = Serve(@"{ ""person"": { ""id"": 8, ""name"": ""r"", ""level"": 3, ""main_civilization_id"": 1, ""main_civilization_level"": 1, ""main_age"": 1,
                ""icon_hero_m_id"": 2, ""last_login_at"": 0, ""sns_type"": 0, ""title_m_id"": 0, ""tier_class_m_id"": 1, ""honor_points"": 0, ""alliance_id"": null },
            ""decks"": [{ ""id"": 3, ""name"": ""1"", ""is_favorite"": false, ""hero_list"": [] },
                        { ""id"": 4, ""name"": ""2"", ""is_favorite"": true, ""hero_list"": [{ ""order_id"": 1, ""hero_id"": 21, ""soldier_id"": 1 }] }],
            ""heroes"": [{ ""id"": 21, ""exp"": 100, ""level_cap_up_count"": 0, ""level"": 2, ""hero_m_id"": 3, ""created_at"": 0 }],
            ""technologies"": [], ""async_resource_reward"": { ""food"": 10, ""wood"": 10, ""gold"": 0, ""stone"": 0 } }");
        bool loaded = false;
        G.battleSrvc.LoadRivalInfo(8, () => loaded = true);
        RunFrames(() => loaded);

        Assert.Equal("/battle/rival_info", served.Result.Key);
        Assert.Equal("8", served.Result.Value["person_id"]);
        Assert.Equal(3, BattleCondition.EnemyArmy[1].hero_m_id);
        Assert.False(BattleCondition.EnemyArmy[0].isValid);
    }

    [Fact]
    public void ACampaignFinishGivesTheDecksHeroesTheirExperienceAndLevelsAsTheResultShowsThem()
    {
        ICampaignLevel level = G.campaignService.GetNewestScenario(G.campaignService.GetNewestCategory()).Easy;
        G.campaignService.StartBattle((CampaignLevel)level, 9);
        var served = Serve(@"{ ""unlocked_campaigns"": [{ ""campaign_scenario_id"": 1, ""difficulty"": 1 }], ""battle_result_rewards"": {
            ""person_level"": { ""before"": 1, ""after"": 1 }, ""person_exp"": { ""before"": 0, ""after"": 50 },
            ""civilization_level"": { ""before"": 1, ""after"": 1 }, ""civilization_exp"": { ""before"": 0, ""after"": 0 },
            ""alliance_level"": { ""before"": 0, ""after"": 0 }, ""alliance_exp"": { ""before"": 0, ""after"": 0 },
            ""hero_level"": [{ ""person_hero_id"": 11, ""before"": 1, ""after"": 2 }], ""hero_exp"": [{ ""person_hero_id"": 11, ""before"": 60, ""after"": 110 }],
            ""food"": { ""before"": 150, ""after"": 250, ""thrown"": 0 }, ""gold"": { ""before"": 0, ""after"": 0, ""thrown"": 0 },
            ""wood"": { ""before"": 100, ""after"": 100, ""thrown"": 0 }, ""stone"": { ""before"": 0, ""after"": 0, ""thrown"": 0 },
            ""money"": { ""before"": 0, ""after"": 0 }, ""social_point"": { ""before"": 0, ""after"": 0 }, ""civilization_point"": 0,
            ""alliance_point"": { ""before"": 0, ""after"": 0 }, ""alliance_rank"": { ""before"": 0, ""after"": 0 }, ""technologies"": [],
            ""limit_break_results"": [], ""hero_rewards"": [], ""item_rewards"": [], ""resource_bonuses"": [], ""reward_person_exp"": 50,
            ""reward_hero_exp"": 50, ""reward_alliance_exp"": 0, ""reward_civilization_exp"": 0, ""objective_statistics"": [], ""repatriated_soldiers"": [] } }");
        BattleResultRewards rewards = null;
        Assert.True(G.campaignService.ReportBattleFinish(true, (r, unlocked) => rewards = r));
        RunFrames(() => rewards != null);
        BattleCondition.SetCampaignMode(true);
        var results = new BattleResults(rewards, true, false, null);

        Assert.Equal("/battle/campaign_finish", served.Result.Key);
        Assert.Equal("9", served.Result.Value["campaign_battle_id"]);
        Assert.True(results.HeroResults[0].IsLevelUp);
        Assert.Null(results.HeroResults[1]);
        Assert.Equal(50, results.PersonResults.RewardExp);
        Assert.True(G.campaignService.HasCleared(1, CampaignDifficulty.easy));
    }
}
