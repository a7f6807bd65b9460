/*
 * Builds the game's services from the shipped master data and a fixed login reply, then checks
 * building and hero-selling rules against them. LoadMasterData creates an in-memory SQLite
 * database from schema.sql and then rows.sql, loads it through SqliteMasterLoader, and returns the
 * open connection; the caller owns it and disposes it, as this class and the options and scene
 * tests do. The constructor sets G.Clock to a clock fixed at 1000 and then applies Login through
 * TestHost.Compose. Tests move time forward by changing clock.Now.
 */
using System.IO;
using DataModel;
using DataModel.BuildingClasses;
using DataModel.TroopsClasses;
using DataModelImplements;
using Mono.Data.Sqlite;
using Sisters;
using Xunit;

/// <summary>
/// The services as the game builds them: the shipped master data loaded as SqliteMasterLoader
/// loads it, and a login reply applied by DataModelComposition.
/// </summary>
public class ServicesTests : System.IDisposable
{
    /// <summary>
    /// Player 7 owns heroes 11 and 12, and only 11 sits in deck 1. The interior starts with 100
    /// wood and 150 food and has one building, id 1, at 0,0. The reply's timestamp of 1000 equals
    /// the test clock.
    /// </summary>
    internal const string Login = @"{
        ""alliance_limited_commodity_counter"": [], ""alliance"": null, ""alliance_member_list"": [], ""my_join_application"": null,
        ""decks"": [{ ""id"": 1, ""name"": """", ""is_favorite"": true, ""hero_list"": [{ ""order_id"": 0, ""hero_id"": 11, ""soldier_id"": 0 }] }],
        ""heroes"": [{ ""id"": 11, ""exp"": 0, ""level_cap_up_count"": 0, ""level"": 1, ""hero_m_id"": 1, ""created_at"": 0 },
                     { ""id"": 12, ""exp"": 0, ""level_cap_up_count"": 0, ""level"": 1, ""hero_m_id"": 2, ""created_at"": 0 }],
        ""items"": [], ""limited_commodity_counter"": [],
        ""person"": { ""id"": 7, ""name"": ""p"", ""level"": 1, ""exp"": 0, ""created_at"": 0, ""deck_enable_page"": 1, ""device_token"": """",
                      ""honor_points"": 0, ""icon_hero_m_id"": 1, ""known_hero_m_ids"": [], ""language"": 0, ""last_login_at"": 0,
                      ""last_renamed_at"": 0, ""matching_changed_counter"": 0, ""object_id"": """", ""owning_title_m_id"": [],
                      ""remote_push_on"": false, ""sns_type"": 0, ""sns_id"": """", ""tier_class_m_id"": 1, ""title_m_id"": 0, ""tutorial_progress"": 0 },
        ""error_code"": 0, ""token"": ""t"", ""dbhash"": """", ""timestamp"": 1000, ""async_offensive_battle_count"": { ""battle_win_count"": 0 },
        ""login_bonus_info"": { ""fetched_today"": true, ""consecutive_days"": 1, ""last_bonus_aoe_date"": null, ""chance_count"": 0, ""shuffled_boxes"": [] },
        ""special_news"": [], ""one_x_one_expand_object_destroyed_count"": 0, ""two_x_two_expand_object_destroyed_count"": 0,
        ""four_x_four_expand_object_destroyed_count"": 0, ""achieved_objectives"": [], ""objective_statistic"": [],
        ""interior"": { ""last_command_id"": 0, ""max_building_id"": 1, ""setting_data"": {}, ""soldiers"": [],
            ""possession"": { ""money"": 0, ""social_point"": 0, ""wood"": 100, ""stone"": 0, ""gold"": 0, ""food"": 150,
                              ""merge_success_bonus"": 0, ""obtained_civilization_point"": 0, ""consumed_civilization_point"": 0 },
            ""producing_soldiers"": [], ""building_items"": [],
            ""buildings"": [{ ""building_id"": 1, ""building_m_id"": 1, ""x"": 0, ""y"": 0, ""level"": 1, ""status"": 1,
                              ""civilization_id"": 1, ""civilization_age"": 1, ""started_at"": 0, ""end_at"": 0, ""harvested_at"": 0, ""civ_exp_received"": true }],
            ""resource_bonuses"": [], ""unlocked_technologies"": [],
            ""civilization"": { ""main_civilization_id"": 1, ""changed_civilization_at"": null,
                                ""civilizations"": [{ ""civilization_m_id"": 1, ""level"": 1, ""level_exp"": 0, ""age"": 1, ""increase_age_time"": 0 }] } },
        ""data_link"": { ""game_center"": false, ""google_play"": false, ""reported_achievements"": [] },
        ""rob_req"": 0, ""is_in_japan"": false }";

    private readonly SqliteConnection conn;
    /// <summary>
    /// Time is driven only through Now, so a building's progress depends on what a test adds and
    /// not on wall time.
    /// </summary>
    private readonly Clock clock = new Clock { Now = 1000 };

    /// <summary>The shipped master data, loaded as SqliteMasterLoader loads it.</summary>
    internal static SqliteConnection LoadMasterData()
    {
        // An in-memory SQLite database lasts only as long as its connection, which is why the open
        // connection is returned and not closed here.
        var conn = new SqliteConnection("Data Source=:memory:");
        conn.Open();
        // schema.sql has to run before rows.sql so that the tables exist when the rows are
        // inserted.
        foreach (var file in new[] { "schema.sql", "rows.sql" })
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = File.ReadAllText(TestHost.ProjectFile("src", "MasterData", file));
                cmd.ExecuteNonQuery();
            }
        }
        SqliteMasterLoader.Load(conn, 0);
        return conn;
    }

    public ServicesTests()
    {
        conn = LoadMasterData();
        G.Clock = clock;
        TestHost.Compose(Login);
    }

    public void Dispose()
    {
        conn.Dispose();
    }

    [Fact]
    public void BuildingPaysItsCostQueuesTheCommandAndStandsWhenItsPeriodHasPassed()
    {
        ICity city = G.composition.City;

        // This builds master building 2 at 10,10. The wood goes from 100 to 50, so this build
        // costs 50 wood.
        city.Build(2, 10, 10);

        Assert.Equal(50, G.playerService.Resource.Wood);
        Assert.Equal(CommandCode.city_build, G.commandQueue.GetLastCommand().code);
        // The unsaved commands are backed up on the device, and read back when the server has not got them.
        var restored = InteriorCommandManager.Instance.Restore(-1);
        Assert.Equal(CommandCode.city_build, restored[restored.Count - 1].code);
        Assert.Equal(G.commandQueue.GetLastCommand().data.Count, restored[restored.Count - 1].data.Count);
        var farm = city.GetBuilding(10, 10);
        Assert.Equal(BuildingStatus.UNDER_CONSTRUCTION, farm.Status);
        // Another build of master 2 at 11,11 is refused as NOT_VACANT while the new building
        // stands at 10,10.
        Assert.Equal(BuildStatus.NOT_VACANT, city.GetStatusBuild(2, 11, 11));

        // After the clock moves from 1000 to 1010, the building reports AVAILABLE, so its build
        // period is at most 10, and it stays at level 1.
        clock.Now += 10;

        Assert.Equal(BuildingStatus.AVAILABLE, farm.Status);
        Assert.Equal(1, farm.Level);
    }

    [Fact]
    public void AHeroInADeckCannotBeSold()
    {
        IDeckService decks = G.composition.DeckService;

        // Hero 11 is in deck 1's hero_list and hero 12 is in no deck, so only 11 is refused for
        // being in a deck.
        Assert.Equal(SellHeroStatus.HERO_IS_IN_DECK, decks.GetSellHeroStatus(11));
        Assert.NotEqual(SellHeroStatus.HERO_IS_IN_DECK, decks.GetSellHeroStatus(12));
    }
}
