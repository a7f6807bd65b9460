using UnityEngine;

/// <summary>
/// The badges on the buttons down the left of the home screen: unread information, new objectives
/// and unopened rewards. Events and screens set their values through the one Instance.
/// </summary>
public class LeftBadgesUpdate : MonoBehaviour
{
    public static LeftBadgesUpdate Instance { get; private set; }

    public BadgeCtrl infoBadge;

    public BadgeCtrl objectiveBadge;

    public BadgeCtrl rewardBadge;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        infoBadge.Value = Model.Instance.D.NewsService.UnreadInformationCount;
        rewardBadge.Value = Model.Instance.D.RewardService.GetCountNotOpenedList();
        // While the objective tutorial is pending its own badge shows, as ObjectiveCountEvent does.
        if (Model.Instance.D.TutorialService.GetEasyTutorialList(DataModel.EasyTutorialType.OBJECTIVE) == null)
        {
            objectiveBadge.Value = Model.Instance.D.ObjectiveService.GetNewObjectiveCount();
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
