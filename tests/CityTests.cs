using System.Collections.Generic;
using DataModel;
using DataModelImplements;
using Sisters;
using Xunit;

/// <summary>
/// The home city (job 4) and soldier training (job 5) through the city of a login reply, as DataModelComposition
/// builds it over the shipped master data.
/// </summary>
public class CityTests : System.IDisposable
{
    private class Clock : IClock
    {
        public long Now { get; set; }

        public void SetTime(long serverTime)
        {
            Now = serverTime;
        }

        public void SetDeviceTime()
        {
        }
    }

    private readonly Mono.Data.Sqlite.SqliteConnection conn = ServicesTests.LoadMasterData();
    private readonly Clock clock = new Clock { Now = 1000 };

    public CityTests()
    {
        G.Clock = clock;
        string login = ServicesTests.Login.Replace(@"""wood"": 100", @"""wood"": 500")
            .Replace(@"""unlocked_technologies"": []", @"""unlocked_technologies"": [2, 3, 4]")
            .Replace(@"""tutorial_progress"": 0", @"""tutorial_progress"": 3")
            .Replace(@"""soldier_id"": 0", @"""soldier_id"": 1");
        G.composition = new DataModelComposition(new AccountLoginResponse((Dictionary<string, object>)MiniJSON.Json.Deserialize(login)));
    }

    public void Dispose()
    {
        conn.Dispose();
    }

    [Fact]
    public void AStoreHouseIsBuiltRaisedMovedAndRemovedAndABarracksHasASizeTheTownHasAModelFor()
    {
        ICity city = G.composition.City;
        // The town's object of a building under construction has models of sizes 1, 2 and 4.
        Assert.Contains(city.GetBuildingSize(3), new[] { 1, 2, 4 });

        city.Build(5, 10, 10);
        IBuilding store = city.GetBuilding(11, 11);
        clock.Now += store.PeriodBuild;
        Assert.Equal(BuildingStatus.AVAILABLE, store.Status);

        store.RaiseLevel();
        clock.Now += store.PeriodRaiseLevel.Value;
        Assert.Equal(2, store.Level);
        Assert.Equal(50 + 100, 500 - G.playerService.Resource.Wood);

        Assert.True(store.CanMove(20, 20));
        store.Move(20, 20);
        Assert.Same(store, city.GetBuilding(21, 21));
        Assert.Null(city.GetBuilding(10, 10));
        Assert.Equal(CommandCode.building_move, G.commandQueue.GetLastCommand().code);

        store.Remove();
        clock.Now += store.PeriodRemove;
        Assert.Null(city.GetBuilding(21, 21));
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
        Assert.Equal(food - 3 * 20, G.playerService.Resource.Food);
        Assert.Equal(3, training.NumberNotReady);
        Assert.Equal(0, city.SoldierCount);
        clock.Now += training.GetPeriod();
        Assert.Equal(1, city.SoldierCount);

        training.StopTraining();
        Assert.Equal(food - 20, G.playerService.Resource.Food);
        Assert.Equal(1, city.SoldierCount);
        Assert.Equal(CommandCode.produce_soldier_stop_training, G.commandQueue.GetLastCommand().code);

        city.ReduceSoldiers(1, 1);
        Assert.Equal(0, city.SoldierCount);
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
        IBatchTrainingResult result = city.GetBatchTrainingSoldierBudget();
        Assert.Equal(BatchTrainingError.NoError, result.Error);
        IBatchTrainingPlan plan = Assert.Single(result.Budgets[0].Plan);
        Assert.Equal(1, plan.SoliderId);
        Assert.Equal(5, plan.DistributedAmount);
        Assert.Equal(new DataModel.ResourceSet(5 * 20, 5 * 10, 0, 0), result.Budgets[0].ResourceCost);

        plan.Building.StartTraining(plan.SoliderId, plan.DistributedAmount);
        Assert.Equal(5, city.GetProduceSoldierBuilding(barracks.BuildingId).NumberNotReady);
        Assert.Equal(CommandCode.produce_soldier_start_training, G.commandQueue.GetLastCommand().code);
    }
}
