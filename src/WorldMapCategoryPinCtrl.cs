/*
 * Shows a campaign-category pin on the world map. It displays the category ID, dims the button
 * when the category is locked, shows a completion icon, and hides locked pins by setting alpha to
 * zero. Pressing an unlocked pin closes the list, selects the category in both the list and the
 * pins, and moves the map to the category's newest scenario. Pressing a locked pin plays an alert
 * and only selects the pin. Locked categories skip the base state changes, and blinking categories
 * restart their blink after each not-current or reset change unless the async battle tutorial is
 * running.
 */
using DataModel;
using UnityEngine;

public class WorldMapCategoryPinCtrl : WorldMapOverlayPartBaseCtrl
{
    // DIRECT REF CAMPAIGN JUMP
    [SerializeField] private UIButtonAOE categoryButton;
    [SerializeField] private GameObject perfectIcon;

    private ICampaignCategory categoryData
    {
        get
        {
            return Data as ICampaignCategory;
        }
    }

    public override void Setup(IWorldMapPin info, WorldMapPinCtrl pinCtrl, WorldMapCtrl mapCtrl, WorldMapListCtrl listCtrl
        , bool isFirstAnim = true)
    {
        base.Setup(info, pinCtrl, mapCtrl, listCtrl, isFirstAnim);
        Label.text = categoryData.CampaignCategoryID.ToString();
        categoryButton.SetBrightnessImmediate(categoryData.IsUnlocked);
        perfectIcon.SetActive(categoryData.IsCompleted);
        // Locked categories stay in place but are fully transparent.
        Widget.alpha = categoryData.IsUnlocked ? 1f : 0f;
    }

    public void OnPinClick(bool isPress)
    {
        // Only the press-down half of the event acts; the release call returns here.
        if (!isPress)
        {
            return;
        }
        OnPress();
        if (categoryData.IsUnlocked)
        {
            // SE
            SoundManager.Instance.PlaySE("Play_UI_DECIDE");
            listCtrl.Close();
            listCtrl.SelectCell(categoryData);
            pinCtrl.SelectPin(categoryData, false);
            // 再移動
            mapCtrl.Move(Model.Instance.D.CampaignService.GetNewestScenario(categoryData));
        }
        else
        {
            SoundManager.Instance.PlaySE("Play_UI_ALERT");
            pinCtrl.SelectPin(categoryData, false);
        }
    }

    public override void SetCurrentState()
    {
        // A locked pin ignores the change, so its state field and look stay as they were.
        if (!categoryData.IsUnlocked)
        {
            return;
        }
        base.SetCurrentState();
    }

    public override void SetNotCurrentState()
    {
        if (!categoryData.IsUnlocked)
        {
            return;
        }
        base.SetNotCurrentState();
        // The base call sets NotCurrent and its ResetAnim destroys any running blink, so the blink
        // is restarted here with the NotCurrent parameters.
        if (categoryData.IsBlinking && !Model.Instance.D.BattleService.IsAsyncBattleTutorial)
        {
            StartBlinkAnim();
        }
    }

    public override void ResetState()
    {
        base.ResetState();
        // The base call has already set Default and destroyed the old blink, so StartBlinkAnim
        // takes its Default case.
        if (categoryData.IsBlinking && !Model.Instance.D.BattleService.IsAsyncBattleTutorial)
        {
            StartBlinkAnim();
        }
    }
}
