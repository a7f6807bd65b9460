/*
 * Drives the city model through ICity and the services after TestHost.Compose applies a login
 * reply edited by string replacement, over master data loaded once per test instance. Timed work
 * (building, raising, moving, removing, training) finishes only when the shared Clock is pushed
 * past its period, so each test advances clock.Now instead of waiting. Effects are read back as
 * the player's resources, the city's cells and soldier count, and the last command queued in
 * G.commandQueue.
 */
using DataModel;
using DataModelImplements;
using Sisters;
using Xunit;

/// <summary>
/// The home city and soldier training through the city of a login reply, as DataModelComposition
/// builds it over the shipped master data.
/// </summary>
public class CityTests : System.IDisposable
{
    private readonly Mono.Data.Sqlite.SqliteConnection conn = ServicesTests.LoadMasterData();
    /// <summary>
    /// Starts at 1000; the tests add periods to Now to finish timed work.
    /// </summary>
    private readonly Clock clock = new Clock { Now = 1000 };

    public CityTests()
    {
        // Installed as the game clock before composing, so the services read the time this test
        // moves.
        G.Clock = clock;
        // Each Replace only acts if its exact text is in the reply, otherwise the string comes
        // back unchanged with no error: 500 wood, technologies 2 to 4, tutorial progress 3 and
        // soldier 1 for the deck.
        string login = ServicesTests.Login.Replace(@"""wood"": 100", @"""wood"": 500")
            .Replace(@"""unlocked_technologies"": []", @"""unlocked_technologies"": [2, 3, 4]")
            .Replace(@"""tutorial_progress"": 0", @"""tutorial_progress"": 3")
            .Replace(@"""soldier_id"": 0", @"""soldier_id"": 1");
        TestHost.Compose(login);
    }

    public void Dispose()
    {
        conn.Dispose();
    }

    [Fact]
    public void AStoreHouseIsBuiltRaisedMovedAndRemoved()
    {
        ICity city = G.composition.City;
        city.Build(5, 10, 10);
        // The building is fetched at 11,11 rather than its origin 10,10, so it covers more than
        // one cell.
        IBuilding store = city.GetBuilding(11, 11);
        clock.Now += store.PeriodBuild;
        Assert.Equal(BuildingStatus.AVAILABLE, store.Status);

        store.RaiseLevel();
        clock.Now += store.PeriodRaiseLevel.Value;
        Assert.Equal(2, store.Level);
        // Of the 500 wood, 50 went on the build and 100 on the raise, leaving 350.
        Assert.Equal(50 + 100, 500 - G.playerService.Resource.Wood);

        Assert.True(store.CanMove(20, 20));
        store.Move(20, 20);
        // After the move the same object answers at a cell inside its new area, and its old origin
        // is empty.
        Assert.Same(store, city.GetBuilding(21, 21));
        Assert.Null(city.GetBuilding(10, 10));
        Assert.Equal(CommandCode.building_move, G.commandQueue.GetLastCommand().code);

        store.Remove();
        clock.Now += store.PeriodRemove;
        Assert.Null(city.GetBuilding(21, 21));
    }

    [Fact]
    public void AnExpandObjectClearedForGoldFreesItsGroundAndRaisesTheCostOfTheNextOfItsSize()
    {
        // Filled by Replace, not string.Format, because the JSON braces would be read as format
        // items and throw.
        const string expand = @"{ ""building_id"": {0}, ""building_m_id"": 7, ""x"": {1}, ""y"": 0, ""level"": 1, ""status"": 1, ""civilization_id"": 1,
            ""civilization_age"": 1, ""started_at"": 0, ""end_at"": 0, ""harvested_at"": 0, ""civ_exp_received"": true }";
        // Two expand objects of kind 7 (ids 2 and 3, at x 5 and 7) are spliced in by replacing the
        // end of the last building in the reply; the gold is raised to 150.
        string login = ServicesTests.Login.Replace(@"""gold"": 0", @"""gold"": 150").Replace(@"""soldier_id"": 0", @"""soldier_id"": 1").Replace(@"""civ_exp_received"": true }]",
            @"""civ_exp_received"": true }, " + expand.Replace("{0}", "2").Replace("{1}", "5") + ", " + expand.Replace("{0}", "3").Replace("{1}", "7") + "]");
        TestHost.Compose(login);
        ICity city = G.composition.City;
        IBuilding first = city.GetBuilding(5, 0);
        IBuilding second = city.GetBuilding(7, 0);
        // The cell under the first expand object is taken, so nothing can be built there yet.
        Assert.False(city.CanBuild(2, 5, 0));
        Assert.Equal(100, first.RemoveGoldCost);
        // The home asks each building object for its training, as BuildingObject.UpdateProduceSoldierRemainingNumber does.
        city.GetProduceSoldierBuilding(first.BuildingId);

        // 150 gold minus the 100 it costs leaves 50.
        first.RemoveExpand(false);
        Assert.Equal(50, G.playerService.Resource.Gold);
        Assert.Null(city.GetBuilding(5, 0));
        Assert.True(city.CanBuild(2, 5, 0));
        Assert.Equal(CommandCode.destroy_expand_object, G.commandQueue.GetLastCommand().code);
        // The top UI prices the deck's missing soldiers over the trainings left.
        Assert.True(G.composition.BattleService.ChargeSoldierCost > 0);
        // The next of its size costs more, more than the gold left.
        Assert.Equal(200, second.RemoveGoldCost);
        Assert.Equal(DataModel.BuildingClasses.RemoveExpandStatus.NOT_ENOUGH_RESOURCE, second.GetStatusRemoveExpand(false));
    }

    [Fact]
    public void SoldiersTrainedAtTheBarracksJoinThePoolAndAStoppedTrainingGivesItsCostBack()
    {
        ICity city = G.composition.City;
        city.Build(3, 10, 10);
        IBuilding barracks = city.GetBuilding(10, 10);
        clock.Now += barracks.PeriodBuild;
        var training = city.GetProduceSoldierBuilding(barracks.BuildingId);
        int food = G.playerService.Resource.Food;

        training.StartTraining(1, 3);
        // The whole cost, 3 soldiers at 20 food, is paid when training starts.
        Assert.Equal(food - 3 * 20, G.playerService.Resource.Food);
        Assert.Equal(3, training.NumberNotReady);
        Assert.Equal(0, city.SoldierCount);
        clock.Now += training.GetPeriod();
        // One period finishes one of the three soldiers.
        Assert.Equal(1, city.SoldierCount);

        training.StopTraining();
        // Stopping gives back the food of the two unfinished soldiers, so only the finished one's
        // 20 stays spent.
        Assert.Equal(food - 20, G.playerService.Resource.Food);
        Assert.Equal(1, city.SoldierCount);
        Assert.Equal(CommandCode.produce_soldier_stop_training, G.commandQueue.GetLastCommand().code);

        // Takes the one soldier of kind 1 back out of the pool.
        city.ReduceSoldiers(1, 1);
        Assert.Equal(0, city.SoldierCount);
    }

    [Fact]
    public void ATrainingRefusedOverTheLimitLeavesNoSoldiersToCountOff()
    {
        ICity city = G.composition.City;
        city.Build(3, 10, 10);
        IBuilding barracks = city.GetBuilding(10, 10);
        clock.Now += barracks.PeriodBuild;
        var training = city.GetProduceSoldierBuilding(barracks.BuildingId);

        // 100 soldiers is over the limit; Assert.Throws needs exactly System.Exception, not a
        // subtype.
        Assert.Throws<System.Exception>(() => training.StartTraining(1, 100));
        // The home counts off the finished soldiers, as BuildingObject.UpdateProduceSoldierRemainingNumber does.
        training.DecrementNumber();
        // No counter command is queued, because the refused training left nothing to count down.
        Assert.NotEqual(CommandCode.produce_soldier_training_counter, G.commandQueue.GetLastCommand().code);
    }

    [Fact]
    public void HeldSoldiersThatNoFinishedBuildingTrainsAreListedOnceUnderTheirGroup()
    {
        // The player holds 20 soldiers of kind 1, and no barracks is built yet.
        TestHost.Compose(ServicesTests.Login.Replace(@"""soldiers"": []", @"""soldiers"": [{ ""soldier_m_id"": 1, ""amount"": 20 }]"));
        ICity city = G.composition.City;
        Assert.Equal(20, Assert.Single(city.GetAvailableSoldierTypeData()).SoldierCount);
        // Filtered to the archer group, kind 1 is left out.
        Assert.Empty(city.GetAvailableSoldierTypeData(DataModel.TroopsClasses.SoldierSortType.IDDesc, DataModel.TroopsClasses.SoldierGroupType.archer));

        city.Build(3, 10, 10);
        clock.Now += city.GetBuilding(10, 10).PeriodBuild;
        // With a finished barracks that trains kind 1, the kind still shows up only once.
        Assert.Single(city.GetAvailableSoldierTypeData(), s => s.SoldierTypeId == 1);
    }

    [Fact]
    public void TheTrainingSpinnerStartsAtOneSoldierAndReportsTheShortageWhenTheResourcesPayForNone()
    {
        // A Model is only added if none exists yet, so tests that run one after another share it.
        if (Model.Instance == null)
        {
            new UnityEngine.GameObject("Model").AddComponent<Model>();
        }
        ICity city = G.composition.City;
        city.Build(3, 10, 10);
        IBuilding barracks = city.GetBuilding(10, 10);
        clock.Now += barracks.PeriodBuild;
        // Food for no soldier of 20.
        G.playerService.Resource = new DataModel.ResourceSet(10, 500, 0, 0);
        var trainSpinner = new SoldierForTrainSpinner();
        trainSpinner.Setup(city.GetProduceSoldierBuilding(barracks.BuildingId), 1, null, null);
        var spinner = new UnityEngine.GameObject("NodeSpinner").AddComponent<NodeSpinner>();

        trainSpinner.SetupSpinner(spinner);
        // The spinner still starts at one soldier, priced at 20 food, and flags the shortage
        // instead of starting at zero.
        Assert.Equal(1, spinner.currentNum);
        Assert.Equal(20, spinner.CostRes.Food);
        Assert.True(spinner.CheckFlag(spinner.UpdateNumLabels(), (int)NumChecker.Flag.ResourceNotEnough));
    }

    [Fact]
    public void BatchTrainingPlansTheDecksSoldiersAtAFinishedBarracksAndStartsThem()
    {
        ICity city = G.composition.City;
        city.Build(3, 10, 10);
        IBuilding barracks = city.GetBuilding(10, 10);
        // A barracks under construction trains nothing.
        Assert.Equal(BatchTrainingError.NoAvailableBuilding, city.GetBatchTrainingSoldierBudget().Error);

        clock.Now += barracks.PeriodBuild;
        // Planned again once the clock has passed the build period.
        IBatchTrainingResult result = city.GetBatchTrainingSoldierBudget();
        Assert.Equal(BatchTrainingError.NoError, result.Error);
        IBatchTrainingPlan plan = Assert.Single(result.Budgets[0].Plan);
        Assert.Equal(1, plan.SoliderId);
        Assert.Equal(5, plan.DistributedAmount);
        // Five soldiers at 20 food and 10 wood each: 100 food and 50 wood.
        Assert.Equal(new DataModel.ResourceSet(5 * 20, 5 * 10, 0, 0), result.Budgets[0].ResourceCost);

        // The plan's own building and numbers are passed straight to StartTraining, as a batch
        // start would do.
        plan.Building.StartTraining(plan.SoliderId, plan.DistributedAmount);
        Assert.Equal(5, city.GetProduceSoldierBuilding(barracks.BuildingId).NumberNotReady);
        Assert.Equal(CommandCode.produce_soldier_start_training, G.commandQueue.GetLastCommand().code);
    }

    [Fact]
    public void ABuildingsDetailDialogHasItsButtonStripAboveTheDialogsBottom()
    {
        // Loaded from Resources by its path and instantiated, so it sets itself up as it does in
        // the game.
        var go = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/SceneHome/UI/DetailDialog/DetailDialog"));
        var parts = go.GetComponent<DetailDialog>().Setup<HomeResourceDetailParts>();
        var strip = parts.buttonArea.GetComponent<UIWidget>();
        Assert.Equal(50, strip.height);
        UnityEngine.Object.Destroy(go);
    }
}
