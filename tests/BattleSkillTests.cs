using BattleModel;
using DataModel;
using DataModelImplements;
using Sisters;
using Xunit;

/// <summary>
/// A hero's skill as the hero ring menu's skill item uses it: only a hero that has sortied can use it, its use applies
/// the skill's state change to the hero, and once its count is spent it can't be used again.
/// </summary>
public class BattleSkillTests
{
    [Fact]
    public void ASortiedHeroUsesItsSkillOnceAndGetsItsEffect()
    {
        using (ServicesTests.LoadMasterData())
        {
            G.Clock = new ServicesTests.Clock { Now = 1000 };
            G.composition = new DataModelComposition(new AccountLoginResponse((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(ServicesTests.Login)));
            G.campaignService.SetUpDeckData(G.campaignService.CampaignCategories[0].CampaignScenarios[0].Easy);
            var deck = new BattleSetting();
            G.tutorialService.BattlePreparation(1, deck);
            BattleCondition.SetUpMyArmyData(deck.MyArmy);
            var composition = G.composition;
            if (Model.Instance == null)
            {
                new UnityEngine.GameObject("Model").AddComponent<Model>();
            }
            G.composition = composition;
            BattleBasicModel.Initialize();
            BattleBuildingModel.Initialize();
            BattleGarrisonModel.Initialize();
            BattleBattalionModel.Initialize();
            BattleMapModel.Initialize();
            new UnityEngine.GameObject("BattleEyeSight").AddComponent<BattleEyeSightModel>().Initialize();
            int me = BattleCondition.MyArmy.GroupID;
            new BattleBattalionModel(me, BattleCondition.MyArmy);
            var hero = BattleBattalionModel.Get(me).AddHero(0, me);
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
    }
}
