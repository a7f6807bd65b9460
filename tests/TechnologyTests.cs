using Daughters;
using DataModel;
using DataModelImplements;
using Mono.Data.Sqlite;
using Sisters;
using UnityEngine;
using Xunit;

/// <summary>
/// The technology tree and the civilization of a player whose login the game applies, over the shipped master data:
/// the player holds a civilization point and the resources of the second age; the first age's advance effect closes on a tap.
/// </summary>
public class TechnologyTests : System.IDisposable
{
    private readonly SqliteConnection conn;
    private readonly Clock clock = new Clock { Now = 1000 };

    public TechnologyTests()
    {
        conn = ServicesTests.LoadMasterData();
        G.Clock = clock;
        string login = ServicesTests.Login
            .Replace(@"""wood"": 100", @"""wood"": 500").Replace(@"""food"": 150", @"""food"": 500")
            .Replace(@"""obtained_civilization_point"": 0", @"""obtained_civilization_point"": 1");
        TestHost.Compose(login);
    }

    public void Dispose()
    {
        conn.Dispose();
    }

    [Fact]
    public void AnUnlockedTechnologyPaysItsPointsAndIsQueuedForTheServer()
    {
        ITechnologyTree tree = G.composition.City.TechnologyTree;
        ITechnology first = tree.GetTechnology(1);
        ITechnology second = tree.GetTechnology(5);
        Assert.Equal(TechnologyUnlockStatus.AVAILABLE, first.UnlockStatus);
        Assert.Equal(TechnologyUnlockStatus.AVAILABLE, second.UnlockStatus);

        first.Unlock();

        Assert.True(first.IsUnlocked);
        Assert.Equal(0, tree.CivilizationPoint);
        InteriorCommand command = G.commandQueue.GetLastCommand();
        Assert.Equal(CommandCode.unlock_technology, command.code);
        Assert.Equal(1, System.Convert.ToInt32(command.data["technology_m_id"]));
        Assert.Equal(1, System.Convert.ToInt32(command.data["civilization_point"]));
        Assert.Equal(TechnologyUnlockStatus.CIVILIZATION_POINT_SHORTAGE, second.UnlockStatus);
    }

    [Fact]
    public void ACellDisposedInTheLastStepOfItsUnlockThrowsNothingAndDoesNotCallBack()
    {
        // The unlock's sounds go through the sound manager that Model sets up.
        if (Model.Instance == null)
        {
            new GameObject("Model").AddComponent<Model>();
        }
        var cell = Engine.AddObject("TechnologyTreeCellUpgrade", typeof(TechnologyTreeCellUpgrade)).GetComponent<TechnologyTreeCellUpgrade>();
        bool calledBack = false;
        float start = Time.time;
        cell.Unlock(new EffectBase(TechnologyTreeScreen.EfPaths[0], CategoryEnum.Technology), () => calledBack = true);
        // The 1.75 s wait and the 0.2 s elastic scale are over and the 1 s scale back is half done.
        TestHost.RunFrames(() => Time.time > start + 2.45f);

        cell.Dispose();
        TestHost.RunFrames(() => Time.time > start + 3.5f);

        Assert.False(calledBack);
        Object.Destroy(cell.gameObject);
    }

    [Fact]
    public void AnAgeEvolvesForItsCostAndTheCivilizationChangesFreeOnceThenForGems()
    {
        IPlayerCivilization civilizations = G.composition.City.PlayerCivilization;
        Assert.Equal(IncreaseAgeStatus.AVAILABLE, civilizations.CurrentCivilization.GetIncreaseAgeStatus());

        civilizations.CivilizationIncreaseAge();

        Assert.Equal(IncreaseAgeStatus.AGE_INCREASING, civilizations.CurrentCivilization.GetIncreaseAgeStatus());
        Assert.Equal(0, G.playerService.Resource.Food);
        Assert.Equal(CommandCode.civilization_increase_age, G.commandQueue.GetLastCommand().code);
        Assert.Equal(ChangeCivilizationStatus.AGE_INCREASING, civilizations.GetChangeCivilizationStatus(2));
        clock.Now += 60;
        Assert.Equal(2, civilizations.CurrentCivilization.Age);
        // The evolution's end is the city's event, saved once the home has shown it.
        var events = ((IEventTriggerable)civilizations).GetEvents();
        Assert.IsType<AgeEvolveEvent>(events[0]);
        ((IEventTriggerable)civilizations).Save(events[0]);

        civilizations.ChangeCivilization(2);

        Assert.Equal(2, civilizations.CurrentCivilization.CivilizationID);
        Assert.Equal(CommandCode.change_civilization, G.commandQueue.GetLastCommand().code);
        Assert.Equal(ChangeCivilizationStatus.MONEY_NOT_ENOUGH, civilizations.GetChangeCivilizationStatus(1));
    }

    [Fact]
    public void TheAgeAdvanceEffectOfTheFirstAgeClosesOnATap()
    {
        if (Model.Instance == null)
        {
            new GameObject("Model").AddComponent<Model>();
        }
        // The development tool's key spawns the effect once the civilization's background has loaded; the first age
        // has no earlier one to compare and brings no technology, so nothing fades in.
        var tool = Engine.AddObject("AgeAdvanceEffectTest", typeof(AgeAdvanceEffectTest));
        Engine.PressKey(KeyCode.S);
        TestHost.RunFrames(() => AgeAdvancedEffect.Instance != null);
        var effect = AgeAdvancedEffect.Instance.gameObject;

        UICamera.Notify(effect, "OnClick", null);

        Assert.Null(AgeAdvancedEffect.Instance);
        Assert.False(effect.activeInHierarchy);
        Object.Destroy(tool);
    }
}
