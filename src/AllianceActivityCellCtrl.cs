using System;
using UnityEngine;
using Sisters;
using DataModel;
using DataModelImplements;

/// <summary>
/// One row of the recent activity on the alliance profile: a member's post with the sender's
/// avatar, or a notice of the alliance itself with its emblem.
/// </summary>
public class AllianceActivityCellCtrl : MonoBehaviour
{
    [SerializeField] private UISprite iconSprite;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel sentTimeLabel;
    [SerializeField] private UILabel messageLabel;

    public void SetupActivityCell(AllianceBbs bbs, UIAtlas heroThumbAtlas, UIAtlas allianceAtlas)
    {
        switch (bbs.ActivityId)
        {
            case AllianceActivity.message:
            case AllianceActivity.assist_request:
            case AllianceActivity.assist_reply:
                iconSprite.atlas = heroThumbAtlas;
                iconSprite.spriteName = bbs.Sender.IconGraphic;
                nameLabel.text = bbs.Sender.Name;
                break;
            default:
                var alliance = Model.Instance.D.AllianceService.MyAlliance;
                iconSprite.atlas = allianceAtlas;
                iconSprite.spriteName = alliance.CurrentEmblem.graphic;
                nameLabel.text = alliance.Name;
                break;
        }
        // A send time ahead of the local clock shows as "now".
        sentTimeLabel.text = TimeFormat.BeforeTime(Math.Max(G.Clock.Now - bbs.SentAt, 0));
        messageLabel.text = bbs.Message;
    }
}
