using System;
using Daughters;
using DataModel;
using UnityEngine;
using ResourceSet = DataModel.ResourceSet;

/// <summary>
/// Offers what the player lacks. For gems it tells how many are short and leads to the shop's
/// quick purchase; for resources it shows the missing amounts and buys them with gems at once.
/// The callbacks run after the dialog has closed: onBought once the purchase is done, onCancel
/// when the player declines.
/// </summary>
public class SimpleBuyingDialog : UISceneNode
{
    private const string PrefabPath = "Prefabs/Dialogs/SimpleBuyingDialog";
    private const string ShortageGemKey = "SHOP_ERROR_SHORTAGE_GEM_DES";

    private enum Mode
    {
        VirtualMoney,
        Resource,
    }

    [SerializeField] private UILabel messageLabel;
    [SerializeField] private GameObject resourceArea;
    [SerializeField] private UILabel woodLabel;
    [SerializeField] private UILabel foodLabel;
    [SerializeField] private UILabel goldLabel;
    [SerializeField] private UILabel stoneLabel;
    [SerializeField] private UILabel costLabel;
    [SerializeField] private UILabel currentLabel;
    [SerializeField] private UIButtonAOE buyButton;

    private Mode mode;
    private ResourceSet resource;
    private Action onBought;
    private Action onCancel;

    /// <summary>
    /// Whether this dialog is an overlay; until its setup has run (the scene manager reads the
    /// attributes first) it is the one being opened.
    /// </summary>
    private bool? overlay;
    private static bool openingOverlay;

    public override UISceneAttributes Attributes
    {
        get { return (overlay ?? openingOverlay) ? UISceneAttributes.Overlay : UISceneAttributes.StrongDialog; }
    }

    /// <summary>Tells how many gems are short of cost and offers to buy them.</summary>
    public static void ShowVirtualMoney(int cost, Action onBought = null, Action onCancel = null)
    {
        int shortage = Math.Max(0, cost - Model.Instance.D.PlayerService.VirtualMoney);
        OpenVirtualMoney(string.Format(DMUtility.GetDicMappedString(ShortageGemKey), shortage), cost, onBought, onCancel);
    }

    /// <summary>Shows message and offers to buy gems.</summary>
    public static void ShowVirtualMoney(string message, Action onBought, Action onCancel)
    {
        OpenVirtualMoney(message, null, onBought, onCancel);
    }

    /// <summary>The cost label shows only when the cost is known.</summary>
    private static void OpenVirtualMoney(string message, int? cost, Action onBought, Action onCancel)
    {
        Open(false, dialog =>
        {
            dialog.mode = Mode.VirtualMoney;
            dialog.onBought = onBought;
            dialog.onCancel = onCancel;
            dialog.messageLabel.text = message;
            dialog.resourceArea.SetActive(false);
            dialog.costLabel.gameObject.SetActive(cost.HasValue);
            dialog.SetupMoney(cost ?? 0);
        });
    }

    /// <summary>Opens the shop's quick purchase on its gem tab.</summary>
    public static void BuyVirtualMoney(Action onBought, Action onCancel, Action onError)
    {
        ShopBase.ShowSimple(onBought, onCancel, onError, ShopBase.CategoryType.Gem);
    }

    /// <summary>
    /// Shows the missing resources and what they cost in gems, and buys them. parentDialog is the
    /// dialog this one is opened from, if any; it stays open beneath. With overlay the dialog
    /// opens over the current screen as an overlay.
    /// </summary>
    public static void ShowResource(ResourceSet resource, Action onBought, Action cancelCallback = null, UISceneNode parentDialog = null, bool overlay = false)
    {
        Open(overlay, dialog =>
        {
            dialog.mode = Mode.Resource;
            dialog.resource = resource;
            dialog.onBought = onBought;
            dialog.onCancel = cancelCallback;
            dialog.messageLabel.text = string.Empty;
            dialog.resourceArea.SetActive(true);
            dialog.costLabel.gameObject.SetActive(true);
            dialog.woodLabel.text = resource.Wood.ToString();
            dialog.foodLabel.text = resource.Food.ToString();
            dialog.goldLabel.text = resource.Gold.ToString();
            dialog.stoneLabel.text = resource.Stone.ToString();
            dialog.SetupMoney(resource.TotalBuyingCost);
        });
    }

    private static void Open(bool overlay, Action<SimpleBuyingDialog> setup)
    {
        openingOverlay = overlay;
        Transition transition = overlay ? (Transition)new TransitionOverlay() : new TransitionDialog();
        UISceneManager.Instance.AddScreen(PrefabPath, transition, CategoryEnum.Common, go =>
        {
            var dialog = go.GetComponent<SimpleBuyingDialog>();
            dialog.overlay = overlay;
            setup(dialog);
        });
    }

    private void SetupMoney(int cost)
    {
        costLabel.text = cost.ToString();
        currentLabel.text = Model.Instance.D.PlayerService.VirtualMoney.ToString();
        // Resources that would overflow the storage, or that are not valid to buy, cannot be
        // bought here; a gem shortage still can, through the shop.
        bool canBuy = true;
        if (mode == Mode.Resource)
        {
            var status = Model.Instance.D.PlayerService.GetStatusBuyResource(resource);
            canBuy = status == BuyResourceStatus.AVAILABLE || status == BuyResourceStatus.INOUGH_MONEY;
        }
        buyButton.isEnabled = canBuy;
        buyButton.SetBrightnessImmediate(canBuy);
    }

    public void OnBuyClick()
    {
        if (mode == Mode.VirtualMoney)
        {
            Action bought = onBought;
            Action cancel = onCancel;
            Close();
            BuyVirtualMoney(bought, cancel, null);
            return;
        }

        switch (Model.Instance.D.PlayerService.GetStatusBuyResource(resource))
        {
        case BuyResourceStatus.AVAILABLE:
        {
            Model.Instance.D.PlayerService.BuyResource(resource);
            UISceneManager.Instance.ResourcesUI.RefreshLabels();
            Action bought = onBought;
            Close();
            if (bought != null)
            {
                bought();
            }
            break;
        }
        case BuyResourceStatus.INOUGH_MONEY:
            // This dialog stays open beneath; once the gems are bought its amounts are shown
            // again and the player can buy.
            ShowVirtualMoney(resource.TotalBuyingCost, () => SetupMoney(resource.TotalBuyingCost), null);
            break;
        }
    }

    public void OnCancelClick()
    {
        Action cancel = onCancel;
        Close();
        if (cancel != null)
        {
            cancel();
        }
    }

    public override void OnBackKey()
    {
        OnCancelClick();
    }

    public override void OnUnspawn()
    {
        overlay = null;
        base.OnUnspawn();
    }

    private void Close()
    {
        onBought = null;
        onCancel = null;
        UISceneManager.Instance.RemoveScreen(false);
    }
}
