/*
 * Asks the player whether to pay virtual money to charge soldiers before a battle. Init fills in
 * the cost and the player's current money, and turns the money label to a warning colour when the
 * money is short. It also shows the battle button and picks the description according to whether a
 * battle can start now. Each button closes the screen, calls its matching callback if one is set,
 * and then clears all three callbacks.
 */
using Daughters;
using DataModel;

using System;
using UnityEngine;

public class ChargeSoldierDialog : UISceneNode
{
    [SerializeField]
    private UILabel cost;

    [SerializeField]
    private UILabel current;

    [SerializeField]
    private UILabel description;

    [SerializeField]
    private GameObject cancelBtn;

    [SerializeField]
    private GameObject battleBtn;

    [SerializeField]
    private GameObject chargeBtn;

    public Action onChargeConfirmed;
    public Action onChargeSkipped;
    public Action onChargeCanceled;

    public override string Name { get { return "ChangeSoldierDialog"; } }
    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    public void Init()
    {
        var battleService = Model.Instance.D.BattleService;
        var current = Model.Instance.D.PlayerService.VirtualMoney;
        var cost = battleService.ChargeSoldierCost;

        this.cost.text = cost.ToString();
        this.current.text = current.ToString();
        // The warning colour appears only when the cost is above the money held. For example, cost
        // 50 with 30 held shows the warning, while cost 50 with 50 held shows brown.
        if (cost > current)
        {
            this.current.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.Warning;
        }
        else
        {
            this.current.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.Brown;
        }

        // The same CanStartBattle value decides the button layout and the description text.
        this.SetupButtons(battleService.CanStartBattle);
        if (battleService.CanStartBattle)
        {
            description.text = DMUtility.GetDicMappedString("BATTLE_MILITARY_CONFIRM_DIALOG_ALERT_DES");
        }
        else
        {
            description.text = DMUtility.GetDicMappedString("BATTLE_MILITARY_CHARGE_DIALOG_ATTENTION_DES");
        }
    }

    //  イベントのセット

    public void OnClickCancel()
    {
        // The screen is removed before the callback runs, so a callback that opens another screen
        // opens it on top of the screen beneath this dialog.
        UISceneManager.Instance.RemoveScreen(false);

        if (onChargeCanceled != null)
        {
            onChargeCanceled();
        }

        ClearCallback();
    }

    public void OnClickBattle()
    {
        UISceneManager.Instance.RemoveScreen(false);

        if (onChargeSkipped != null)
        {
            onChargeSkipped();
        }

        ClearCallback();
    }

    public void OnClickCharge()
    {
        UISceneManager.Instance.RemoveScreen(false);

        if (onChargeConfirmed != null)
        {
            onChargeConfirmed();
        }

        ClearCallback();
    }

    // AndroidのバックキーでClick Closeを呼ぶ
    public override void OnBackKey()
    {
        OnClickCancel();
    }

    private void SetupButtons(bool canBattle)
    {
        battleBtn.SetActive(canBattle);

        if (canBattle)
        {
            // When the battle button is shown, cancel and charge move out to ±200 around it;
            // without it they sit at ±100.
            this.cancelBtn.transform.localPosition = Vector3.left * 200;
            this.chargeBtn.transform.localPosition = Vector3.right * 200;
        }
        else
        {
            this.cancelBtn.transform.localPosition = Vector3.left * 100;
            this.chargeBtn.transform.localPosition = Vector3.right * 100;
        }
    }

    private void ClearCallback()
    {
        // Clearing all three callbacks after any choice stops one choice from leaving the other
        // handlers attached for a later use of this dialog.
        onChargeConfirmed = null;
        onChargeSkipped = null;
        onChargeCanceled = null;
    }
}
