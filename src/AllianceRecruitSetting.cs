/*
 * Shows the leader's recruiting settings on a screen opened by Show, which fills the fields from
 * the player's own alliance once the screen object exists. The play style and motivation are kept
 * in fields, stepped by their buttons and shown through UpdateLabels. Nothing is sent until the
 * decide button, which sends the toggle, both values and the comment in one call. Every outcome of
 * that call stops the loading indicator first; success closes the screen, and each failure shows a
 * dialog or hands off to AllianceProfileCtrl.
 */
using UnityEngine;
using DataModel;
using Sisters;

/// <summary>
/// The leader's recruiting settings of the alliance on the scout board: whether it recruits, its
/// play style and motivation (each button steps to the next value), and the recruiting comment.
/// </summary>
public class AllianceRecruitSetting : UISceneNode
{
    // Not a dialog of the scene manager, which lets a dialog over a dialog take its place: the refusal stands over it.
    public override UISceneAttributes Attributes { get { return UISceneAttributes.SubMenu | UISceneAttributes.ButtonClose; } }

    [SerializeField] private UIToggle recruitToggle;
    [SerializeField] private UILabel playStyleLabel;
    [SerializeField] private UILabel playMotivationLabel;
    [SerializeField] private UIInputAOE commentInput;

    private AlliancePlayStyle playStyle;
    private AlliancePlayMotivation playMotivation;

    public static void Show()
    {
        UISceneManager.Instance.AddScreen(ResType.ALLIANCE_RECRUIT_SETTING, new TransitionBottom(), Daughters.CategoryEnum.Alliance, go =>
        {
            // MyAlliance is read when the screen has been added, not when Show is called.
            go.GetComponent<AllianceRecruitSetting>().Setup(Model.Instance.D.AllianceService.MyAlliance);
        });
    }

    private void Setup(PrivateAlliance alliance)
    {
        recruitToggle.value = alliance.is_scouting;
        playStyle = alliance.PlayStyle;
        playMotivation = alliance.PlayMotivation;
        // A null comment becomes empty, so the input never holds null.
        commentInput.value = alliance.ScoutComment ?? string.Empty;
        UpdateLabels();
    }

    public void OnPlayStyleClick()
    {
        // Steps by adding one to the enum value and wraps from casual back to active, so casual
        // has to be the value that ends the cycle.
        playStyle = playStyle == AlliancePlayStyle.casual ? AlliancePlayStyle.active : playStyle + 1;
        UpdateLabels();
    }

    public void OnPlayMotivationClick()
    {
        playMotivation = playMotivation == AlliancePlayMotivation.casual_play ? AlliancePlayMotivation.high_ranking : playMotivation + 1;
        UpdateLabels();
    }

    private void UpdateLabels()
    {
        playStyleLabel.text = playStyle.ToLocalizedString();
        playMotivationLabel.text = playMotivation.ToLocalizedString();
    }

    public void OnDecideClick()
    {
        // Ignores taps while the screen is still showing or already hiding, so nothing is sent
        // during a transition.
        if (Status != BasicUIState.Active)
        {
            return;
        }
        UISceneManager.StartIndicator();
        Model.Instance.D.AllianceService.AllianceScoutConfiguration(
            () =>
            {
                UISceneManager.StopIndicator();
                // The screen closes only after the settings have been accepted.
                UISceneManager.Instance.RemoveScreen(false);
            },
            () =>
            {
                UISceneManager.StopIndicator();
                // The message is filled with the time left from CanScoutConfigRemainTime.
                UICommonDialog.Show(string.Format(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RECRUIT_AGAIN_DES"), TimeFormat.RemainTime(Model.Instance.D.AllianceService.CanScoutConfigRemainTime)), UICommonDialog.ButtonType.Positive);
            },
            () =>
            {
                UISceneManager.StopIndicator();
                AllianceProfileCtrl.OnNotInAlliance();
            },
            () =>
            {
                UISceneManager.StopIndicator();
                AllianceProfileCtrl.OnNotMasterOfAlliance();
            },
            () =>
            {
                UISceneManager.StopIndicator();
                // The last two failures each show a dialog with a fixed message and leave the
                // screen open.
                UICommonDialog.Show(Model.Instance.D.UIDicMapping.Get("INPUT_DIALOG_SHORTAGE_DES"), UICommonDialog.ButtonType.Positive);
            },
            () =>
            {
                UISceneManager.StopIndicator();
                UICommonDialog.Show(Model.Instance.D.UIDicMapping.Get("INPUT_DIALOG_NGWORD_DES"), UICommonDialog.ButtonType.Positive);
            },
            recruitToggle.value,
            playStyle,
            playMotivation,
            commentInput.value);
    }
}
