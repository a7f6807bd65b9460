/*
 * Opens as a dialog through Show, which hands the scenario to Setup once the prefab's object
 * exists. Setup fills the title and description, and SetupLevel fills each difficulty's condition
 * label and button. The three click handlers pass their level to StartBattle, which repeats
 * SetupLevel's open test before it closes the dialog and opens the battle preparation for that
 * level.
 */
using UnityEngine;
using DataModel;
using Sisters;

/// <summary>
/// The details of a campaign scenario on the world map: its title, description and, for each
/// difficulty, the victory condition and a button that goes to the battle preparation. A locked
/// difficulty's button is greyed out and does nothing.
/// </summary>
public class WorldMapScenarioDetailScreen : UISceneNode
{
    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog | UISceneAttributes.ButtonClose; } }

    [SerializeField] private UILabel subjectLabel;
    [SerializeField] private UILabel descriptionLabel;
    [SerializeField] private UILabel easyConditionLabel;
    [SerializeField] private UILabel normalConditionLabel;
    [SerializeField] private UILabel hardConditionLabel;
    [SerializeField] private UIButtonAOE easyButton;
    [SerializeField] private UIButtonAOE normalButton;
    [SerializeField] private UIButtonAOE hardButton;

    private ICampaignScenario scenario;

    public static void Show(ICampaignScenario scenario)
    {
        UISceneManager.Instance.AddScreen(
            ResType.WORLD_MAP_SCENARIO_DETAIL_SCREEN_PREFAB,
            new TransitionDialog(),
            Daughters.CategoryEnum.PreBattle,
            (GameObject go) => {
                go.GetComponent<WorldMapScenarioDetailScreen>().Setup(scenario);
            });
    }

    private void Setup(ICampaignScenario scenario)
    {
        this.scenario = scenario;
        subjectLabel.text = scenario.Subject;
        descriptionLabel.text = scenario.Description;
        SetupLevel(scenario.Easy, easyConditionLabel, easyButton, CampaignDifficulty.easy);
        SetupLevel(scenario.Normal, normalConditionLabel, normalButton, CampaignDifficulty.normal);
        SetupLevel(scenario.Hard, hardConditionLabel, hardButton, CampaignDifficulty.hard);
    }

    private static void SetupLevel(ICampaignLevel level, UILabel conditionLabel, UIButtonAOE button, CampaignDifficulty difficulty)
    {
        // A level counts as open when it exists and its status is anything but LOCKED; a null
        // level gets an empty condition text and a dim button.
        bool open = level != null && level.Status != CampaignLevelStatus.LOCKED;
        conditionLabel.text = level == null ? string.Empty : level.VictoryCondition;
        button.mainLabel.text = difficulty.ToLocalizedString();
        button.SetBrightnessImmediate(open);
    }

    public void OnEasyClick() { StartBattle(scenario.Easy); }

    public void OnNormalClick() { StartBattle(scenario.Normal); }

    public void OnHardClick() { StartBattle(scenario.Hard); }

    private void StartBattle(ICampaignLevel level)
    {
        // The handler learns nothing from the button, so this repeats SetupLevel's open test;
        // clicks while the dialog is not Active are ignored as well.
        if (Status != BasicUIState.Active || level == null || level.Status == CampaignLevelStatus.LOCKED)
        {
            return;
        }
        UISceneManager.Instance.RemoveScreen(false);
        // IsEventModeNow is read at the click, not at Setup, so it gives the campaign's mode at
        // the moment the battle preparation opens.
        BattlePreparationScreen.Show(level, scenario.Map, scenario.Subject, Model.Instance.D.CampaignService.IsEventModeNow);
    }
}
