/*
 * Drives the hero detail screen shown after a draw, with the secret box footer and a button to
 * draw again. Setup stores the result, shows the owned currency, wires the pay button for current
 * funds, then shows a limit-break dialog if the draw caused one and after it any bonus notice.
 * When funds are short the button is wired to a shortage handler chosen by pay type; after buying
 * gems or closing the ticket dialog, pay info is refreshed and the owned value and button are set
 * up again.
 */
using DataModel;

public class SecretBoxResultCtrl : HeroDetailCtrlBase
{
    public SecretBoxResultCtrl(IHero hero, SecretBoxOwnValue ownValue, SecretBoxPayButton payButton)
    {
        this.hero = hero;
        this.ownValue = ownValue;
        this.payButton = payButton;
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.ButtonClose | UISceneAttributes.RemoveUntilRoot;
        }
    }

    public override bool VisibleSecretBoxFooter
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The result must not be null: every step below reads its SecretBox.
    /// </summary>
    public void Setup(SecretBoxResult secretBoxResult)
    {
        this.secretBoxResult = secretBoxResult;
        this.ownValue.Setup(secretBoxResult.SecretBox);
        this.RefreshSecretBoxButton();
        this.ShowHeroLimitBreak();
    }

    public override void OnSecretBoxClick()
    {
        ISecretBox secretBox = this.secretBoxResult.SecretBox;
        // Refreshed first so EnoughValue reflects the current balance rather than the one seen
        // when the button was wired.
        secretBox.RefreshPayInfo();
        if (secretBox.EnoughValue)
        {
            // 自分を閉じる
            SecretBoxUIHelper.Use(secretBox, () => this.shouldClose = true);
        }
        else
        {
            // Funds ran short since the button was wired, so it is rewired instead of drawing; the
            // next tap reaches the shortage handler.
            switch (secretBox.PayType)
            {
                case SecretBoxPayType.Gem:
                    this.payButton.Setup(secretBox, this.OnSecretBoxClickShortageGem);
                    return;
                case SecretBoxPayType.Ticket:
                    this.payButton.Setup(secretBox, this.OnSecretBoxClickShortageTicket);
                    return;
                case SecretBoxPayType.GachaPoint:
                    // Short points dim the button and route taps to the point shortage dialog.
                    this.payButton.Setup(secretBox, SecretBoxUIHelper.ShowDialogShortagePoint, false);
                    return;
            }
        }
    }

    private void ShowHeroLimitBreak()
    {
        // With no limit break the bonus check runs at once; otherwise it waits for the dialog's
        // close callback, so the two never overlap.
        if (this.secretBoxResult.HeroLimitBreak == null)
        {
            this.ShowBonus();
            return;
        }

        HeroLimitBreakDialog.Show(
            this.secretBoxResult.HeroLimitBreak,
            Daughters.CategoryEnum.SecretBox,
            () =>
            {
                this.ShowBonus();
            });
    }

    private void ShowBonus()
    {
        // チュートリアル中
        if (!Model.Instance.D.PlayerService.IsTutorialClear)
        {
            return;
        }

        // ボーナスでていないならおわり
        if (!this.secretBoxResult.SecretBox.HasBonus)
        {
            return;
        }

        // When the bonus was sent as a reward a dialog is shown and the banner is skipped.
        if (this.secretBoxResult.BonusSendReward)
        {
            UICommonDialog.Show(DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_REWARD_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_REWARD_OK"), null, true, null);
            return;
        }

        NotificationBanner.Show(DMUtility.GetDicMappedString("GACHA_BONUS_ITEM_TEXT"), null, true);
    }

    private void RefreshSecretBoxButton()
    {
        ISecretBox secretBox = this.secretBoxResult.SecretBox;
        if (secretBox.EnoughValue)
        {
            // With enough funds the button draws again through OnSecretBoxClick.
            payButton.Setup(secretBox, this.OnSecretBoxClick);
        }
        else
        {
            switch (secretBox.PayType)
            {
                case SecretBoxPayType.Gem:
                    this.payButton.Setup(secretBox, this.OnSecretBoxClickShortageGem);
                    return;
                case SecretBoxPayType.Ticket:
                    this.payButton.Setup(secretBox, this.OnSecretBoxClickShortageTicket);
                    return;
                case SecretBoxPayType.GachaPoint:
                    this.payButton.Setup(secretBox, SecretBoxUIHelper.ShowDialogShortagePoint, false);
                    return;
            }
        }
    }

    private void OnSecretBoxClickShortageGem()
    {
        UICommonDialog.Show(
            DMUtility.GetDicMappedString("GACHA_ERROR_CONTINUE_GACHA_SHORTAGE_GEM_DES"), 
            UICommonDialog.ButtonStyle.Negative, 
            DMUtility.GetDicMappedString("GACHA_ERROR_CONTINUE_GACHA_SHORTAGE_GEM_NG"),
            UICommonDialog.ButtonStyle.Positive, 
            DMUtility.GetDicMappedString("GACHA_ERROR_CONTINUE_GACHA_SHORTAGE_GEM_OK"), 
            delegate(int index)
            {
                // Index 0 closes without buying; any other index opens the virtual money purchase.
                if (index == 0)
                {
                    return;
                }

                // After a purchase the resource labels, pay info, owned value and button are
                // refreshed, so enough gems now wire the button to draw.
                SimpleBuyingDialog.BuyVirtualMoney(delegate
                {
                    UISceneManager.Instance.ResourcesUI.RefreshLabels();
                    this.secretBoxResult.SecretBox.RefreshPayInfo();
                    this.ownValue.Setup(this.secretBoxResult.SecretBox);
                    this.RefreshSecretBoxButton();
                }, null, null);
            }, 
            true, 
            null);
    }

    private void OnSecretBoxClickShortageTicket()
    {
        UICommonDialog.Show(
            DMUtility.GetDicMappedString("GACHA_ERROR_CONTINUE_GACHA_SHORTAGE_TICKET_DES"), 
            UICommonDialog.ButtonStyle.Positive, 
            DMUtility.GetDicMappedString("GACHA_ERROR_CONTINUE_GACHA_SHORTAGE_TICKET_OK"),         
            delegate(int index)
            {
                // The button index is ignored: closing the dialog refreshes pay info, owned value
                // and button.
                this.secretBoxResult.SecretBox.RefreshPayInfo();
                this.ownValue.Setup(this.secretBoxResult.SecretBox);
                this.RefreshSecretBoxButton();
            },
            true, 
            null);
    }

    private SecretBoxResult secretBoxResult;

    private SecretBoxOwnValue ownValue;

    private SecretBoxPayButton payButton;
}
