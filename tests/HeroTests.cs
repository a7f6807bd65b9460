using System.Collections.Generic;
using System.Linq;
using DataModel;
using DataModel.TroopsClasses;
using DataModelImplements;
using Mono.Data.Sqlite;
using Sisters;
using Xunit;

/// <summary>
/// Heroes, decks and the secret box through the services as the game builds them: the shipped master
/// data loaded as SqliteMasterLoader loads it, and a login reply applied by DataModelComposition.
/// </summary>
public class HeroTests : System.IDisposable
{
    private readonly SqliteConnection conn = ServicesTests.LoadMasterData();

    private static void LogIn(string login)
    {
        // The game's clock, as Model's connection sets it; the secret boxes are on sale by it.
        G.Clock = RuntimeClock.Instance;
        TestHost.Compose(login);
    }

    public void Dispose()
    {
        conn.Dispose();
    }

    [Fact]
    public void AMaterialEnchantCostsTheRarityRatePerItemAndItsExperienceClimbsToTheLevelCap()
    {
        LogIn(ServicesTests.Login.Replace(@"""items"": []", @"""items"": [{ ""item_m_id"": 2, ""amount"": 3 }]"));
        IDeckService decks = G.composition.DeckService;
        IHero hero = decks.GetHeroByID(11);

        Assert.Equal(ItemEffectType.hero_merge_rate_up, G.composition.ItemService.GetMergeEnchantItems().OwnedItems.Single().Type);
        var cost = decks.GetMergeEnchantCost(hero, new List<int> { 2, 2 });
        Assert.Equal(200, cost.Food);
        Assert.Equal(200, cost.Wood);
        int exp = decks.getMergeResultExp(new List<int> { 2, 2 });
        Assert.Equal(300, exp);
        // Two levels' worth; the hero stops at its rarity's level cap (3).
        Assert.Equal(3, decks.GetEnchantHeroExpAndLevel(hero, exp + 1000).HeroNextLevel);
        // The bonus rates are per million: the first level's is 1.0, no change.
        Assert.Equal(1.0, hero.Parameter1Rate);
    }

    [Fact]
    public void AHeroAtItsLevelCapCountsItsExperienceFromTheStartOfItsLevel()
    {
        LogIn(ServicesTests.Login.Replace(@"""exp"": 0, ""level_cap_up_count"": 0, ""level"": 1, ""hero_m_id"": 1", @"""exp"": 400, ""level_cap_up_count"": 0, ""level"": 3, ""hero_m_id"": 1"));
        IHero hero = G.composition.DeckService.GetHeroByID(11);

        // At level 3, its cap, 400 is 100 into the level (300 to 600).
        Assert.Equal(100, hero.Exp);
        Assert.Equal(150, G.composition.DeckService.GetEnchantHeroExpAndLevel(hero, 50).HeroExp);
    }

    [Fact]
    public void AnEditedDeckIsSavedWithTheHeroLeftOutAndIsNoLongerChanged()
    {
        using (var listener = TestHost.Listen())
        {
            TestHost.LogIn(listener, ServicesTests.Login.Replace(@"""tutorial_progress"": 0", @"""tutorial_progress"": 3")
                .Replace(@"""soldier_id"": 0 }]", @"""soldier_id"": 0 }, { ""order_id"": 1, ""hero_id"": 12, ""soldier_id"": 0 }]"));
            IDeckService decks = G.composition.DeckService;

            // The deck screen's hero list: the member's own hero, picked again, leaves the deck.
            Assert.True(decks.SetHero(0, 1, null));
            Assert.True(decks.IsChanged);
            bool saved = false;
            var got = TestHost.Answer(listener, "/deck/set", "{\"error_code\": 0, \"objective_statistics\": []}", () => decks.SaveDeck(() => saved = true), () => saved);

            var sent = (List<object>)((Dictionary<string, object>)MiniJSON.Json.Deserialize(got.Form["decks_json"]))["decks"];
            var members = (List<object>)((Dictionary<string, object>)sent[0])["hero_list"];
            Assert.Equal(new object[] { 11L }, members.Select(m => ((Dictionary<string, object>)m)["hero_id"]).ToArray());
            Assert.False(decks.IsChanged);
            // The last hero of a deck stays.
            Assert.False(decks.SetHero(0, 0, null));
        }
    }

    [Fact]
    public void ADeckPageIsBoughtOnlyWithTheGemsItCostsAndUpToTheLastPage()
    {
        LogIn(ServicesTests.Login);
        IDeckService decks = G.composition.DeckService;

        Assert.Equal(BuyDeckStatus.NOT_ENOUGH_MONEY, decks.GetBuyDeckStatus());

        LogIn(ServicesTests.Login.Replace(@"""money"": 0", @"""money"": 100"));
        decks = G.composition.DeckService;
        Assert.Equal(BuyDeckStatus.OK, decks.GetBuyDeckStatus());

        LogIn(ServicesTests.Login.Replace(@"""money"": 0", @"""money"": 100").Replace(@"""deck_enable_page"": 1", @"""deck_enable_page"": 5"));
        Assert.Equal(BuyDeckStatus.MAX_DECK_OWNING, G.composition.DeckService.GetBuyDeckStatus());
    }

    [Fact]
    public void TheSecretBoxesDrawByTheirRatesAndArePaidByWhatThePlayerHolds()
    {
        LogIn(ServicesTests.Login);
        ISecretBoxService boxes = G.composition.SecretBoxService;

        var active = boxes.GetActiveSecretBoxes();
        Assert.Equal(new[] { DataModel.SecretBoxType.Premium, DataModel.SecretBoxType.Normal }, active.Select(b => b.Type).ToArray());
        Assert.Equal(new[] { 0.05, 0.25, 0.7 }, boxes.GetSecretBoxDrops(1).Select(d => System.Math.Round(d.Probability, 6)).ToArray());
        Assert.Equal(SecretBoxUseStatus.NOT_ENOUGH_VIRTUAL_MONEY, boxes.GetSecretBoxUseStatus(1));
        Assert.Equal(SecretBoxUseStatus.NOT_ENOUGH_SOCIAL_POINT, boxes.GetSecretBoxUseStatus(2));
        // A box listed before points come (as its tab keeps it) reads what the player holds now.
        G.playerService.SocialPoint = 4;
        Assert.Equal(4, active[1].OwnValue);
    }

    [Fact]
    public void ADrawOfAHeroPastItsLastLimitBreakPaysItsPriceOnceOnTopOfThePossessionReplied()
    {
        using (var listener = TestHost.Listen())
        {
            TestHost.LogIn(listener, ServicesTests.Login.Replace(@"""tutorial_progress"": 0", @"""tutorial_progress"": 3").Replace(@"""social_point"": 0", @"""social_point"": 3").Replace(@"""level_cap_up_count"": 0, ""level"": 1, ""hero_m_id"": 1",
                @"""level_cap_up_count"": 2, ""level"": 1, ""hero_m_id"": 1"));
            ISecretBox box = G.composition.SecretBoxService.GetActiveSecretBoxes()[1];

            SecretBoxResult drawn = null;
            var got = TestHost.Answer(listener, "/secret_box/use", @"{ ""error_code"": 0, ""person_hero"": " + Hero11 + @", ""heroes"": [" + Hero11 + @"], ""items"": [], ""objective_statistics"": [],
                ""possession"": { ""money"": 0, ""social_point"": 2, ""wood"": 100, ""stone"": 0, ""gold"": 0, ""food"": 150 },
                ""limit_break_result"": { ""result_type"": 4, ""hero_level_cap_changes"": { ""before"": 5, ""after"": 5 },
                    ""hero_level_cap_up_count_changes"": { ""before"": 2, ""after"": 2 }, ""sell_hero_price"": 1, ""person_hero"": " + Hero11 + " } }",
                () => G.composition.SecretBoxService.SecretBoxUse(box, r => drawn = r, null), () => drawn != null);

            Assert.Equal(((int)GameElementType.social_point).ToString(), got.Form["cost_type"]);
            Assert.True(drawn.HeroLimitBreak.IsAlreadyMaxLimitBreak);
            Assert.Equal(11, drawn.GainHero.person_hero_id);
            // The server's 3 - 1 + 1: the reply's possession has paid the draw, the result brings the price.
            Assert.Equal(3, G.playerService.SocialPoint);
            Assert.Equal(3, box.OwnValue);
        }
    }

    const string Hero11 = @"{ ""id"": 11, ""exp"": 0, ""level_cap_up_count"": 2, ""level"": 1, ""hero_m_id"": 1, ""created_at"": 0 }";
}
