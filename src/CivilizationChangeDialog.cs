/*
 * Confirms a change of civilization. Init stores the target civilization id, and OnEnable fills
 * the cost, current money and remaining time labels. On confirm, the player civilization's status
 * check decides whether to open the money purchase dialog or run the change callback. Both the
 * cancel button and the Android back key close the screen and run the cancel callback.
 */
using Daughters;
using DataModel;

using System;
using UnityEngine;

/// <summary>
/// 文明解放の確認ダイアログ制御スクリプト
/// ここで成否の判定はしない
/// </summary>
public class CivilizationChangeDialog : UISceneNode
{
    [SerializeField]
    private UILabel cost;

    [SerializeField]
    private UILabel current;

    [SerializeField]
    private UILabel time;

    private int civilizationId;
    int costGem;
    int currentGem;

    public Action onChangeCallback;
    public Action onCancelCallback;

    public override string Name { get { return "CivilizationChangeDialog"; } }
    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    public void Init(int civilizationId)
    {
        this.civilizationId = civilizationId;
    }

    ////////////////////////////////////////////////////////////////////////
    //
    //  イベントのセット
    //

    /// <summary>
    /// キャンセルボタンクリック処理
    /// </summary>
	public void OnClickCancel()
    {
        UISceneManager.Instance.RemoveScreen(false);

        if (onCancelCallback != null)
        {
            onCancelCallback();
        }
        ClearCallback();
    }

    /// <summary>
    /// 文明変更ボタンクリック処理
    /// </summary>
    public void OnClickChange()
    {
        //  ここで押せるチェックを行う
        ChangeCivilizationStatus checkChange = Model.Instance.D.City.PlayerCivilization.GetChangeCivilizationStatus(this.civilizationId);

        //ジェム不足
        if (checkChange == ChangeCivilizationStatus.MONEY_NOT_ENOUGH)
        {
            // When money is short, the purchase dialog opens for the cost read in OnEnable. The
            // return leaves the callbacks set, so the dialog can still be confirmed after buying.
            SimpleBuyingDialog.ShowVirtualMoney(costGem);
            return;
        }

        if (onChangeCallback != null)
        {
            onChangeCallback();
        }
        ClearCallback();
    }

    // AndroidのバックキーでClick Closeを呼ぶ
    public override void OnBackKey()
    {
        OnClickCancel();
    }

    private void ClearCallback()
    {
        this.onChangeCallback = null;
        this.onCancelCallback = null;
    }

	void OnEnable()
	{
		//文明変更に必要な、残り日数／ジェム
		this.costGem = Model.Instance.D.City.PlayerCivilization.CostChangeCivilization;
		// These labels depend only on player state, not on civilizationId. They fill correctly
		// whether OnEnable runs before or after Init.
		this.currentGem = Model.Instance.D.PlayerService.VirtualMoney;

		//文明残り時間
		long remain = Model.Instance.D.City.PlayerCivilization.RemainingTimeCivilization;

		this.cost.text = costGem.ToString();
		this.current.text = currentGem.ToString();
		this.time.text = TimeFormat.RemainTime(remain);
	}
}
