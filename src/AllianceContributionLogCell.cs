/*
 * Fills one contribution log row from a single log entry: the giver's avatar and name, each gifted
 * resource count, and the alliance points that gift earned.
 */
using UnityEngine;
using DataModel;

/// <summary>
/// One row of the alliance contribution log: the member, the resources given and the alliance
/// points they brought.
/// </summary>
public class AllianceContributionLogCell : MonoBehaviour
{
    [SerializeField] private UISprite avatarSprite;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel foodLabel;
    [SerializeField] private UILabel woodLabel;
    [SerializeField] private UILabel stoneLabel;
    [SerializeField] private UILabel goldLabel;
    [SerializeField] private UILabel pointLabel;

    /// <summary>
    /// The caller supplies the atlas; LogContent looks it up for the same person whose icon is set
    /// here.
    /// </summary>
    public void Setup(IAllianceContributeLog log, UIAtlas heroThumbAtlas)
    {
        avatarSprite.atlas = heroThumbAtlas;
        avatarSprite.spriteName = log.Person.IconGraphic;
        nameLabel.text = log.Person.Name;
        foodLabel.text = log.GiftResource.Food.ToString();
        woodLabel.text = log.GiftResource.Wood.ToString();
        stoneLabel.text = log.GiftResource.Stone.ToString();
        goldLabel.text = log.GiftResource.Gold.ToString();
        pointLabel.text = log.GainAlliancePoint.ToString();
    }
}
