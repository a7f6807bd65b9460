using System.Collections.Generic;
using System.Linq;
using BattleModel;
using DataModel;
using DataModelImplements;
using Mono.Data.Sqlite;
using Sisters;
using Xunit;

/// <summary>
/// A campaign battle from the level the world map starts: its conditions come from the level, a hero's attacks
/// destroying the enemy's castle win it, a sortied hero uses its skill once, a battle building is built within the resource and its kind's cap, a harvester whose building is lost goes home to its castle, losing the own castle loses it, and the clock running out ends it in a loss.
/// </summary>
public class BattleTests : System.IDisposable
{
    private readonly SqliteConnection conn;
    private readonly List<string> ends = new List<string>();

    public BattleTests()
    {
        conn = ServicesTests.LoadMasterData();
        G.Clock = new Clock { Now = 1000 };
        if (Model.Instance == null)
        {
            new UnityEngine.GameObject("Model").AddComponent<Model>();
        }
        TestHost.Compose(ServicesTests.Login);
        // The level the world map starts, being fought as the campaign's start reply leaves it and set up as its preparation
        // sets it up; the timer and the conditions as BattleMainModel starts them.
        var level = (CampaignLevel)G.campaignService.CampaignCategories[0].CampaignScenarios[0].Easy;
        G.campaignService.StartBattle(level, 9);
        G.campaignService.SetUpDeckData(level);
        BattleTimer.Initialize(BattleCondition.TimeLimit, () => BattleWinLoseConditionModel.SendEvent(CampaignTargetType.none, CampaignActionType.timeout));
        BattleWinLoseConditionModel.InitializeCampaignBattle(null, (isWin, isTimeup, isGiveup, last) => ends.Add(isWin + " " + isTimeup));
    }

    public void Dispose()
    {
        conn.Dispose();
    }

    [Fact]
    public void AHerosAttacksDestroyingTheEnemyCastleWin()
    {
        Assert.Equal(300f, BattleTimer.remainingTime);
        var hero = FieldTrainedHero();
        int enemy = BattleCondition.EnemyArmy.GroupID;
        new BattleBattalionModel(enemy, BattleCondition.EnemyArmy);
        var castle = new BattleGarrisonModel(enemy, BattleCondition.EnemyArmy.AvailableBattleBuildings.Keys.First(), UnityEngine.Vector3.zero);
        castle.Build();
        var targets = new List<BattleBasicModel> { castle };

        BattleTimer.Update(120f);
        hero.Attack(targets);
        Assert.InRange(castle.ParameterModel.HP, 1, castle.ParameterModel.MaxHP - 1);
        Assert.Empty(ends);
        for (int i = 0; i < 1000 && !castle.ParameterModel.IsDead; i++)
        {
            hero.Attack(targets);
        }

        Assert.Equal(new[] { "True False" }, ends);
        Assert.True(BattleWinLoseConditionModel.IsWin);
        Assert.Equal(180f, BattleTimer.remainingTime);
    }

    /// <summary>The player's side with a trained hero, as the tutorial battle fields it, and that hero.</summary>
    private static BattleHeroModel FieldTrainedHero()
    {
        var trained = new BattleSetting();
        G.tutorialService.BattlePreparation(1, trained);
        BattleCondition.SetUpMyArmyData(trained.MyArmy);
        BattleBasicModel.Initialize();
        BattleBuildingModel.Initialize();
        BattleGarrisonModel.Initialize();
        BattleBattalionModel.Initialize();
        BattleMapModel.Initialize();
        new UnityEngine.GameObject("BattleEyeSight").AddComponent<BattleEyeSightModel>().Initialize();
        int me = BattleCondition.MyArmy.GroupID;
        new BattleBattalionModel(me, BattleCondition.MyArmy);
        return BattleBattalionModel.Get(me).AddHero(0, me);
    }

    [Fact]
    public void ASortiedHeroUsesItsSkillOnceAndGetsItsEffect()
    {
        var hero = FieldTrainedHero();
        var param = hero.HeroParam;

        // Still preparing at its castle.
        hero.Prepare(1f);
        Assert.False(hero.CanUseSkill());

        hero.Prepare(0f);
        Assert.True(hero.CanUseSkill());
        Assert.True(hero.UseSkill());
        // The first skill raises the hero's attack power by a tenth while it lasts.
        Assert.Equal(1100000, param.BuffStatuses.GetBuffValue(SkillStateChangeTarget.attack_power));
        Assert.Equal(0, param.SkillRemainCount);
        Assert.False(hero.CanUseSkill());
    }

    [Fact]
    public void LosingTheOwnCastleLoses()
    {
        var lose = BattleWinLoseConditionModel.LoseConditions[0];

        BattleWinLoseConditionModel.SendEvent(lose.TargetType, CampaignActionType.destroy);
        BattleWinLoseConditionModel.SendEvent(BattleWinLoseConditionModel.WinConditions[0].TargetType, CampaignActionType.destroy);

        Assert.Equal(new[] { "False False" }, ends);
        Assert.False(BattleWinLoseConditionModel.IsWin);
    }

    [Fact]
    public void AKindIsBuiltWithinTheResourceAndRefusedAtItsCap()
    {
        FieldTrainedHero();
        int me = BattleCondition.MyArmy.GroupID;
        var battalion = BattleBattalionModel.Get(me);
        Assert.Equal(new[] { BattleBuildingType.watchtower, BattleBuildingType.frontline, BattleBuildingType.siege_workshop, BattleBuildingType.resource_building },
            BattleCondition.MyArmy.BuildableBuildingDict.Keys.OrderBy(k => k).ToArray());
        var tower = BattleCondition.MyArmy.BuildableBuildingDict[BattleBuildingType.watchtower];
        Assert.True(battalion.CanBuildBuilding(BattleBuildingType.watchtower));

        battalion.ConsumeResources(battalion.BattleResources - (int)System.Math.Round(tower.BattleBuildCost) + 1);
        Assert.False(battalion.CanBuildBuilding(BattleBuildingType.watchtower));
        new BattleWatchTowerModel(me, tower.BattleBuildingMId, UnityEngine.Vector3.zero);
        Assert.False(battalion.CheckBuildingCountLimit(BattleBuildingType.watchtower));
        Assert.True(battalion.CheckBuildingCountLimit(BattleBuildingType.frontline));
    }

    [Fact]
    public void AHarvesterWhoseBuildingIsLostGoesHomeToItsCastleAndNotToABuildingOfTheLastBattle()
    {
        FieldTrainedHero();
        int me = BattleCondition.MyArmy.GroupID;
        var kind = BattleCondition.MyArmy.BuildableBuildingDict[BattleBuildingType.resource_building];
        new BattleResourceBuildingModel(me, kind.BattleBuildingMId, UnityEngine.Vector3.zero, true).Build();

        // The next battle, started as the battle scene starts it, and its castle.
        BattleMainModel.Instance.Initialize(null, null, null);
        var castle = new BattleGarrisonModel(me, BattleCondition.MyArmy.AvailableBattleBuildings.Keys.First(), UnityEngine.Vector3.zero);
        var harvester = new BattleHarvesterModel(me);

        Assert.True(harvester.ForceReturnHome());
        Assert.Same(castle, harvester.SpawnBuilding);
    }

    [Fact]
    public void TheClockRunningOutLoses()
    {
        BattleTimer.Update(299f);
        Assert.Empty(ends);

        BattleTimer.Update(2f);
        BattleTimer.Update(2f);

        Assert.Equal(new[] { "False True" }, ends);
        Assert.True(BattleWinLoseConditionModel.IsFinish);
    }
}

/// <summary>
/// The campaign level of two win conditions and a reinforcement: the reinforcement's time and slot reach the battle, the
/// win conditions are met in their order, meeting the first (a reinforcement's squad counting) is reported and goes on
/// to the second, and meeting the second wins.
/// </summary>
public class BattleOfTwoWinConditionsTests : System.IDisposable
{
    private readonly SqliteConnection conn;
    private readonly List<string> ends = new List<string>();
    private int achieved;

    public BattleOfTwoWinConditionsTests()
    {
        conn = ServicesTests.LoadMasterData();
        G.Clock = new Clock { Now = 1000 };
        if (Model.Instance == null)
        {
            new UnityEngine.GameObject("Model").AddComponent<Model>();
        }
        TestHost.Compose(ServicesTests.Login);
        var level = (CampaignLevel)G.campaignService.CampaignCategories[0].CampaignScenarios[0].Normal;
        G.campaignService.StartBattle(level, 9);
        G.campaignService.SetUpDeckData(level);
        BattleWinLoseConditionModel.InitializeCampaignBattle(() => achieved++, (isWin, isTimeup, isGiveup, last) => ends.Add(isWin + " " + isTimeup));
    }

    public void Dispose()
    {
        conn.Dispose();
    }

    [Fact]
    public void TheReinforcementComesAtItsTimeAndTheWinConditionsAreMetInOrder()
    {
        var reinforcement = Assert.Single(BattleCondition.ReinforcementEvents);
        Assert.Equal(60, reinforcement.TimeSec);
        Assert.Equal(0, reinforcement.OrderId);
        var squads = BattleWinLoseConditionModel.WinConditions[0];
        var castle = BattleWinLoseConditionModel.WinConditions[1];

        // The castle counts for nothing before the squads' condition is met.
        BattleWinLoseConditionModel.SendEvent(castle.TargetType, CampaignActionType.destroy);
        BattleWinLoseConditionModel.SendEvent(squads.TargetType, CampaignActionType.destroy, 0, null, true);
        BattleWinLoseConditionModel.SendEvent(squads.TargetType, CampaignActionType.destroy, 0, null, true);
        Assert.Equal(0, achieved);
        BattleWinLoseConditionModel.SendEvent(squads.TargetType, CampaignActionType.destroy, 0, null, true);
        Assert.Equal(1, achieved);
        Assert.Empty(ends);
        Assert.Same(castle, BattleWinLoseConditionModel.GetCurrentWinCondition());

        BattleWinLoseConditionModel.SendEvent(castle.TargetType, CampaignActionType.destroy);

        Assert.Equal(new[] { "True False" }, ends);
        Assert.Equal(1, achieved);
    }
}
