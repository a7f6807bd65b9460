/*
 * Shows how much of a secret box's currency the player holds: the amount plus a localized title
 * and an icon chosen by pay type. A pay type outside the three cases leaves the title and icon as
 * they were.
 */
using DataModel;
using UnityEngine;

public class SecretBoxOwnValue : MonoBehaviour
{
    [SerializeField]
    private UITable table;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel valueLabel;

    public void Setup(ISecretBox secretBox)
    {
        this.valueLabel.text = secretBox.OwnValue.ToString();
        switch (secretBox.PayType)
        {
            case SecretBoxPayType.Gem:
                this.titleLabel.text = DMUtility.GetDicMappedString("GACHA_LIST_GEM_NUMBER");
                this.icon.spriteName = "icon-gem";
                break;
            case SecretBoxPayType.Ticket:
                this.titleLabel.text = DMUtility.GetDicMappedString("GACHA_LIST_TICKET_NUMBER");
                this.icon.spriteName = "icon-ticket";
                break;
            case SecretBoxPayType.GachaPoint:
                this.titleLabel.text = DMUtility.GetDicMappedString("GACHA_LIST_GACHA_POINT_NUMBER");
                this.icon.spriteName = "icon-point-social";
                break;
        }

        // The table is optional; when present it is flagged to lay out again, since label widths
        // may have changed.
        if (this.table != null)
        {
            this.table.repositionNow = true;
        }
    }
}
