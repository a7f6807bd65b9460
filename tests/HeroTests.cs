using System.Collections.Generic;
using System.Linq;
using DataModel;
using DataModel.TroopsClasses;
using DataModelImplements;
using Mono.Data.Sqlite;
using Sisters;
using Xunit;

/// <summary>
/// Heroes, decks and the secret box (jobs 6, 7 and 16) through the services as the game builds them: the shipped master
/// data loaded as SqliteMasterLoader loads it, and a login reply applied by DataModelComposition.
/// </summary>
public class HeroTests : System.IDisposable
{
    private readonly SqliteConnection conn = ServicesTests.LoadMasterData();

    private static void LogIn(string login)
    {
        var reply = new AccountLoginResponse((Dictionary<string, object>)MiniJSON.Json.Deserialize(login));
        // The game's clock, as Model's connection sets it; the secret boxes are on sale by it.
        G.Clock = RuntimeClock.Instance;
        G.composition = new DataModelComposition(reply);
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
    public void TheSecretBoxesDrawByTheirRatesAndASecondCopyBreaksTheLimitOfTheOwnedHero()
    {
        LogIn(ServicesTests.Login);
        ISecretBoxService boxes = G.composition.SecretBoxService;

        var active = boxes.GetActiveSecretBoxes();
        Assert.Equal(new[] { DataModel.SecretBoxType.Premium, DataModel.SecretBoxType.Normal }, active.Select(b => b.Type).ToArray());
        Assert.Equal(new[] { 5.0, 25.0, 70.0 }, boxes.GetSecretBoxDrops(1).Select(d => System.Math.Round(d.Probability, 6)).ToArray());
        Assert.Equal(SecretBoxUseStatus.NOT_ENOUGH_VIRTUAL_MONEY, boxes.GetSecretBoxUseStatus(1));
        Assert.Equal(SecretBoxUseStatus.NOT_ENOUGH_SOCIAL_POINT, boxes.GetSecretBoxUseStatus(2));

        var broken = new LimitBreakResult(LimitBreakResultType.limit_break, new Changes(3, 4), new Changes(0, 1), 0,
            new PersonHero(11, 0, 1, 1, 1, 0));
        G.composition.DeckService.UpdateMergeHeroAndSocialPoint(broken);
        var limitBreak = new HeroLimitBreak(broken);

        Assert.False(limitBreak.IsAlreadyMaxLimitBreak);
        Assert.Equal(4, limitBreak.Hero.CurrentLevelCap);
    }
}
