/*
 * Animates the header's civilization level label and experience bar after an experience gain.
 * CivExpChangeEffect enlarges and yellows the label, sets the bar for the pre-gain level and
 * builds a ProgressCalculator over the gain. While isPlay is true, Update polls the calculator
 * each frame, and the calculator calls OnCivilizationLevelUp at each level boundary so the bar's
 * range moves to the next level. When nothing remains, Update shows the final level and ratio and
 * restores the label; UpdateImmediatery and StopEffect end early with the same restoration. Both
 * start paths store the pre-gain level in PlayerPrefs on a level-up if no value is stored yet.
 */
using System;
using DataModel;
using DataModel.BuildingClasses;
using UnityEngine;

public class HeaderCivExpButton : MonoBehaviour
{
    [SerializeField]
    private GameObject      upBarEffect;
    [SerializeField]
    private UILabel         labelValue;
    [SerializeField]
    private UILabelAOE      labelAoeValue;
    [SerializeField]
    private UIProgressBar   progressBar;

    /// <summary>
    /// Seconds handed to the calculator; halved when the gain is zero or less.
    /// </summary>
    private const float DURATION_TIME = 1.0f;
    private ProgressCalculator  calculator;
    /// <summary>
    /// Label font size from before enlargement; it stays 0 until the first CivExpChangeEffect,
    /// which is why the restore paths check for a positive value.
    /// </summary>
    private int                 stashFontSize;
    /// <summary>
    /// Points added to the label's font size while the effect plays.
    /// </summary>
    private const int			ACTIVE_FONT_RANGE = 8;

    private bool                   isPlay;
    public bool                    IsPlay { get { return this.isPlay; } }
    /// <summary>
    /// Level shown during the animation; it starts at BeforeLevel and rises by one per level-up
    /// callback.
    /// </summary>
    private int                    currentLv;
    private ResultCivilzationExp   currentInfo;

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        if (this.isPlay)
        {
            // While the calculator still has experience to apply, the label tracks currentLv and
            // the bar follows the calculator's ratio.
            if (this.calculator.HasRemain) // バー計算中
            {
                this.labelValue.text = this.currentLv.ToString();
                if( progressBar != null )
                {
                    this.progressBar.value = this.calculator.GetCalculatedRatioValue();
                }

            }
            else // 終了
            {
                // Clearing isPlay first makes this final step run only once.
                this.isPlay       = false;
                this.labelValue.text = this.currentInfo.AfterLevel.ToString();

                if( progressBar != null )
                {
                    // The final ratio is taken within the AfterLevel band, using the total
                    // experience StartExp + GainedExp.
                    this.progressBar.value = CalcRatio( this.currentInfo.CivilizationID, this.currentInfo.AfterLevel, this.currentInfo.StartExp + this.currentInfo.GainedExp );
                }

                if (this.upBarEffect != null)
                {
                    this.upBarEffect.SetActive(false);
                }
                this.labelAoeValue.FontColor = UILabelAOE.FontColorType.Default;
                this.labelValue.fontSize = this.stashFontSize;
            }
        }
       
    }

    /// <summary>
    /// Play BarEffect.
    /// </summary>
    public void CivExpChangeEffect(ResultCivilzationExp result, Action endCallback = null)
    {
        this.isPlay = true;

        // Saved before enlarging; UpdateImmediatery and StopEffect restore this value once it is set.
        this.stashFontSize = this.labelValue.fontSize;
        if(this.upBarEffect != null)
        {
            this.upBarEffect.SetActive(true);
        }
        this.labelAoeValue.FontColor = UILabelAOE.FontColorType.Yellow;
        this.labelValue.fontSize += HeaderCivExpButton.ACTIVE_FONT_RANGE;
        this.labelValue.text = result.BeforeLevel.ToString();
        this.progressBar.value = CalcRatio(result.CivilizationID, result.BeforeLevel, result.StartExp);
        this.currentLv = result.BeforeLevel;

        int nextExp = Model.Instance.D.LevelUpService.AccumCivilExp(result.CivilizationID, (this.currentLv + 1));
        int  currentExp = Model.Instance.D.LevelUpService.AccumCivilExp(result.CivilizationID, this.currentLv);

        // Only a level-up is stored, and only when the key is empty, as
        // "civilizationId-beforeLevel", for example "3-7"; later level-ups leave the stored value
        // unchanged.
        if( result.IsLevelUp &&
            string.IsNullOrEmpty((PlayerPrefs.GetString(PrefKey.PLAY_CIVILIZATIOM_LEVELUP, null)))) {
            PlayerPrefs.SetString(PrefKey.PLAY_CIVILIZATIOM_LEVELUP, result.CivilizationID + "-" + result.BeforeLevel);
            PlayerPrefs.Save();
        }
        this.currentInfo = result;
        // The calculator receives the start experience, the gain, the duration, the accumulated
        // thresholds of the next and current levels, the level-up handler and the caller's end
        // callback, in that order.
        this.calculator = new ProgressCalculator( (int)result.StartExp,
                                                  (int)result.GainedExp,
                                                  (result.GainedExp > 0 ) ? HeaderCivExpButton.DURATION_TIME : HeaderCivExpButton.DURATION_TIME * 0.5f,
                                                  nextExp,
                                                  (int)currentExp,
                                                  this.OnCivilizationLevelUp,
                                                  endCallback );
    }

    /// <summary>
    /// Callback of civilization level-up.
    /// </summary>
    private void OnCivilizationLevelUp()
    {
        this.currentLv++;
        this.labelValue.text = this.currentLv.ToString();

        int nextExp = Model.Instance.D.LevelUpService.AccumCivilExp(this.currentInfo.CivilizationID, (this.currentLv + 1));
        int currentExp = Model.Instance.D.LevelUpService.AccumCivilExp(this.currentInfo.CivilizationID, this.currentLv);

        // Moves the calculator to the new level's band and registers this handler again, so a gain
        // spanning several levels triggers one call per level crossed.
        this.calculator.ChangeRange((int)currentExp, (int)nextExp, this.OnCivilizationLevelUp);
    }

    /// <summary>
    /// Update immediatery
    /// </summary>
    /// <param name="result"></param>
    public void UpdateImmediatery(ResultCivilzationExp result)
    {
        // Jumps straight to the final state; clearing isPlay stops Update from overwriting the
        // values set here.
        this.isPlay = false;
        this.labelValue.text = result.AfterLevel.ToString();
        this.progressBar.value = CalcRatio(result.CivilizationID, result.AfterLevel, result.StartExp + result.GainedExp);

        if (result.IsLevelUp &&
            string.IsNullOrEmpty((PlayerPrefs.GetString(PrefKey.PLAY_CIVILIZATIOM_LEVELUP, null)))) {
            PlayerPrefs.SetString(PrefKey.PLAY_CIVILIZATIOM_LEVELUP, result.CivilizationID + "-" + result.BeforeLevel);
            PlayerPrefs.Save();
        }

        if (this.upBarEffect != null)
        {
            this.upBarEffect.SetActive(false);
        }
        this.labelAoeValue.FontColor = UILabelAOE.FontColorType.Default;
        if (this.stashFontSize > 0)
        {
            this.labelValue.fontSize = this.stashFontSize;
        }
    }

    public void StopEffect() {
        this.isPlay = false;
        if (this.upBarEffect != null) {
            this.upBarEffect.SetActive(false);
        }
        this.labelAoeValue.FontColor = UILabelAOE.FontColorType.Default;
        if (this.stashFontSize > 0) {
            this.labelValue.fontSize = this.stashFontSize;
        }
    }

    /// <summary>
    /// ゲージの割合を計算。
    /// </summary>
    private static float CalcRatio( int civilizationID, int level, int currentExp )
    {
        int nextExp    = Model.Instance.D.LevelUpService.AccumCivilExp( civilizationID, ( level + 1 ) );
        int currentExp2 = Model.Instance.D.LevelUpService.AccumCivilExp( civilizationID, level );

        return ( currentExp - (float)currentExp2 )/( nextExp - (float)currentExp2 );
    }
}
