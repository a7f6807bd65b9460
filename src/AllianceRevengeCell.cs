using System;
using UnityEngine;
using DataModel;
using Sisters;

/// <summary>
/// One row of the alliance revenge board: the rival who attacked a member, the rival's alliance,
/// the member who may take revenge and the time left. Tapping it opens the rival's revenge
/// profile.
/// </summary>
public class AllianceRevengeCell : MonoBehaviour
{
    [SerializeField] private UISprite rivalAvatarSprite;
    [SerializeField] private UILabel rivalNameLabel;
    [SerializeField] private UILabel rivalAllianceLabel;
    [SerializeField] private UILabel challengerNameLabel;
    [SerializeField] private UILabel remainTimeLabel;
    [SerializeField] private GameObject newIcon;
    [SerializeField] private GameObject winIcon;

    private IAllianceRevengeInformation info;
    private Action onProfileOpened;

    public void Setup(IAllianceRevengeInformation info, Action onProfileOpened)
    {
        this.info = info;
        this.onProfileOpened = onProfileOpened;
        rivalAvatarSprite.atlas = LoadThumbnailHelper.Get(info.RivalPerson.IconGraphic, Daughters.CategoryEnum.Alliance);
        rivalAvatarSprite.spriteName = info.RivalPerson.IconGraphic;
        rivalNameLabel.text = info.RivalPerson.Name;
        rivalAllianceLabel.text = info.RivalAlliance == null ? string.Empty : info.RivalAlliance.Name;
        challengerNameLabel.text = info.ChallengePerson == null ? string.Empty : info.ChallengePerson.Name;
        remainTimeLabel.text = TimeFormat.RemainTime(Math.Max(info.RemainingTime, 0));
        newIcon.SetActive(!info.IsRead);
        winIcon.SetActive(info.Status == RevengeStatus.win);
    }

    public void OnCellClick()
    {
        if (onProfileOpened != null)
        {
            onProfileOpened();
        }
        Profile.ShowRevenge(info);
    }
}
