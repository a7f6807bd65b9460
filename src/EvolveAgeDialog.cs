/*
 * Confirms advancing the player's civilization to its next age. Show runs PreLoadCommand behind a
 * loading indicator, so the header texture is loaded before the dialog is added and Setup fills
 * it. Setup reads the current civilization once, stores its level and resource flags, and fills
 * the age, effect and requirement displays. OnOkButtonClicked checks the stored flags in order. It
 * shows an error for the level, offers a purchase for missing resources, or raises the age, closes
 * the screens and invokes the callback.
 */
using Home;
using DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EvolveAgeDialog : UISceneNode
{
    /// <summary>
    /// PreLoadCommand loads this key and Setup reads it, so the two uses must stay identical.
    /// </summary>
    private const string AgeAdvanceHeaderTexture = "ui-bg-age-advance-header.unity3d|ui-bg-age-advance-header";

    [SerializeField] private UITexture background;
    [SerializeField] private UILabel currentAge;
    [SerializeField] private UILabel evolvedAge;
    [SerializeField] private UILabel civilizationName;
    [SerializeField] private UITable detailTable;
    [SerializeField] private CivilizationEffectCtrl[] effectCtrls;
    [SerializeField] private UILabel technologyLabel;
    [SerializeField] private UILabel buildingLevelLabel;
    [SerializeField] private UILabel requiredTime;
    [SerializeField] private GameObject levelEnabledCheckIcon;
    [SerializeField] private GameObject levelDisabledCheckIcon;
    [SerializeField] private UILabel levelLabel;

    [SerializeField] private UILabelAOE woodLabel;
    [SerializeField] private UILabelAOE foodLabel;
    [SerializeField] private UILabelAOE stoneLabel;
    [SerializeField] private UILabelAOE goldLabel;
    [SerializeField] private UIButtonAOE evolveButton;
    /// <summary>
    /// Snapshot taken by Setup; OnOkButtonClicked relies on these values rather than rechecking the
    /// model.
    /// </summary>
    private ICivilization current;
    private IncreaseAgeStatus increaseStatus;
    private bool reachesLevel;
    private bool hasEnoughResources;
    private ResourceSet requiredResources;
    /// <summary>
    /// Run last after a successful age increase, and passed on when the dialog is reopened from the
    /// purchase flow.
    /// </summary>
    private Action increasedCallback;

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.StrongDialog;
        }
    }

    /// <summary>
    /// The screen is added only after the loading indicator's command reports done, so Setup can
    /// fetch the texture immediately.
    /// </summary>
    public static void Show(Action increasedCallback = null)
    {
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(new PreLoadCommand(), () =>
        {
            UISceneManager.Instance.AddScreen("Prefabs/Civilization/EvolveAgeDialog", new TransitionDialog(),
              Daughters.CategoryEnum.Civilization, (GameObject go) =>
              {
                  var c = go.GetComponent<EvolveAgeDialog>();
                  c.Setup(increasedCallback);
              });
        }, true);
    }

    public void OnOkButtonClicked()
    {
        // The level check comes first, so a civilization short of both level and resources gets
        // the level error.
        if (!reachesLevel)
        {
            current = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
            CivilizationUIHelper.ShowEvolveConditionsErrorDialog(current);
            return;
        }
        if (!hasEnoughResources)
        {
            // Offers the missing part of the stored requirement; its first delegate calls Show
            // again with the same callback, rebuilding the dialog from fresh values.
            SimpleBuyingDialog.ShowResource(
                    Util.GetInsufficientResource(requiredResources),
                    delegate
                    {
                        Show(increasedCallback);
                    },
                    null,
                    null,
                    true);
            return;
        }
        // The age is raised first; then resource labels are refreshed, the evolution starts, and
        // the screens and header are removed before the caller's callback runs.
        Model.Instance.D.City.PlayerCivilization.CivilizationIncreaseAge();
        UISceneManager.Instance.ResourcesUI.RefreshLabels();
        HomeCtrl.Instance.ObjManager.StartAgeEvolution();
        UISceneManager.Instance.RemoveUntilRoot(true, false);
        UISceneManager.Instance.ResourcesUI.RemoveHeader(false);

        if (increasedCallback != null)
        {
            increasedCallback();
        }
    }

    public void OnCancelButtonClicked()
    {
        UISceneManager.Instance.RemoveScreen(false);
    }

    public override void OnBackKey()
    {
        OnCancelButtonClicked();
    }

    private void Setup(Action increasedCallback)
    {
        this.increasedCallback = increasedCallback;
        current = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
        increaseStatus = current.GetIncreaseAgeStatus();
        reachesLevel = current.ReachesLevelIncreaseAge;
        hasEnoughResources = current.HasEnoughResourcesIncreaseAge;

        civilizationName.text = string.Format(DMUtility.GetDicMappedString("AGE_EVOLVE_CONFIRM_DETAIL_NAME"), current.Name);
        background.mainTexture = LoadTextureHelper.Get(AgeAdvanceHeaderTexture, Daughters.CategoryEnum.Civilization);

        SetAges();
        SetMeritTexts();
        SetRequirements();
        SetButtonBrightness();
    }

    private void SetAges()
    {
        // Shows the current age and the one after it.
        currentAge.text = DMUtility.AgeToRomanNum(current.Age);
        evolvedAge.text = DMUtility.AgeToRomanNum(current.Age + 1);
    }

    private void SetRequirements()
    {
        // IncreaseAgePeriod is cast to long for the time formatter.
        requiredTime.text = TimeFormat.ConditionTime((long)current.IncreaseAgePeriod);

        levelEnabledCheckIcon.SetActive(reachesLevel);
        levelDisabledCheckIcon.SetActive(!reachesLevel);
        // The format receives the civilization name, the level the age increase requires and the
        // current level.
        levelLabel.text = string.Format(DMUtility.GetDicMappedString("CIVILIZATION_DETAIL_REQUIRED_LEVEL"),
            current.Name, current.IncreaseAgeLevel, current.Level);

        SetRequiredResources();
    }

    private void SetRequiredResources()
    {
        // Kept in a field so OnOkButtonClicked can pass it to the purchase dialog.
        requiredResources = current.IncreaseAgeResource;
        IPlayerService player = Model.Instance.D.PlayerService;
        SetLabelNumber(requiredResources.Wood, player.Wood, woodLabel);
        SetLabelNumber(requiredResources.Food, player.Food, foodLabel);
        SetLabelNumber(requiredResources.Stone, player.Stone, stoneLabel);
        SetLabelNumber(requiredResources.Gold, player.Gold, goldLabel);
    }

    /// <summary>
    /// Pairs effect i of the current age with effect i of the next age. Controls beyond the current
    /// age's effect count are hidden. For example, three current effects and five controls set the
    /// first three and hide two. The next-age list must reach every index used here.
    /// </summary>
    private void SetMeritTexts()
    {
        IList<ICivilizationEffect> currentEffects = current.GetEffects(current.Age);
        IList<ICivilizationEffect> effects = current.GetEffects(current.Age + 1);
        for (int i = 0; i < effectCtrls.Length; i++)
        {
            CivilizationEffectCtrl effectCtrl = effectCtrls[i];
            if (currentEffects.Count <= i)
            {
                effectCtrl.gameObject.SetActive(false);
                continue;
            }
            effectCtrl.gameObject.SetActive(true);
            effectCtrl.Setup(currentEffects[i], effects[i]);
        }
        // Asks the table to lay out again after controls were shown or hidden.
        detailTable.repositionNow = true;

        // When the next age is at most MaxAge, both extra labels are hidden. Otherwise the
        // technology label appears only if a garrison technology exists for that age, and the
        // building label only if the building limit list is non-empty.
        if (current.Age + 1 <= Model.Instance.D.City.PlayerCivilization.MaxAge)
        {
            technologyLabel.gameObject.SetActive(false);
            buildingLevelLabel.gameObject.SetActive(false);
            return;
        }

        ITechnology garrisonTechnology = Model.Instance.D.City.TechnologyTree.GetAutoUnlockGarrisonLevelTechnology(current.Age + 1);
        technologyLabel.gameObject.SetActive(garrisonTechnology != null);
        if (garrisonTechnology != null)
        {
            technologyLabel.text = string.Format(DMUtility.GetDicMappedString("AGE_EVOLVE_GARRISON_TEXT"),
                DMUtility.AgeToRomanNum(garrisonTechnology.Age));
        }

        buildingLevelLabel.gameObject.SetActive(
            Model.Instance.D.City.TechnologyTree.GetAutoUnlockBuildingLevelLimitTechnologies(current.Age + 1).Count > 0);
    }

    private void SetButtonBrightness()
    {
        // A resource shortage still lights the button, matching OnOkButtonClicked, which answers a
        // shortage with the purchase dialog. Every other status except Possible dims it.
        if (IncreaseAgeStatus.Possible == increaseStatus || increaseStatus == IncreaseAgeStatus.RESOURCE_SHORTAGE)
        {
            evolveButton.SetBrightnessImmediate(true);
        }
        else
        {
            evolveButton.SetBrightnessImmediate(false);
        }
    }

    /// <summary>
    /// The parameter current shadows the field of the same name. For example, 500 required against
    /// 300 owned shows 500 in WarningLight, while equal amounts keep the Default colour.
    /// </summary>
    private void SetLabelNumber(int required, int current, UILabelAOE label)
    {
        label.Label.text = required.ToString();
        if (required > current)
        {
            label.FontColor = UILabelAOE.FontColorType.WarningLight;
            return;
        }
        label.FontColor = UILabelAOE.FontColorType.Default;
    }

    /// <summary>
    /// Tracks one texture load for the loading indicator. isDone is true when the number of
    /// finished loads equals the number started, which is also the case before Process runs.
    /// </summary>
    class PreLoadCommand : ILoadingIndicatorCommand
    {
        private int required;
        private int done;

        public bool isDone
        {
            get
            {
                return done == required;
            }
        }

        public void Process()
        {
            // Counted before the load starts, so isDone stays false until the completion callback
            // increments done.
            ++required;
            LoadTextureHelper.Load(AgeAdvanceHeaderTexture, () =>
            {
                ++done;
            });
        }
    }
}
