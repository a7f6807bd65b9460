/*
 * Shows the heroes obtained at startup, taken from PreDataModel.HeroList and sorted by rarity
 * descending, then id descending. Cell clicks do nothing. The right button closes this screen and
 * opens the tutorial clear screen.
 */
using System.Collections.Generic;
using DataModel;

public class StartUpCtrl : HeroListCtrlBase {
    public override string Name {
        get {return "HERO_GET_HEADLINE";}
    }

    public override UISceneAttributes Attributes {
        get {return UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame | UISceneAttributes.SubRoot;}
    }

    public override string CenterTitleText {
        // The count comes from a fresh copy built and sorted by GetHeroes.
        get {return string.Format(DMUtility.GetDicMappedString("HERO_GET_RESULT"), this.GetHeroes().Count);}
    }

    public override bool IsStatusShow {
        get {return true;}
    }
    public override bool RightButtonEnable {
        get { return true; }
    }

    public override string RightButtonKey {
        get { return "HERO_GET_FIRST_TIME_OK"; }
    }

    public override string RightButtonSpriteName {
        get {return "icon-footer-decision";}
    }

    public override void SetUp(UILabel sellPLabel, EmptyListNotification emptyNotification, UIWidget emptyRoot) {
        base.SetUp(sellPLabel, emptyNotification, emptyRoot);

        heroListInfo = new HeroSelectCtrl(HeroSelectCtrl.SceneType.StartupSelect, this.GetHeroes(), this.GetBaseHero(), this.GetCurrentInDecksHeroes(), false);
    }

    public override IList<DataModel.IHero> GetHeroes() {
        var list = new List<DataModel.IHero>(Model.Instance.PreDataModel.HeroList);
        // Rarity 5 comes before rarity 3; for equal rarity, id 12 comes before id 7.
        list.Sort((a, b) => {
            return a.Rarity == b.Rarity ? b.person_hero_id.CompareTo(a.person_hero_id) : b.Rarity.CompareTo(a.Rarity);
        } );

        return list;
    }

    public override void OnCellClick (HeroListCell cellItem) {
    }

    public override void OnRightButtonClick() {
        // The screen is removed before the tutorial screen is shown.
        UISceneManager.Instance.RemoveScreen(false);
        TutorialClearScreen.Show();
    }
}
