/*
 * Sets up the button that pays for a draw: price text, discount label, button and icon sprites by
 * pay type, brightness, and the callback run on click. Setup may be called again on the same
 * button to swap the callback, as the result screen does when funds run short. The table is
 * repositioned last so the changed label widths are laid out.
 */
using System;
using DataModel;
using UnityEngine;

public class SecretBoxPayButton : MonoBehaviour
{
    [SerializeField]
    private UIButtonAOE button;

    [SerializeField]
    private UITable table;

    [SerializeField]
    private UISprite buttonSprite;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabelAOE payValueLabel;

    [SerializeField]
    private UILabelAOE discountValueLabel;

    [SerializeField]
    private UILabelAOE.FontColorType defaultFontColor;

    [SerializeField]
    private UILabelAOE.FontColorType discountFontColor;
    
    private Action onClickCallback;

    public void Setup(ISecretBox secretBox, Action onClickCallback, bool bright = true)
    {
        this.payValueLabel.Label.text = secretBox.PayValue.ToString();
        this.onClickCallback = onClickCallback;

        // Any positive rate colors the price with the discount color and shows the rate; zero or
        // less hides the discount label and restores the default color.
        if (secretBox.DiscountRate > 0)
        {
            this.payValueLabel.FontColor = this.discountFontColor;
            // The rate is passed as the first format argument of the localized pattern.
            this.discountValueLabel.Label.text = string.Format(DMUtility.GetDicMappedString("GACHA_LIST_DISCOUNT_RATE"), secretBox.DiscountRate);
            this.discountValueLabel.Label.enabled = true;
        }
        else
        {
            this.payValueLabel.FontColor = this.defaultFontColor;
            this.discountValueLabel.Label.enabled = false;
        }

        switch (secretBox.PayType)
        {
            case SecretBoxPayType.Gem:
                this.buttonSprite.spriteName = "btn-square-rich";
                this.icon.spriteName = "icon-gem";
                break;
            case SecretBoxPayType.Ticket:
                this.buttonSprite.spriteName = "btn-square-rich";
                this.icon.spriteName = "icon-ticket";
                break;
            case SecretBoxPayType.GachaPoint:
                // Gacha point boxes use the plain button sprite and gem and ticket boxes the rich
                // one; other pay types keep the previous sprites.
                this.buttonSprite.spriteName = "btn-square-simple";
                this.icon.spriteName = "icon-point-social";
                break;
        }

        // Callers pass false to dim the button when points are short.
        this.button.bright = bright;

        this.TableReposition();
    }

    public void TableReposition()
    {
        this.table.Reposition();
    }

    public void OnButtonClick()
    {
        // With no callback a click does nothing.
        if (this.onClickCallback != null)
        {
            this.onClickCallback();
        }
    }

    public UIButtonAOE GetTarget()
    {
        return this.button;
    }
}
