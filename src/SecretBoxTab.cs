/*
 * Runs one tab in the secret box list. Setup binds an ISecretBox, picks the tab's sprite pair and
 * localized title from the box type, decides whether a countdown shows, and refreshes the
 * playable-count badge. Selected swaps between the stored sprites and font colours, and clicks go
 * to the callback given to Setup. Setup must run before Selected, RefreshBadge or Update, since
 * they read SecretBox and the sprite names it stores.
 */
using System;
using UnityEngine;
using DataModel;

public class SecretBoxTab : MonoBehaviour
{
    [SerializeField] private UIButtonAOE button;
    [SerializeField] private UISprite sprite;
    [SerializeField] private UILabelAOE label;
    [SerializeField] private UILabel remainingLabel;
    [SerializeField] private UISprite remainingBgSprite;
    [SerializeField] private GameObject playableArea;
    [SerializeField] private UISprite gachaTypeIcon;
    [SerializeField] private BadgeCtrl playableCountBadge;
    private string selectedSpriteName;
    private string notSelectedSpriteName;
    private UILabelAOE.FontColorType notSelectedFontColor;
    /// <summary>
    /// Set from SecretBoxUIHelper.VisibleRemainingTime in Setup. Update clears it once time runs
    /// out, so it gates the per-frame countdown work.
    /// </summary>
    private bool visibleRemaining;
    private Action<ISecretBox> onTabClick;

    private UILabelAOE.FontColorType selectedFontColor = UILabelAOE.FontColorType.DarkBrown;
    public ISecretBox SecretBox { get; private set; }

    public bool Selected
    {
        get
        {
            // A selected tab is the one whose button is disabled, so it can't be clicked again.
            // The state lives only in the button.
            return (!button.isEnabled);
        }
        set
        {
            button.isEnabled = (!value);
            if (value)
            {
                sprite.spriteName = selectedSpriteName;
                label.FontColor = selectedFontColor;
            }
            else
            {
                sprite.spriteName = notSelectedSpriteName;
                label.FontColor = notSelectedFontColor;
            }
        }
    }

    public void Setup(ISecretBox secretBox, Action<ISecretBox> onTabClick, int typeIndex = 0)
    {
        this.SecretBox = secretBox;
        this.onTabClick = onTabClick;
        switch (secretBox.Type)
        {
            case SecretBoxType.Premium:
                this.notSelectedSpriteName = "btn-tab-gacha-premium";
                this.selectedSpriteName = "btn-tab-gacha-premium-selected";
                this.label.Label.text = DMUtility.GetDicMappedString("GACHA_LIST_PREMIUM_GACHA");
                break;
            case SecretBoxType.Normal:
                this.notSelectedSpriteName = "btn-tab-gacha-nomal";
                this.selectedSpriteName = "btn-tab-gacha-nomal-selected";
                this.label.Label.text = DMUtility.GetDicMappedString("GACHA_LIST_NOMAL_GACHA");
                break;
            case SecretBoxType.Special:
                this.notSelectedSpriteName = "btn-tab-gacha-special";
                this.selectedSpriteName = "btn-tab-gacha-special-selected";
                // A typeIndex of 1 chooses the second special title. Any other value, including
                // the default 0, uses the first.
                if (typeIndex == 1)
                {
                    this.label.Label.text = DMUtility.GetDicMappedString("GACHA_LIST_SPECIAL_GACHA2");
                }
                else
                {
                    this.label.Label.text = DMUtility.GetDicMappedString("GACHA_LIST_SPECIAL_GACHA");
                }
                break;
        }
        this.visibleRemaining = SecretBoxUIHelper.VisibleRemainingTime(secretBox);
        this.remainingLabel.enabled = this.visibleRemaining;
        this.remainingBgSprite.enabled = this.visibleRemaining;
        RefreshBadge();
    }

    public void OnTabClick()
    {
        if (onTabClick != null)
        {
            onTabClick(SecretBox);
        }
    }

    public void RefreshBadge()
    {
        playableArea.SetActive(false);
        // Returning here means a free box (PayValue 0) never reaches the division, and the badge
        // stays hidden.
        if (SecretBox.PayValue == 0)
        {
            return;
        }
        // Integer division gives how many draws the owned amount pays for. For example, OwnValue 7
        // and PayValue 3 give 2, while any OwnValue below PayValue gives 0 and no badge.
        int count = SecretBox.OwnValue / SecretBox.PayValue;
        if (count > 0)
        {
            if (
                SecretBox.PayType == SecretBoxPayType.Ticket ||
                SecretBox.PayType == SecretBoxPayType.SocialPoint
                )
            {
                gachaTypeIcon.spriteName = (SecretBox.PayType == SecretBoxPayType.Ticket) ? "icon-ticket" : "icon-point-social";
                playableCountBadge.Value = count;
                playableArea.SetActive(true);
            }
        }
    }

    void Update()
    {
        if (!visibleRemaining)
        {
            return;
        }
        long seconds = SecretBox.RemainingSeconds;
        remainingLabel.text = TimeFormat.RemainTime(seconds);
        // Once seconds is 0 or less, the label is written one last time and then the flag is
        // cleared. The label stays at that final value.
        visibleRemaining &= (seconds > 0);
    }
}
