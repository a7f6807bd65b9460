using System;
using UnityEngine;

/// <summary>
/// Asks the player to finish a running timer at once for virtual money: it shows the cost and the
/// money held, runs the given action on OK when the money is enough, and otherwise offers to buy
/// virtual money.
/// </summary>
public class ShorteningConfirmDialog : UISceneNode
{
    [SerializeField]
    private UILabel costLabel;

    [SerializeField]
    private UILabel currentLabel;

    private int cost;

    private int current;

    private Action onShorten;

    private bool isRefreshResourcesUI;

    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    /// <param name="isRefreshResourcesUI">true: the header's labels are refreshed after onShorten,
    /// for callers that do not refresh them themselves.</param>
    public void Init(int cost, int current, Action onShorten, bool isRefreshResourcesUI = false)
    {
        this.cost = cost;
        this.current = current;
        this.onShorten = onShorten;
        this.isRefreshResourcesUI = isRefreshResourcesUI;
        costLabel.text = cost.ToString();
        currentLabel.text = current.ToString();
        // The money held turns to the warning colour when it does not cover the cost.
        currentLabel.GetComponent<UILabelAOE>().FontColor = cost > current ? UILabelAOE.FontColorType.Warning : UILabelAOE.FontColorType.Brown;
    }

    public void OnClickCancel()
    {
        UISceneManager.Instance.RemoveScreen(false);
        onShorten = null;
    }

    public void OnClickOk()
    {
        UISceneManager.Instance.RemoveScreen(false);
        if (cost > current)
        {
            SimpleBuyingDialog.ShowVirtualMoney(cost);
        }
        else if (onShorten != null)
        {
            onShorten();
            if (isRefreshResourcesUI)
            {
                UISceneManager.Instance.ResourcesUI.RefreshLabels();
            }
        }
        onShorten = null;
    }

    public override void OnBackKey()
    {
        OnClickCancel();
    }
}
