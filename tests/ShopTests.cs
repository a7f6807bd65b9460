/*
 * Each test logs in a player from a variant of ServicesTests.Login, starts a service call, and
 * lets TestHost.Answer serve one canned JSON reply on the listener, getting back the request it
 * received. The test then checks that request's path and form fields, and the state the reply left
 * in G's services, Model.Instance or the instantiated UI. The replies are built by splicing JSON
 * text, using Possession and Reward for the repeated parts. The static state that a test changes
 * (G.Clock, UnityEngine.Engine.Platform) stays with the process, and only the platform is put back
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DataModel;
using DataModelImplements;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// The shop, the objectives and the reward inbox through the services as the program joins them:
/// the shipped master data, a player logged in as Model logs in, and each call answered on loopback port 5000.
/// </summary>
public class ShopTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test opens its own master data
    /// connection and listener, and Dispose releases both when the test ends.
    /// </summary>
    readonly SqliteConnection conn = ServicesTests.LoadMasterData();
    readonly HttpListener listener = TestHost.Listen();

    public void Dispose()
    {
        listener.Close();
        conn.Dispose();
    }

    /// <summary>The login reply of a player past the city tutorial, whose city is saved before each purchase and claim.</summary>
    static readonly string TutorialCleared = ServicesTests.Login.Replace(@"""tutorial_progress"": 0", @"""tutorial_progress"": 3");

    /// <summary>
    /// Returns only a "possession" member, not a whole object, so callers place it between commas
    /// in a reply. Only money varies, and the reply's value becomes the player's balance:
    /// Possession(5) after a 5-gem buy leaves VirtualMoney at 5.
    /// </summary>
    static string Possession(int money)
    {
        return @"""possession"": { ""money"": " + money + @", ""social_point"": 0, ""wood"": 100, ""stone"": 0, ""gold"": 0, ""food"": 150,
            ""merge_success_bonus"": 0, ""obtained_civilization_point"": 0, ""consumed_civilization_point"": 0 }";
    }

    [Fact]
    public void AnItemBoughtWithGemsIsPaidAndTheHoldingsShowWhatIsLeft()
    {
        // Replacing the zero money of the login gives the player 10 gems.
        TestHost.LogIn(listener, TutorialCleared.Replace(@"""money"": 0", @"""money"": 10"));
        Assert.Equal(DataModel.ShopClasses.BuyStatus.OK, G.shopService.GetStatusBuy(1, 5, 1));

        DataModel.ShopClasses.BuyResponse bought = null;
        // The reply's possession carries the 5 gems left after the purchase. Only the first
        // callback of Buy is given, and the wait ends once it has delivered the response.
        var got = TestHost.Answer(listener, "/shop/buy", "{\"error_code\": 0, " + Possession(5) + ", \"items\": [{ \"item_m_id\": 1, \"amount\": 1 }], \"rewards\": [],"
            + " \"limited_commodity_counters\": [], \"alliance_limited_commodity_counters\": [], \"objective_statistics\": []}",
            () => G.shopService.Buy(1, 5, 1, r => bought = r, null, null, null, null, null, null, null), () => bought != null);

        Assert.Equal("/shop/buy", got.Path);
        Assert.Equal("1", got.Form["shop_commodity_m_id"]);
        Assert.Equal(5, G.playerService.VirtualMoney);
        // With 5 gems left, the same check with 2 as its last argument is refused.
        Assert.Equal(DataModel.ShopClasses.BuyStatus.MONEY_NOT_ENOUGH, G.shopService.GetStatusBuy(1, 5, 2));

        // The buy history's holdings: the balance is read from the summary list of the money logs.
        IMoneyBalance balance = null;
        // The holdings come from the single summary entry, which holds 5.
        got = TestHost.Answer(listener, "/shop/money_logs", "{\"error_code\": 0, \"received\": [], \"spent\": [], \"summary\": [{ \"platform\": 99, \"product_id\": \"\", \"money\": 5 }]}",
            () => Model.Instance.D.PurchaseService.GetMoneyBalance(b => balance = b), () => balance != null);
        Assert.Equal("/shop/money_logs", got.Path);
        Assert.Equal(5, balance.TotalMoney);
        Assert.Equal(0, balance.PaymentMoney);
    }

    [Fact]
    public void ASoldOutLimitedItemComesBackAtTheEndOfTheGameDay()
    {
        // At 02:00 UTC the game day began at 05:00 UTC the day before, and with it the counter's period.
        const long day = 20000 * 86400L;
        // The counter was last reset at day - 86400 + 18000, which is 05:00 UTC of the previous
        // day.
        TestHost.LogIn(listener, TutorialCleared.Replace(@"""limited_commodity_counter"": []",
            @"""limited_commodity_counter"": [{ ""shop_commodity_m_id"": 2, ""amount"": 5, ""last_reset_date"": " + (day - 86400 + 18000) + " }]"));
        // The fixed clock reads 02:00 UTC, so the next reset is due at day + 18000. That leaves
        // 18000 - 7200 = 10800 seconds, the 3 * 3600 asserted below.
        G.Clock = new Clock { Now = day + 7200 };

        var item = new ShopCommodity(G.shopMRepos.GetShopCommodityMaster(2));
        Assert.True(item.IsOutOfStock);
        Assert.Equal(3 * 3600, item.LimitedRemainingTimeInToday);
    }

    [Fact]
    public void ARealMoneyPurchaseOfAProductOfTheMasterDataEndsUnpaid()
    {
        TestHost.LogIn(listener, ServicesTests.Login);
        var host = UnityEngine.Engine.Platform;
        // The Android platform routes the purchase through google_product_m and
        // /google/pre_purchase. The previous value is put back in finally because the platform is
        // static.
        UnityEngine.Engine.Platform = UnityEngine.RuntimePlatform.Android;
        try
        {
            // The store is asked for the products of google_product_m on sale, in their order.
            IList<PurchaseProduct> products = null;
            // The assertion right after this call relies on the list being delivered before
            // GetProductList returns.
            DefaultPurchaseCommand.Instance.GetProductList(p => products = p, e => { });
            Assert.Equal(new[] { "gem_1", "gem_2" }, products.Select(p => p.ID));
            Assert.Equal(100, products[0].Amount);

            // The pre-purchase payload is asked of the server; the store takes no payment.
            Jackpot.Billing.PurchaseError error = null;
            // Success does nothing here. The wait ends only when the error callback fires, so the
            // purchase must fail after the pre-purchase reply.
            var got = TestHost.Answer(listener, "/google/pre_purchase", "{\"error_code\": 0, \"payload\": \"p1\"}",
                () => DefaultPurchaseCommand.Instance.Purchase(products[0].Product, () => { }, e => error = e), () => error != null);
            Assert.Equal("/google/pre_purchase", got.Path);
        }
        finally
        {
            UnityEngine.Engine.Platform = host;
        }
    }

    [Fact]
    public void AStandingFarmAchievesTheGuideObjectiveAndItsRewardGoesToTheInbox()
    {
        // The farm of the guide objective stands; the inbox is empty.
        TestHost.LogIn(listener, TutorialCleared.Replace(
            @"""buildings"": [", @"""buildings"": [{ ""building_id"": 2, ""building_m_id"": 2, ""x"": 10, ""y"": 10, ""level"": 1, ""status"": 1,
                ""civilization_id"": 1, ""civilization_age"": 1, ""started_at"": 0, ""end_at"": 0, ""harvested_at"": 0, ""civ_exp_received"": true }, "));
        Assert.False(G.objectiveService.GetIsAchievedFlag(1));
        List<IRewardElement> inbox = null;
        // Fetching the inbox first leaves the reward service with an empty list, so the count of 1
        // checked at the end comes from the reward in the achieve reply.
        TestHost.Answer(listener, "/reward/not_opened_list", "{\"error_code\": 0, \"rewards\": []}", () => G.rewardService.GetNotOpenedList(l => inbox = l), () => inbox != null);

        // The city is saved first, then the objective reported.
        var saved = TestHost.Answer(listener, "/interior/save", "{\"error_code\": 0, \"last_command_id\": 0, " + Possession(0) + "}", () => G.objectiveService.GetEvents(), () => true);
        // No call starts this request: it follows the save on its own. The wait lasts until the
        // objective is marked achieved.
        var got = TestHost.Answer(listener, "/objective/achieve_objectives", "{\"error_code\": 0, \"achieved_objectives\": [{ \"objective_m_id\": 1, \"created_at\": 1000 }],"
            + " \"rewards\": [" + Reward(5, 6, 10) + "]}", () => { }, () => G.objectiveService.GetIsAchievedFlag(1));

        Assert.Equal("/interior/save", saved.Path);
        Assert.Equal("/objective/achieve_objectives", got.Path);
        // Trimming the brackets accepts the ids sent either as "[1]" or as "1".
        Assert.Equal("1", got.Form["objective_ids"].Trim('[', ']'));
        Assert.Contains(G.objectiveService.GetEvents(), e => e is ObjectiveEvent);
        Assert.Equal(1, G.rewardService.GetCountNotOpenedList());
    }

    [Fact]
    public void TheObjectiveListShownAgainOnceAllAreAchievedHasNoRowLeftInTheUnachievedTab()
    {
        TestHost.LogIn(listener, TutorialCleared);
        var go = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Objective/ObjectiveList"));
        var list = go.GetComponent<ObjectiveList>();
        var both = new List<PersonObjective> { new PersonObjective(1), new PersonObjective(2) };
        // The guide objective and the regular one, each under its heading.
        list.InitObjectiveLists(both, new List<PersonObjective>());
        // Four entries: a heading and a row for each of the two objectives.
        Assert.Equal(4, list.ListCount);

        // The pooled screen is set up again after both are achieved.
        list.InitObjectiveLists(new List<PersonObjective>(), both);
        Assert.Equal(0, list.ListCount);
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void AnObjectiveWithABuildingRewardShowsItInItsRowAndItsDetailsAndHidesTheSlotsPastThem()
    {
        TestHost.LogIn(listener, TutorialCleared);
        using (var cmd = conn.CreateCommand())
        {
            // The second objective rewards a farm too, after its gems and materials.
            cmd.CommandText = "INSERT INTO objective_reward_pack_m VALUES (2, 3, 20, 2, 1, 0)";
            cmd.ExecuteNonQuery();
        }
        var go = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Objective/ObjectiveDetails"));
        go.GetComponent<ObjectiveDetails>().SetUp(new PersonObjective(2));
        // The details show reward slots up to index 2 and hide index 3 onwards.
        Assert.True(go.transform.Find("goRewards 2").gameObject.activeSelf);
        Assert.False(go.transform.Find("goRewards 3").gameObject.activeSelf);
        UnityEngine.Object.Destroy(go);
        go = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Objective/ObjectiveCell"));
        go.GetComponent<ObjectiveCell>().Setup(new PersonObjective(2));
        Assert.True(go.transform.Find("goRewards 0").gameObject.activeSelf);
        UnityEngine.Object.Destroy(go);
    }

    /// <summary>
    /// Builds one unopened reward element with the given id, element type and amount. The retrieve
    /// test uses type 6 for gems.
    /// </summary>
    static string Reward(long id, int type, int amount)
    {
        return "{ \"id\": " + id + ", \"game_element_type\": " + type + ", \"element_m_id\": 0, \"amount\": " + amount
            + ", \"reward_reason\": 0, \"show_start\": 0, \"show_end\": null, \"opened_at\": null }";
    }

    [Fact]
    public void AClaimedRewardLeavesTheInboxAndItsGemsArePaidIn()
    {
        TestHost.LogIn(listener, TutorialCleared);
        List<IRewardElement> inbox = null;
        // The inbox starts with reward 1 (type 6, 10 gems) and reward 2 (type 1, amount 100).
        TestHost.Answer(listener, "/reward/not_opened_list", "{\"error_code\": 0, \"rewards\": [" + Reward(1, 6, 10) + ", " + Reward(2, 1, 100) + "]}",
            () => G.rewardService.GetNotOpenedList(l => inbox = l), () => inbox != null);
        Assert.Equal(2, inbox.Count);

        IRewardRetrieveResult result = null;
        // The reply marks reward 1 as opened at 1000 and sets the balance to 10 gems.
        var got = TestHost.Answer(listener, "/reward/retrieve", "{\"error_code\": 0, " + Possession(10) + ", \"heroes\": [], \"items\": [], \"limit_break_results\": [],"
            + " \"rewards\": [" + Reward(1, 6, 10).Replace("\"opened_at\": null", "\"opened_at\": 1000") + "]}",
            () => G.rewardService.Retrieve(new List<long> { 1 }, r => result = r), () => result != null);

        Assert.Equal("/reward/retrieve", got.Path);
        Assert.Equal(10, G.playerService.VirtualMoney);
        Assert.Equal(1, G.rewardService.GetCountNotOpenedList());
        // No reply is served, so the callback has to be answered from the list the service already
        // holds, which now keeps only reward 2.
        G.rewardService.GetNotOpenedList(l => inbox = l);
        Assert.Equal(2, inbox.Single().ID);
    }
}
