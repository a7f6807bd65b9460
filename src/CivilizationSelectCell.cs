/*
 * Drives one cell of the civilization list. Setup stores the civilization and, outside startup,
 * caches the player's change status for it. It then fills the sprites and labels in one of three
 * modes: startup, locked or unlocked. For the current civilization it shows a pulsing label when
 * CivilizationUIHelper reports that the age can evolve or is evolving, using a looping GoKit flow
 * that ResetAnim tears down. Clicks are routed by the helper's static trigger and status flags to
 * the matching dialog, and the info button raises OnDetailClick for the owning list.
 */
using DataModel;

using System;
using UnityEngine;

public class CivilizationSelectCell : MonoBehaviour
{
    // 年代表示（Z世）ラベル用辞書
    private const string EvolveMsgKey = "CIVILIZATION_SELECT_AGE_EVOLUTION_TEXT";
    private const string BoostMsgKey = "CIVILIZATION_SELECT_AGE_EVOLUTION_BOOST_TEXT";

    [SerializeField] private GameObject civiMask;
    [SerializeField] private GameObject selectFrame;
    [SerializeField] private UILabel selectLabel;           // 選択中の表示用ラベル
    [SerializeField] private UILabel selectEffectLabel;     // 上記ラベルを複製した「光るエフェクト用ラベル」
    [SerializeField] private float AnimScaleSize = 1.2f;    // アニメーションスケール
    [SerializeField] private float AnimDuration = 0.75f;    // アニメーション時間
    [SerializeField] private UISprite civiImage;
    [SerializeField] private UISprite civiIcon;
    [SerializeField] private UILabel civiName;
    [SerializeField] private UILabel civiLevelValue;
    [SerializeField] private UILabel civiAgeValue;
    /// <summary>
    /// Holds the looping flow started by SelectEffectPlay so that ResetAnim can destroy it before a
    /// new one starts or when the cell is set up again.
    /// </summary>
    private AbstractGoTween currentTween;
    private ICivilization civilization;

    private IncreaseAgeStatus ageStatus;
    /// <summary>
    /// Set in Setup and read only by OnCivilizationClicked, so a click acts on the status at setup
    /// time; on startup it keeps its default, because that click path returns before the switch.
    /// </summary>
    private ChangeCivilizationStatus changeStatus;

    /// <summary>情報ボタンを押した際に呼び出されるイベント。</summary>
    public event Action<ICivilization> OnDetailClick;

    /// <summary>文明セルの表示に必要な情報を引数にとり、
    /// 文明ボタンと文明情報ボタンのイベント登録を行う。</summary>
    /// <param name="civilization">表示対象の文明情報クラス</param>
    public void Setup(GameObject parent, ICivilization civilization)
    {
        this.civilization = civilization;

        // 文明情報を取得
        if (!CivilizationUIHelper.IsStartup)
        {
            var playerCiv = Model.Instance.D.City.PlayerCivilization;
            ageStatus = playerCiv.CurrentCivilization.GetIncreaseAgeStatus();
            changeStatus = playerCiv.GetChangeCivilizationStatus(civilization.CivilizationID);
        }

        // アニメーションリセットしてから表示を確定する
        ResetAnim();
        SetupDisplay();
    }

    /// <summary>引数の情報を元に、画像やレベル等を表示する。</summary>
    private void SetupDisplay()
    {
        // 共通項目の表示
        civiImage.spriteName = DMUtility.CivilizationToImageName(civilization);
        civiIcon.spriteName = DMUtility.CivilizationToIconName(civilization.CivilizationID, 0);
        civiName.text = civilization.CivilizationMaster.Name;
        // The frame is hidden in every mode here; only SetupForUnlocked shows it again, and only
        // for the current civilization.
        selectFrame.SetActive(false);

        // The startup trigger is checked before the lock flag, so on the first selection every
        // civilization is shown unmasked with placeholder values even if it is locked.
        if (CivilizationUIHelper.IsStartup)               SetupForStartup();              // はじめての文明一覧表示
        else if (civilization.IsLocked)          SetupForLocked();               // 解放未
        else                                     SetupForUnlocked();             // 解放済
    }

    /// <summary>単純初期設定。初期選択文明情報はDataModel.PreDataModelに格納されている。</summary>
    private void SetupForStartup()
    {
        civiMask.SetActive(false);
        // Startup cells show dashes for level and age and no mask.
        civiLevelValue.text = "--";
        civiAgeValue.text = "--";
    }

    private void SetupForLocked()
    {
        // Locked cells differ from startup cells only in showing the mask over the image.
        civiMask.SetActive(true);
        civiLevelValue.text = "--";
        civiAgeValue.text = "--";
    }

    /// <summary>文明がデータ上で"解放済"になっている際の表示設定</summary>
    private void SetupForUnlocked()
    {
        civiMask.SetActive(false);
        civiLevelValue.text = civilization.Level.ToString();
        civiAgeValue.text = DMUtility.AgeToRomanNum(civilization.Age);

        // 選択中表示を一旦非表示にする
        selectLabel.gameObject.SetActive(false);
        selectEffectLabel.gameObject.SetActive(false);
        selectFrame.SetActive(false);

        // 選択中の文明であれば、時代進化可能か判定
        // 進化可能な場合は光るラベルをアニメーション
        if (civilization.IsCurrent)
        {
            selectFrame.SetActive(true);
            // CanEvolve reads the live state of the helper's current civilization, while InEvolve
            // reads the age status cached at the helper's Init; either one turns the label on.
            if (CivilizationUIHelper.CanEvolve || CivilizationUIHelper.InEvolve)
            {
                selectLabel.gameObject.SetActive(true);
                selectEffectLabel.gameObject.SetActive(true);

                // ラベルの文言設定（進化可＝時代進化／進化中＝時代進化を早める）
                selectLabel.text = CivilizationUIHelper.InEvolve
                    ? DMUtility.GetDicMappedString(BoostMsgKey)
                    : DMUtility.GetDicMappedString(EvolveMsgKey);
                // The effect label copies the text so that the animated copy shows the same words
                // as the static label.
                selectEffectLabel.text = selectLabel.text;

                // 光るエフェクトの開始（点滅とスケールアニメーション）
                SelectEffectPlay();
            }
            // 進化可能でも進化中でもなければアニメーションを元に戻す
            else ResetAnim();
        }
    }

    /// <summary>光るエフェクトを元の状態にリセットする</summary>
    private void ResetAnim()
    {
        // Restores the effect label to scale 1 and full alpha and copies the select label's font
        // when one is set, then destroys any running flow; currentTween is null-checked, so
        // calling this with no flow running does nothing further.
        if (selectEffectLabel != null)
        {
            selectEffectLabel.transform.localScale = Vector3.one;
            selectEffectLabel.alpha = 1.0f;
            if (selectLabel.bitmapFont != null)
            {
                selectEffectLabel.bitmapFont = selectLabel.bitmapFont;
            }
        }

        if (currentTween != null)
        {
            currentTween.destroy();
            currentTween = null;
        }
    }

    /// <summary>時代の進化が可能であった場合に、
    /// ネームラベルを光らせるように点滅とスケールのアニメーションをする。</summary>
    private void SelectEffectPlay()
    {
        // Stops any earlier flow first, so repeated setups never leave two loops animating the
        // same label.
        ResetAnim();
        // Iterations of -1 make the flow repeat without end. Both tweens are inserted at time 0,
        // so each loop grows the label from 1 to AnimScaleSize (1.2 by default) while fading its
        // alpha from 1 to 0 over AnimDuration (0.75 s by default).
        var flow = new GoTweenFlow(
            new GoTweenCollectionConfig()
                .setIterations(-1)
                .setId(UIAnimationUtil.AnimationId)
        );
        flow.insert(0f, UIAnimationUtil.ScaleFromTo(
            selectEffectLabel, Vector3.one, Vector3.one * AnimScaleSize, AnimDuration));
        flow.insert(0f, UIAnimationUtil.AlphaFromTo(
            selectEffectLabel, 1f,0f, AnimDuration));

        flow.play();
        currentTween = flow;
    }

    /// <summary>この文明を初期文明として選択する。</summary>
    private void SelectCivilization()
    {
        CivilizationUIHelper.SelectCivilization(civilization);
    }

    /// <summary>文明の変更を行う。変更に関するアナウンス・警告は呼び出し元で</summary>
    private void ChangeCivilization()
    {
        CivilizationUIHelper.ChangeCivilization(civilization);
    }

    /// <summary>文明ボタンのクリックコールバック。
    /// 引数の文明オブジェクトの状態に応じて処理を分岐する</summary>
    public void OnCivilizationClicked()
    {
        // 初めての文明選択
        if (CivilizationUIHelper.IsStartup)
        {
            // Startup clicks always go to the selection confirmation, ahead of any status checks.
            ShowSelectConfirmDialog();
            return;
        }

        // 現在ゲーム中の文明選択
        var civ = civilization;
        // For the current civilization the checks run in order: an evolving civilization gets the
        // shortening dialog before the max-age alert is considered, and only otherwise is the
        // evolve dialog opened.
        if (civ.IsCurrent)
        {
            // 現在ゲーム中の文明の選択で、それが進化中なら短縮確認モーダルを出す
            if (CivilizationUIHelper.InEvolve)
            {
                ShowShorteningConfirmDialog();
                return;
            }

            // 最大レベルであるならモーダルでアラートを出す
            if (CivilizationUIHelper.IsMaxAge)
            {
                ShowMaxAgeErrorDialog();
                return;
            }
            ShowAgeEvolveDialog();
            return;
        }

        // 選択した文明がゲーム内で使用できるかをチェックし処理を分岐する
        switch (changeStatus)
        {
            // 解放条件を満たしていない文明を変更しようとした
            case ChangeCivilizationStatus.LOCKED:
                // Other civilizations branch on the changeStatus cached in Setup; any status other
                // than the four listed cases goes to the change confirmation.
                ShowUnlockConditionsDialog();
                break;

            // 進化中の文明を変更しようとした
            case ChangeCivilizationStatus.AGE_INCREASING:
                ShowInEvolutionErrorDialog();
                break;

            // 変更による制限がかかっている、またはお金が足りない場合
            case ChangeCivilizationStatus.CHARGED:
            // CHARGED and MONEY_NOT_ENOUGH share the cost dialog, which receives
            // ChangeCivilization as its change callback.
            case ChangeCivilizationStatus.MONEY_NOT_ENOUGH:
                ShowChangeCostDialog();
                break;

            // 文明変更可能
            default:
                ShowChangeConfirmDialog();
                break;
        }
    }

    /// <summary>文明情報ボタンのクリックコールバック。</summary>
    public void OnInfoButtonClicked()
    {
        // detailを押された対象ユニットの情報を詳細表示する
        if (OnDetailClick != null)
            OnDetailClick(civilization);
    }

#region Modal
    private void ShowSelectConfirmDialog()
    {
        // The dialog reports an int result; only 1 triggers SelectCivilization, and any other
        // value does nothing here.
        CivilizationUIHelper.ShowSelectConfirmDialog(civilization.CivilizationMaster.Name, i =>
        {
            if (i == 1) SelectCivilization();
        });
    }

    private void ShowAgeEvolveDialog()
    {
        CivilizationUIHelper.ShowEvolveAgeDialog();
    }

    private void ShowChangeConfirmDialog()
    {
        // Same pattern as the selection dialog: only a result of 1 performs the change.
        CivilizationUIHelper.ShowChangeConfirmDialog(civilization.CivilizationMaster.Name, i =>
        {
            if (i == 1) ChangeCivilization();
        });
    }

    private void ShowShorteningConfirmDialog()
    {
        CivilizationUIHelper.ShowShorteningConfirmDialog();
    }

    private void ShowChangeCostDialog()
    {
        CivilizationUIHelper.ShowChangeCostDialog(civilization, ChangeCivilization);
    }

    private void ShowUnlockConditionsDialog()
    {
        CivilizationUIHelper.ShowUnlockConditionsDialog(civilization);
    }

    private void ShowInEvolutionErrorDialog()
    {
        CivilizationUIHelper.ShowInEvolutionErrorDialog();
    }

    private void ShowMaxAgeErrorDialog()
    {
        CivilizationUIHelper.ShowMaxAgeErrorDialog();
    }
#endregion
}
