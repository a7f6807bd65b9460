using System;
using Daughters;
using DataModel;
using DataModel.TroopsClasses;
using UnityEngine;

/// <summary>
/// One hero in detail: name, level, rarity, civilization, soldiers and skill. Opened from the hero
/// list it may carry the sell and enchant buttons; opened after a secret box draw it carries the
/// secret box footer, whose button its controller answers.
/// </summary>
public class HeroDetailScreen : UISceneNode
{
    [SerializeField] private UILabel heroName;
    [SerializeField] private UILabel levelLabel;
    [SerializeField] private UILabel soldierLabel;
    [SerializeField] private UILabel skillNameLabel;
    [SerializeField] private UISprite skillIcon;
    [SerializeField] private UISprite skillIconFrame;
    [SerializeField] private UISprite civIcon;
    [SerializeField] private HeroRarityRich rarity;
    [SerializeField] private GameObject footerButtons;
    [SerializeField] private GameObject secretBoxFooter;
    [SerializeField] private SecretBoxOwnValue ownValue;
    [SerializeField] private SecretBoxPayButton payButton;

    /// <summary>The controller of the screen being opened; the scene manager reads the attributes before setup.</summary>
    private static HeroDetailCtrlBase openingCtrl;

    private HeroDetailCtrlBase ctrl;
    private Action onSell;
    private Action<IHero> onEnchantUpdate;
    private bool isEnchanting;

    public override UISceneAttributes Attributes
    {
        get { return (ctrl ?? openingCtrl ?? new HeroDetailCtrlBase()).Attributes; }
    }

    /// <summary>
    /// Shows a hero of the player's list. With hasFooterButton it can be sold (onSell runs after the
    /// sale, once the screen has closed) or enchanted (onEnchantUpdate gets the hero as it is after
    /// the enchant screen).
    /// </summary>
    public static void ShowHeroDetail(IHero hero, bool hasFooterButton, Action onSell, Action<IHero> onEnchantUpdate)
    {
        Open(new HeroDetailCtrlBase(hero), CategoryEnum.Deck, screen =>
        {
            screen.onSell = onSell;
            screen.onEnchantUpdate = onEnchantUpdate;
            screen.footerButtons.SetActive(hasFooterButton);
        });
    }

    /// <summary>Shows the hero a secret box draw gave, with the footer to draw again.</summary>
    public static void ShowSecretBoxResult(SecretBoxResult secretBoxResult)
    {
        // The controller answers the footer of the screen it is shown in, so it is made again
        // once that screen is there.
        Open(new SecretBoxResultCtrl(secretBoxResult.GainHero, null, null), CategoryEnum.SecretBox, screen =>
        {
            screen.footerButtons.SetActive(false);
            var resultCtrl = new SecretBoxResultCtrl(secretBoxResult.GainHero, screen.ownValue, screen.payButton);
            screen.ctrl = resultCtrl;
            resultCtrl.Setup(secretBoxResult);
        });
    }

    private static void Open(HeroDetailCtrlBase ctrl, CategoryEnum category, Action<HeroDetailScreen> setup)
    {
        openingCtrl = ctrl;
        UISceneManager.Instance.AddScreen(ResType.HERO_DETAIL, new TransitionFade(), category, go =>
        {
            var screen = go.GetComponent<HeroDetailScreen>();
            screen.ctrl = ctrl;
            screen.onSell = null;
            screen.onEnchantUpdate = null;
            screen.isEnchanting = false;
            screen.secretBoxFooter.SetActive(ctrl.VisibleSecretBoxFooter);
            screen.ShowHero(ctrl.Hero);
            setup(screen);
        });
    }

    private void ShowHero(IHero hero)
    {
        var status = new UnitStatusManager.HeroStatus(hero);
        heroName.text = status.HeroName;
        levelLabel.text = status.Level;
        soldierLabel.text = status.NumberOfSoldier;
        skillNameLabel.text = status.SkillName;
        skillIcon.gameObject.SetActive(hero.Skill != null);
        skillIcon.spriteName = status.SkillIcon;
        skillIconFrame.spriteName = status.SkillIconFrame;
        civIcon.spriteName = DMUtility.CivilizationToIconName(hero.CivilizationMId, 0);
        rarity.SetRarity(hero.Rarity);
    }

    protected override void OnActive()
    {
        base.OnActive();
        // Back from the enchant screen: the hero is read again, shown and handed to the list.
        if (isEnchanting)
        {
            isEnchanting = false;
            IHero enchanted = Model.Instance.D.DeckService.GetHeroByID(ctrl.Hero.person_hero_id);
            if (enchanted != null)
            {
                ctrl = new HeroDetailCtrlBase(enchanted);
                ShowHero(enchanted);
                if (onEnchantUpdate != null)
                {
                    onEnchantUpdate(enchanted);
                }
            }
        }
    }

    public override void OnUnspawn()
    {
        ctrl = null;
        base.OnUnspawn();
    }

    private void Update()
    {
        if (ctrl != null && ctrl.ShouldClose && UISceneManager.Instance.Current == this && Status == BasicUIState.Active)
        {
            ctrl.ShouldClose = false;
            UISceneManager.Instance.RemoveScreen();
        }
    }

    public void OnEnchantClick()
    {
        isEnchanting = true;
        HeroEnchantViewCtrl.Show(ctrl.Hero, HeroEnchantViewCtrl.PrevScreen.HeroDetail);
    }

    /// <summary>The skill icon opens the skill's detail above it.</summary>
    public void OnSkillClick()
    {
        HeroSkillDialog.Show(skillIcon.transform, HeroSkillDialog.Position.Top, ctrl.Hero.Skill);
    }

    /// <summary>Heroes in a deck cannot be sold; any other is sold once the player confirms.</summary>
    public void OnSellClick()
    {
        IHero hero = ctrl.Hero;
        if (Model.Instance.D.DeckService.GetSellHeroStatus(hero.person_hero_id) != SellHeroStatus.OK)
        {
            UICommonDialog.Show(DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CANNOT_SELL_DESCRIPTION"),
                UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CANNOT_SELL_OK"));
            return;
        }

        string suffix = DMUtility.IsHighRarityHero(hero.Rarity) ? "_HIGH_RARE" : string.Empty;
        string message = string.Format(DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_SINGLE_DESCRIPTION" + suffix), hero.Name, hero.Price);
        UICommonDialog.Show(message,
            DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_SINGLE_OK" + suffix),
            DMUtility.GetDicMappedString("HERO_LIST_DIALOG_CONFIRM_SELL_SINGLE_NO" + suffix),
            string.Empty,
            UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative,
            type =>
            {
                if (type != UICommonDialog.ButtonType.Positive)
                {
                    return;
                }
                Model.Instance.D.DeckService.SellHero(hero.person_hero_id, () =>
                {
                    Action sold = onSell;
                    ctrl.ShouldClose = true;
                    if (sold != null)
                    {
                        sold();
                    }
                });
            });
    }
}
