/*
 * Drives one campaign scenario pin: Setup shows the scenario ID, a lock for scenarios whose Easy
 * level is locked, and a star for each cleared difficulty. Taps are routed to
 * WorldMapPinCtrl.SelectPin, which calls back into SetCurrentState or SetNotCurrentState; becoming
 * current fades the star area out, and leaving it fades the stars back in and may start blinking.
 * Star tweens are kept in currentAnim so each transition finishes the previous one.
 */
using UnityEngine;
using System.Collections.Generic;
using DataModel;
using WebAPIRequest;
using System.Collections;

public class WorldMapScenarioPinCtrl : WorldMapOverlayPartBaseCtrl
{
    #region inspector fields
    private const float FadeDuration = 0.25f;
    private const float PopupDistance = 16f;

    [SerializeField]
    private UIWidget worldMapScenarioPin;
    [SerializeField]
    private UIButtonAOE scenarioButton;
    [SerializeField]
    private GameObject scenarioLock;
    [SerializeField]
    private UIWidget starAreaWidget;
    [SerializeField]
    private GameObject starArea;
    [SerializeField]
    private GameObject starEasy;
    [SerializeField]
    private GameObject starNormal;
    [SerializeField]
    private GameObject starHard;
    #endregion

    private IList<GoTween> currentAnim = new List<GoTween>();

    #region Properties
    public ICampaignScenario ScenarioData
    {
        get { return this.Data as ICampaignScenario; }
    }

    #endregion

    #region Public Function
    public override void Setup(IWorldMapPin info, WorldMapPinCtrl pinCtrl, WorldMapCtrl mapCtrl, WorldMapListCtrl listCtrl, bool isFirstAnim = true)
    {
        base.Setup(info, pinCtrl, mapCtrl, listCtrl, isFirstAnim: isFirstAnim);
        
        // Enabled means the Easy level is not LOCKED; this drives the label, brightness, star area
        // and lock icon.
        bool isEnabled = (this.ScenarioData.Easy.Status != CampaignLevelStatus.LOCKED);

        this.worldMapScenarioPin.alpha = 1;
        this.Label.gameObject.SetActive(isEnabled);
        this.Label.text = this.ScenarioData.CampaignScenarioID.ToString();
        this.scenarioButton.SetBrightnessImmediate(isEnabled);
        this.starArea.SetActive(isEnabled);
        this.starEasy.SetActive(this.ScenarioData.Easy.Status == CampaignLevelStatus.CLEARED);
        this.starNormal.SetActive(this.ScenarioData.Normal.Status == CampaignLevelStatus.CLEARED);
        this.starHard.SetActive(this.ScenarioData.Hard.Status == CampaignLevelStatus.CLEARED);
        this.scenarioLock.SetActive(!isEnabled);
    }
    public void OnClickPin(bool isPress)
    {
        // Only the press-down event acts; release is ignored.
        if (!isPress) return;

        this.OnPress();
        // During the async battle tutorial a dialog is shown and nothing is selected.
        if (Model.Instance.D.BattleService.IsAsyncBattleTutorial)
        {
            UICommonDialog.Show(DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_ASYNC_BATTLE_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_ASYNC_BATTLE_OK"), _=> {});
        }
        else
        {
            // Locked: WorldMapPinCtrl shakes the pin, and the list is focused on this scenario's
            // cell.
            if (this.ScenarioData.Easy.Status == CampaignLevelStatus.LOCKED)
            {
                SoundManager.Instance.PlaySE("Play_UI_ALERT");
                this.pinCtrl.SelectPin(ScenarioData);
                this.listCtrl.Close();
                this.listCtrl.SetCurrentCell(this.ScenarioData);
            }
            else
            {
                this.pinCtrl.SelectPin(this.ScenarioData);
                SoundManager.Instance.PlaySE("Play_UI_DECIDE");
                // state is read after SelectPin has run: a current pin opens the detail screen at
                // once, otherwise the list closes, the map moves to the scenario and the detail
                // screen opens after a fixed wait.
                if (this.state == State.Current)
                {
                    WorldMapScenarioDetailScreen.Show(scenario : this.ScenarioData);
                }
                else
                {
                    this.listCtrl.Close();
                    this.listCtrl.SetCurrentCell(this.ScenarioData);
                    this.mapCtrl.Move(this.ScenarioData, 0);
                    StartCoroutine(this.WaitUntilCameraMoveFinish(this.ScenarioData));
                }
            }
        }
    }

    public override void SetCurrentState()
    {
        // Guarded so repeated calls do not restart the star fade-out.
        if (this.state == State.Current) return;

        base.SetCurrentState();
        this.SetCurrentStateAnim();
    }

    public override void SetNotCurrentState()
    {
        base.SetNotCurrentState();
        this.SetNotCurrentStateAnim();
    }

    public override void ResetState()
    {
        base.ResetState();
        this.SetNotCurrentStateAnim();
    }
    #endregion

    #region Private Function
    private void SetCurrentStateAnim()
    {
        this.ResetAnimation();

        // The fade-out starts 0.075 s after the call and lasts 0.25 s, then the star area is
        // deactivated.
        float delayDuration = 0.075f;
        
        this.currentAnim.Add(UIAnimationUtil.FadeOut(this.starAreaWidget, FadeDuration, delayDuration, completeCallback: () =>
        {
            this.starArea.SetActive(false);
        }));
    }

    private void SetNotCurrentStateAnim()
    {
        this.ResetAnimation();
        // Stars return only for scenarios whose Easy level is not locked, and fade in without
        // delay.
        this.starArea.SetActive(this.ScenarioData.Easy.Status != CampaignLevelStatus.LOCKED);
        this.currentAnim.Add(UIAnimationUtil.FadeIn(this.starAreaWidget, FadeDuration, delay: 0f));

        // Blinking is suppressed during the async battle tutorial.
        if (ScenarioData.IsBlinking && !Model.Instance.D.BattleService.IsAsyncBattleTutorial)
        {
            this.StartBlinkAnim();
        }
    }

    private void ResetAnimation()
    {
        if (this.currentAnim == null || this.currentAnim.Count == 0) return;
        foreach (GoTween tween in this.currentAnim)
        {
            tween.complete();
            tween.destroy();
        }
        this.currentAnim.Clear();
    }

    /// <summary>
    /// Waits 0.4 s after mapCtrl.Move before opening the detail screen; as a coroutine of this
    /// component it stops if the object is disabled or destroyed.
    /// </summary>
    private IEnumerator WaitUntilCameraMoveFinish(ICampaignScenario ScenarioData)
    {
        yield return new WaitForSeconds(0.4f);
        WorldMapScenarioDetailScreen.Show(ScenarioData);
    }
    #endregion
}
