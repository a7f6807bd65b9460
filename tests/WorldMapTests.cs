/*
 * Checks the world map, the battle preparation and the battle results against a client that really
 * talks HTTP. The constructor opens the master data and a loopback listener, and Dispose closes
 * both; xUnit builds a new instance for each test. Most tests first call TestHost.LogIn, which
 * answers the login and the world map request that follows it. TestHost.Answer then serves one
 * reply at a given path, runs frames until the client's callback fires, and returns the form the
 * client sent, so a test can check both the request and the state the services keep. The tier test
 * uses no network: it drives the honor point animator directly from a TierResults.
 */
using System;
using System.Linq;
using System.Net;
using DataModel;
using DataModelImplements;
using Mono.Data.Sqlite;
using Sisters;
using Xunit;

/// <summary>
/// The world map, the battle preparation and the battle result: the services of a player logged in as
/// Model logs in, over the shipped master data, their calls going over HTTP to loopback port 5000 as Model connects
/// them, answered there as the server stand-in answers.
/// </summary>
public class WorldMapTests : IDisposable
{
    /// <summary>
    /// Kept only so that Dispose can close the master data connection.
    /// </summary>
    private readonly SqliteConnection conn;
    private readonly HttpListener listener;

    public WorldMapTests()
    {
        conn = ServicesTests.LoadMasterData();
        // Listen gives each test a temporary data directory of its own and an empty city command
        // queue, so no state leaks from an earlier test.
        listener = TestHost.Listen();
    }

    public void Dispose()
    {
        // Closing the listener frees the localhost:5000 prefix, which the next test's Listen adds
        // again.
        listener.Close();
        conn.Dispose();
    }

    /// <summary>
    /// The 450 food equals the login's 150 plus the treasure's 300. The treasure test's food check
    /// reads this value back after the reply is applied.
    /// </summary>
    private const string Possession = @"{ ""money"": 0, ""social_point"": 0, ""wood"": 100, ""stone"": 0, ""gold"": 0, ""food"": 450,
        ""merge_success_bonus"": 0, ""obtained_civilization_point"": 0, ""consumed_civilization_point"": 0 }";

    [Fact]
    public void TheWorldMapShowsTwoScenariosApartOpeningInTurnAndATreasureTheMapHoldsIsReceived()
    {
        // The treasure goes into the world map reply that LogIn serves after the login. Its id 5
        // is what the receive request must carry.
        TestHost.LogIn(listener, ServicesTests.Login, treasures: "[{\"id\": 5, \"game_element_type\": 1, \"amount\": 300, \"campaign_category_id\": 1}]");
        ICampaignCategory category = G.campaignService.GetNewestCategory();

        Assert.Equal(2, category.CampaignScenarios.Count);
        // The second scenario's easy level stays locked while the first scenario is not cleared.
        Assert.Equal(CampaignLevelStatus.LOCKED, category.CampaignScenarios[1].Easy.Status);
        Assert.NotEqual(new[] { category.CampaignScenarios[0].PinX, category.CampaignScenarios[0].PinY },
            new[] { category.CampaignScenarios[1].PinX, category.CampaignScenarios[1].PinY });
        Assert.Equal(300, category.PersonWorldMapTreasures.Single().Amount);

        bool received = false;
        // Because a path is given, any request before the one to
        // /battle/world_map_treasure_receive is answered with a bare success.
        var got = TestHost.Answer(listener, "/battle/world_map_treasure_receive", "{\"error_code\": 0, \"possession\": " + Possession + "}",
            () => G.battleSrvc.worldMapTreasureReceive(category.PersonWorldMapTreasures[0].ID, () => received = true), () => received);

        // Form values arrive as unescaped strings, so the id is compared as "5".
        Assert.Equal("5", got.Form["world_map_treasure_id"]);
        Assert.Equal(450, G.playerService.Resource.Food);
    }

    [Fact]
    public void OnceTheFirstScenarioIsClearedTheRivalTutorialsPinsAreTheOpenCategorysNpcs()
    {
        // Passed positionally as campaignStatus: scenario 1 on difficulty 1 counts as cleared in
        // the world map reply.
        TestHost.LogIn(listener, ServicesTests.Login, "[{\"campaign_scenario_id\": 1, \"difficulty\": 1}]");

        // Single also asserts that there is exactly one rival pin.
        IWorldMapRival rival = G.campaignService.GetNewestCategory().RivalPersons.Single();

        Assert.True(G.battleSrvc.IsAsyncBattleTutorial);
        Assert.True(rival.IsNPC);
        Assert.Equal(1, rival.PersonId);
        Assert.Equal("NPC_NAME_1", rival.Name);
    }

    [Fact]
    public void TheRivalsPreparationSetsUpTheRivalsFavouriteDeckAsTheEnemy()
    {
        TestHost.LogIn(listener, ServicesTests.Login);
        bool loaded = false;
        // Only deck 4 is the favourite. Its hero at order_id 1 is person hero 21, whose hero_m_id
        // is 3.
        var got = TestHost.Answer(listener, "/battle/rival_info", @"{ ""error_code"": 0, ""person"": { ""id"": 8, ""name"": ""r"", ""level"": 3, ""main_civilization_id"": 1, ""main_civilization_level"": 1, ""main_age"": 1,
                ""icon_hero_m_id"": 2, ""last_login_at"": 0, ""sns_type"": 0, ""title_m_id"": 0, ""tier_class_m_id"": 1, ""honor_points"": 0, ""alliance_id"": null },
            ""decks"": [{ ""id"": 3, ""name"": ""1"", ""is_favorite"": false, ""hero_list"": [] },
                        { ""id"": 4, ""name"": ""2"", ""is_favorite"": true, ""hero_list"": [{ ""order_id"": 1, ""hero_id"": 21, ""soldier_id"": 1 }] }],
            ""heroes"": [{ ""id"": 21, ""exp"": 100, ""level_cap_up_count"": 0, ""level"": 2, ""hero_m_id"": 3, ""created_at"": 0 }],
            ""technologies"": [], ""async_resource_reward"": { ""food"": 10, ""wood"": 10, ""gold"": 0, ""stone"": 0 } }",
            () => G.battleSrvc.LoadRivalInfo(8, () => loaded = true), () => loaded);

        Assert.Equal("8", got.Form["person_id"]);
        // Order 1 fills slot 1 of the enemy army with hero 21's master id 3, while slot 0 gets no
        // hero and so reads as invalid.
        Assert.Equal(3, BattleCondition.EnemyArmy[1].hero_m_id);
        Assert.False(BattleCondition.EnemyArmy[0].isValid);
    }

    [Fact]
    public void AWinThatCrossesThePromotionPointEndsTheResultsTierWindowOnTheClassReached()
    {
        // As the battle result reads an asynchronous battle's tier reply: the class before the battle first.
        var tier = new TierResults(new Changes(80, 100), new Changes(1, 2), new Changes(0, 0));
        // The class before the battle is set before Initialize reads the results, as the battle
        // result does.
        tier.SetBeforeMasterData();
        var anim = UnityEngine.Engine.AddObject("anim", typeof(BattleResult.HonorPointAnimator)).GetComponent<BattleResult.HonorPointAnimator>();
        var effect = anim.transform.Find("tierEffect").gameObject;
        bool finished = false;
        // HandleFinish is set before Show so that the end of the animation is caught.
        anim.HandleFinish = () => finished = true;
        anim.Initialize(tier);
        anim.Show();
        // The label is checked at the moment the tier effect turns on.
        TestHost.RunFrames(() => effect.activeSelf);

        Assert.Equal("TIER_TITLE_2", anim.transform.Find("classLabel").GetComponent<UILabel>().text);
        TestHost.RunFrames(() => finished);
        Assert.Equal("TIER_TITLE_1", tier.CurrentClassName);
    }

    [Fact]
    public void ACampaignFinishGivesTheDecksHeroesTheirExperienceAndLevelsAsTheResultShowsThem()
    {
        TestHost.LogIn(listener, ServicesTests.Login);
        ICampaignLevel level = G.campaignService.GetNewestScenario(G.campaignService.GetNewestCategory()).Easy;
        // Battle id 9 is what the campaign_finish request must carry as campaign_battle_id.
        G.campaignService.StartBattle((CampaignLevel)level, 9);
        BattleResultRewards rewards = null;
        var got = TestHost.Answer(listener, "/battle/campaign_finish", @"{ ""error_code"": 0, ""unlocked_campaigns"": [{ ""campaign_scenario_id"": 1, ""difficulty"": 1 }], ""battle_result_rewards"": {
            ""person_level"": { ""before"": 1, ""after"": 1 }, ""person_exp"": { ""before"": 0, ""after"": 50 },
            ""civilization_level"": { ""before"": 1, ""after"": 1 }, ""civilization_exp"": { ""before"": 0, ""after"": 0 },
            ""alliance_level"": { ""before"": 0, ""after"": 0 }, ""alliance_exp"": { ""before"": 0, ""after"": 0 },
            ""hero_level"": [{ ""person_hero_id"": 11, ""before"": 1, ""after"": 2 }], ""hero_exp"": [{ ""person_hero_id"": 11, ""before"": 60, ""after"": 110 }],
            ""food"": { ""before"": 150, ""after"": 250, ""thrown"": 0 }, ""gold"": { ""before"": 0, ""after"": 0, ""thrown"": 0 },
            ""wood"": { ""before"": 100, ""after"": 100, ""thrown"": 0 }, ""stone"": { ""before"": 0, ""after"": 0, ""thrown"": 0 },
            ""money"": { ""before"": 0, ""after"": 0 }, ""social_point"": { ""before"": 0, ""after"": 0 }, ""civilization_point"": 0,
            ""alliance_point"": { ""before"": 0, ""after"": 0 }, ""alliance_rank"": { ""before"": 0, ""after"": 0 }, ""technologies"": [],
            ""limit_break_results"": [], ""hero_rewards"": [], ""item_rewards"": [], ""resource_bonuses"": [], ""reward_person_exp"": 50,
            ""reward_hero_exp"": 50, ""reward_alliance_exp"": 0, ""reward_civilization_exp"": 0, ""objective_statistics"": [], ""repatriated_soldiers"": [] } }",
            () => Assert.True(G.campaignService.ReportBattleFinish(true, (r, unlocked) => rewards = r)), () => rewards != null);
        BattleCondition.SetCampaignMode(true);
        var results = new BattleResults(rewards, true, false, null);

        Assert.Equal("9", got.Form["campaign_battle_id"]);
        // Hero 11 goes from level 1 to 2 in hero_level, so its result counts as a level up.
        Assert.True(results.HeroResults[0].IsLevelUp);
        Assert.Equal(50, results.PersonResults.RewardExp);
        // The cleared status comes from the reply's unlocked_campaigns, scenario 1 on difficulty
        // 1.
        Assert.True(G.campaignService.HasCleared(1, CampaignDifficulty.easy));
    }
}
