/*
 * Building menu for the town center. It opens the civilization screen, the technology tree and the
 * age evolve dialog. An age increase in progress is tracked through the current civilization, not
 * the building status. For that reason InitializeNormal hands over to InitializeRaisingLevel while
 * an age increase runs. There, a polled handler shows the time left and calls SetupCore when the
 * increase ends.
 */
using Home;
using UnityEngine;

/// <summary>
/// 文明UIの開閉ボタンの制御
/// </summary>
public class HomeTownCenterBuildMenuParts : HomeBuildMenuPartsBase
{
    // 共通通知のバッジ
    [SerializeField] private GameObject tutorialBadge;
    // 開発可能な技術の通知のバッジ
    [SerializeField] private GameObject technologyUnlockableIcon;

    // ボタンたち
    [SerializeField] private UIButtonAOE civilizationButton;
    [SerializeField] private UIButtonAOE evolveButton;

    // 通常
    [SerializeField] private UISprite evolveSprite;

    #region 悪意のテンプレート継承
    protected override string NormalInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_TOWN_CENTER_CONTENT_POOL_RESOURCE_NUMBER"; } }
    protected override string RaisingLevelInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_EVOLVE_AGE_TIME"; } }
    #endregion

    //文明画面を表示
    public void OnCivilizationClick()
    {
        UISceneManager.Instance.RemoveScreen(false);
        UISceneManager.Instance.AddScreen(
            "Prefabs/Civilization/CiviSelectUI",
            new TransitionBottom(),
            Daughters.CategoryEnum.Civilization,
            (GameObject go) => {
                var bar = go.GetComponent<CivilizationUI>();
                bar.Init(CivilizationUIHelper.Trigger.InGame);
            }
        );
    }

    //技術の木を表示
    public void OnTechnologyClick()
    {
        UISceneManager.Instance.RemoveScreen(false);
        TechnologyTreeScreen.Show(new TransitionBottom());
    }

    //年代進化
    public void OnEvolveClick()
    {
        // At the highest age, an error dialog opens and the evolve dialog does not.
        if (Util.IsMaxAgeCurrentCiv())
        {
            // 上限年代までレベルアップしている場合
            CivilizationUIHelper.ShowMaxAgeErrorDialog();
            return;
        }

        // 年代進化ボタン押下で年代進化ダイアログを表示する
        EvolveAgeDialog.Show(() => {
            // The evolve dialog's callback releases the selected building.
            HomeCtrl.Instance.ReleaseBuliding();
        });
    }

    public void OnShortenClick()
    {
        ExecShorten(ShortenType.AgeEvolve);
    }

    //詳細
    public override void OnDetailClick()
    {
        OpenDetailWindow<HomeTownCenterDetailParts>(false);
    }

    // 初期化
    protected override void InitializeCommon()
    {
        tutorialBadge.SetActive(false);
        technologyUnlockableIcon.SetActive(false);
    }

    // 通常
    protected override void InitializeNormal()
    {
        // An age increase in progress counts as the raising-level state even when the building
        // status is normal.
        if (Util.IsAgeIncreasingCurrentCiv())
        {
            InitializeRaisingLevel();
            return;
        }

        DisplayTutorialBadge();
        DisplayTechnologyUnlockableIcon();
        base.InitializeNormal();
        var capacity = TargetObject.BuildData.StockerCapacity.GetValueOrDefault();
        infoValueLabel.text = string.Format("{0} / {1} / {2} / {3}", capacity.Food, capacity.Wood, capacity.Stone, capacity.Gold);


        // At the highest age the evolve button is dimmed but stays clickable, so a click reaches
        // the max-age error in OnEvolveClick.
        if (Util.IsMaxAgeCurrentCiv())
        {
            evolveButton.SetBrightnessImmediate(false);
        }
        else
        {
            evolveButton.SetBrightnessImmediate(true);
        }

        // The evolve button uses the positive image when evolving is possible now, and the normal
        // image otherwise.
        evolveSprite.spriteName = Util.CanEvolveCurrentCiv() ? PositiveButtonImage : NormalButtonImage;
    }

    // レベルアップ中
    protected override void InitializeRaisingLevel()
    {
        SetInfoTitleLabel(Sisters.BuildingStatus.RAISING_LEVEL);
        DisplayTutorialBadge();
        DisplayTechnologyUnlockableIcon();
        // Replaces the base class handler with a poll of the civilization's age increase.
        UpdateHandler = ObservedTownCenterMenuState;
        base.InitializeRaisingLevel();
    }

    private void ObservedTownCenterMenuState()
    {
        // Polled every tick. Shows the age's time left until the age increase finishes.
        if (Util.IsAgeIncreasingCurrentCiv())
        {
            infoValueLabel.text = TimeFormat.BuildingTime(Model.Instance.D.City.PlayerCivilization.CurrentCivilization.RemainingTimeIncreaseAge);
            return;
        }

        // Once the age increase is over, polling stops and SetupCore rebuilds the menu, which now
        // takes the normal path.
        UpdateHandler = null;
        SetupCore();
    }

    private void DisplayTutorialBadge()
    {
        bool isNotClearTechnology = Model.Instance.D.TutorialService.IsNotClearTechnology;
        // The active state changes only when it differs from the current tutorial flag.
        if (tutorialBadge.activeSelf != isNotClearTechnology)
        {
            tutorialBadge.SetActive(isNotClearTechnology);
        }
    }

    private void DisplayTechnologyUnlockableIcon()
    {
        technologyUnlockableIcon.SetActive(Model.Instance.D.City.TechnologyTree.HasAnyUnlockableTechnology());
    }

    #region GetGuideTarget
    public override object GetGuideTarget()
    {
        // The evolve button is the only guide target for this menu.
        return evolveButton;
    }
    #endregion
}
