using UnityEngine;
using DataModel;
using Sisters;

/// <summary>
/// Dialog where a player without an alliance founds one: its name, public comment, whether
/// applicants join at once, and whether it recruits on the scout board. On success the new
/// alliance's profile opens.
/// </summary>
public class AllianceEstablishDialog : UISceneNode
{
    // Not a dialog of the scene manager, which lets a dialog over a dialog take its place: the refusals stand over it.
    public override UISceneAttributes Attributes { get { return UISceneAttributes.SubMenu | UISceneAttributes.ButtonClose; } }

    [SerializeField] private UIInputAOE nameInput;
    [SerializeField] private UIInputAOE publicCommentInput;
    [SerializeField] private UIToggle autoJoinToggle;
    [SerializeField] private UIToggle recruitToggle;

    public static void Show()
    {
        UISceneManager.Instance.AddScreen(ResType.ALLIANCE_ESTABLISH_DIALOG, new TransitionBottom(), Daughters.CategoryEnum.Alliance, go =>
        {
            go.GetComponent<AllianceEstablishDialog>().Setup();
        });
    }

    private void Setup()
    {
        nameInput.value = string.Empty;
        publicCommentInput.value = string.Empty;
        autoJoinToggle.value = true;
        recruitToggle.value = true;
    }

    public void OnEstablishClick()
    {
        if (Status != BasicUIState.Active)
        {
            return;
        }
        var naming = Model.Instance.D.TextService.GetNamingStatus(nameInput.value);
        if (naming.Status == TextStatus.SHORT)
        {
            UICommonDialog.Show(Model.Instance.D.UIDicMapping.Get("INPUT_DIALOG_SHORTAGE_DES"), UICommonDialog.ButtonType.Positive);
            return;
        }
        if (naming.Status == TextStatus.NGWORD)
        {
            UICommonDialog.Show(Model.Instance.D.UIDicMapping.Get("INPUT_DIALOG_NGWORD_DES"), UICommonDialog.ButtonType.Positive);
            return;
        }
        var service = Model.Instance.D.AllianceService;
        UISceneManager.StartIndicator();
        service.EstablishAlliance(
            naming.FinalText,
            publicCommentInput.value,
            string.Empty,
            AlliancePlayStyle.active,
            AlliancePlayMotivation.friendship,
            autoJoinToggle.value,
            recruitToggle.value,
            service.GetDefaultCountry().Id,
            (alliance, members) =>
            {
                UISceneManager.StopIndicator();
                UISceneManager.Instance.RemoveScreen(false);
                // The profile's own loading indicator waits until this one has closed.
                Game.Instance.Launcher.Launch(UISceneManager.Instance.WaitForLoadingFinish(() => AllianceProfileCtrl.Show(null, false)));
            },
            () =>
            {
                UISceneManager.StopIndicator();
                UICommonDialog.Show(Model.Instance.D.UIDicMapping.Get("ALLIANCE_ERROR_DIALOG_ALREADY_JOINED_DES"), UICommonDialog.ButtonType.Positive);
            });
    }
}
