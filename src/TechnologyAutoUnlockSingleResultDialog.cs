/*
 * Shows one automatically unlocked technology as a 144×144 thumbnail, with a localized sentence
 * that names it and is worded by the reason for the unlock. The two static show methods load the
 * same prefab in the caller's resource category. They differ only in the result type they pass to
 * SetDialogData, which picks the text key. OK and the back key unspawn the thumbnail, close the
 * dialog and then run the caller's callback.
 */
using DataModel;
using Sisters;
using System;
using UnityEngine;
using Daughters;

/// <summary>
/// ミッションスイッチや、文明レベルアップなどの自動技術解放されたときに
/// 表示するダイアログのコントローラー
/// </summary>
public class TechnologyAutoUnlockSingleResultDialog : UISceneNode
{
    [SerializeField]
    UIWidget thumbnailParent;
    [SerializeField]
    UILabel mainLabel;

    ITechnology techInfo = null;
    GameObject thumbnail = null;
    System.Action okButtonAction = null;

    /// <summary>
    /// Chooses the text key: CampaignReward uses the battle result text and AgeUnlock uses the age
    /// evolve text.
    /// </summary>
    private enum ResultTypeEnum
    {
        CampaignReward,
        AgeUnlock,
    }

    private static Vector2 ThumbnailSize= new Vector2(144, 144);

    #region overrides

    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    private void SetDialogData(ITechnology tech, ResultTypeEnum type, System.Action okButtonAction)
    {
        thumbnail = RewardThumbnailCtrl.CreateRewardThumbnail(
            tech, thumbnailParent.transform, Category, ThumbnailSize, thumbnailParent.depth + 1);

        string labelFormat = null;
        switch (type)
        {
            case ResultTypeEnum.CampaignReward:
                labelFormat = DMUtility.GetDicMappedString("BATTLE_RESULT_TECHNOLOGY_TEXT");
                break;
            case ResultTypeEnum.AgeUnlock:
                labelFormat = DMUtility.GetDicMappedString("AGE_EVOLVE_TECHNOLOGY_TEXT");
                break;
            default:
                // Any value outside the two declared cases throws here, so labelFormat is never
                // used while still null.
                throw new ArgumentOutOfRangeException("type", "Not supported type: " + type.ToString());
        }

        // The format receives the technology's full name as its first placeholder.
        mainLabel.text = string.Format(labelFormat, TechnologyTreeDialogBase.GetFullName(tech));

        this.techInfo = tech;
        this.okButtonAction = okButtonAction;
    }

    #endregion

    #region UnityMessages

    /// <summary>
    /// バックキーを押した際に呼び出されるメソッド
    /// </summary>
    public override void OnBackKey()
    {
        OKButtonClick();
    }

    #endregion  // UnityMessages

    /// <summary>
    /// OKボタンクリック時の処理
    /// </summary>
    public void OKButtonClick()
    {
        // The null check plus the reset below make a second click skip unspawning the same object.
        if (this.thumbnail != null)
        {
            ResourceManager.Unspawn(this.thumbnail);
            this.thumbnail = null;
        }

        UISceneManager.Instance.RemoveScreen(false);

        if (this.okButtonAction != null)
        {
            // The callback runs after the removal request, not before it.
            this.okButtonAction();
        }
    }

    /// <summary>
    /// キャンペーンの報酬として技術が開示されたときのダイアログ表示
    /// </summary>
    public static void ShowCampaignRewardDialog(ITechnology tech, Daughters.CategoryEnum category, System.Action okButtonAction)
    {
        UISceneManager.Instance.AddScreen(
            path: "Prefabs/Technology/TechnologyAutoUnlockSingleResultDialog",
            transition: new TransitionDialog(),
            categoryEnum: category,
            created: (go) =>
            {
                var dialog = go.GetComponent<TechnologyAutoUnlockSingleResultDialog>();
                dialog.SetDialogData(tech, ResultTypeEnum.CampaignReward, okButtonAction);
            });
    }

    /// <summary>
    /// 文明年代解放時の技術開示ダイアログ表示
    /// </summary>
    public static void ShowAgeUnlockDialog(ITechnology tech, Daughters.CategoryEnum category, System.Action okButtonAction)
    {
        UISceneManager.Instance.AddScreen(
            path: "Prefabs/Technology/TechnologyAutoUnlockSingleResultDialog",
            transition: new TransitionDialog(),
            categoryEnum: category,
            created: (go) =>
            {
                var dialog = go.GetComponent<TechnologyAutoUnlockSingleResultDialog>();
                dialog.SetDialogData(tech, ResultTypeEnum.AgeUnlock, okButtonAction);
            });
    }
}
