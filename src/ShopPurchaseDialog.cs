/*
 * Confirmation dialog for buying or exchanging a virtual commodity. Setup creates the dialog's own
 * buying protocol and fills it in through Init. The buy and cancel buttons both just close the
 * screen, and OnUnspawn then either buys or disposes the protocol depending on the isBuy flag, so
 * the purchase runs only after the dialog has gone. When no buy callback is given, completion
 * refreshes the shop header's point bar through Finish.
 */
using System;
using UnityEngine;
using Sisters;
using DataModel;

public class ShopPurchaseDialog : UISceneNode
{
    [SerializeField] private UIAtlas itemAtlas = null;
    [SerializeField] private UIAtlas emblemAtlas = null;

    [SerializeField] private UISprite thumbnailSprite = null;
    [SerializeField] private UILabel titleLabel = null;
    [SerializeField] private UILabel contentNameLabel1 = null;
    [SerializeField] private UILabel contentValueLabel1 = null;
    [SerializeField] private GameObject contentBottomLine1 = null;
    [SerializeField] private GameObject contentContainer2 = null;
    [SerializeField] private UILabel contentNameLabel2 = null;
    [SerializeField] private UILabel contentValueLabel2 = null;
    [SerializeField] private GameObject contentBottomLine2 = null;
    [SerializeField] private UISprite costValueSprite = null;
    [SerializeField] private UILabel costValueLabel = null;
    [SerializeField] private UISprite currentValueSprite = null;
    [SerializeField] private UILabel currentValueLabel = null;
    [SerializeField] private UILabel costTitleLavel = null;
    [SerializeField] private UILabel currentTitleLavel = null;
    [SerializeField] private UILabel okBtnTitle = null;
    [SerializeField] private UILabel cancelBtnTitleLabel = null;

    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    private VirtualMerchandise commodity;
    private ShopBuyingProtcol buyingProt;
    /// <summary>
    /// Set by OnBuyClick and read in OnUnspawn. It is cleared afterwards, so a reused dialog
    /// defaults to cancel.
    /// </summary>
    private bool isBuy;

    public override void OnUnspawn()
    {
        base.OnUnspawn();
        if (isBuy)
        {
            buyingProt.Buy();
        }
        else
        {
            buyingProt.Dispose();
        }
        isBuy = false;
    }

    public void Setup(VirtualMerchandise product, int previewCost, Action buyCompleteAction = null, Action errorCompleteAction = null)
    {
        commodity = product;
        // Without a caller callback, a successful buy refreshes the header point label.
        var befor = buyCompleteAction != null ? buyCompleteAction : ()=> Finish();
        var after = errorCompleteAction != null ? errorCompleteAction : null;
        buyingProt = new ShopBuyingProtcol(product, previewCost, befor, after);
        Init();
    }

    public void OnBuyClick()
    {
        isBuy = true;
        UISceneManager.Instance.RemoveScreen(false);
    }

    public void OnCancelClick()
    {
        UISceneManager.Instance.RemoveScreen(false);
    }

    public override void OnBackKey()
    {
        OnCancelClick();
    }

    private void Init()
    {
        // A plain commodity fills one content row. A pack fills one row, or two when it has more
        // than one item; later items are not listed. The bottom line is drawn under whichever row
        // is last.
        var pack = commodity.product.Packs;
        if (pack == null)
        {
            contentNameLabel1.text = commodity.product.Name;
            contentValueLabel1.text = GetAmountFormatByCommodity(commodity);
            contentContainer2.SetActive(false);
            contentBottomLine1.SetActive(true);
            contentBottomLine2.SetActive(false);
        }
        else if (pack.Count > 0)
        {
            contentNameLabel1.text = pack[0].CommodityName;
            contentValueLabel1.text = GetAmountFormatByPack(pack[0]);
            contentBottomLine1.SetActive(true);
            contentContainer2.SetActive(false);
            contentBottomLine2.SetActive(false);
            if (pack.Count > 1)
            {
                contentContainer2.SetActive(true);
                contentNameLabel2.text = pack[1].CommodityName;
                contentValueLabel2.text = GetAmountFormatByPack(pack[1]);
                contentBottomLine1.SetActive(false);
                contentBottomLine2.SetActive(true);
            }
        }
        
        var costSpriteName = DMUtility.CostTypeToSprite(commodity.product.CostType);
        titleLabel.text = commodity.product.Name;
        costValueSprite.spriteName = costSpriteName;
        currentValueSprite.spriteName = costSpriteName;
        costValueSprite.MakePixelPerfect();
        currentValueSprite.MakePixelPerfect();
        costValueLabel.text = commodity.product.Cost.ToString();
        // The player's current balance is shown in the same currency as the cost.
        currentValueLabel.text = CurrentValueByCostType().ToString();

        if (commodity.product.CategoryId == GameElementType.alliance_emblem)
        {
            thumbnailSprite.atlas = emblemAtlas;
        }
        else
        {
            thumbnailSprite.atlas = itemAtlas;
        }

        thumbnailSprite.spriteName = commodity.product.Graphic;

        // Gems use the buy wording; every other cost type uses the point-exchange wording.
        if (commodity.product.CostType == ShopCostType.money)
        {
            costTitleLavel.text = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_BUY_CONFIRM_COST_GEM");
            currentTitleLavel.text = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_BUY_CONFIRM_CURRENT_GEM");
            okBtnTitle.text = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_BUY_CONFIRM_OK");
            cancelBtnTitleLabel.text = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_BUY_CONFIRM_CANCEL");
        }
        else
        {
            costTitleLavel.text = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_EXCHANGE_POINT_CONFIRM_COST_POINT");
            currentTitleLavel.text = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_EXCHANGE_POINT_CONFIRM_CURRENT_POINT");
            okBtnTitle.text = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_EXCHANGE_POINT_CONFIRM_EXCHANGE");
            cancelBtnTitleLabel.text = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_EXCHANGE_POINT_CONFIRM_CANCEL");
        }
    }

    private void Finish()
    {
        // The header may be absent or may not be a point bar. Both cases are checked before
        // refreshing.
        var header = UISceneManager.Instance.ResourcesUI.GetReplacementHeader();
        if (header != null)
        {
            var headerComp = header.GetComponent<ShopSocialAndAlliancePointBar>();
            if (headerComp != null)
            {
                headerComp.RefreshLabel();
            }
        }
    }

    private string GetAmountFormatByCommodity(VirtualMerchandise commodity)
    {
        if (commodity.product.Packs != null) new Exception("GetAmountFormatByCommodity can't return pack format..");

        // Ratio commodities show both the ratio and the amount, e.g. "+10% (+500)"; others show "x
        // 500".
        if (commodity.product.IsRatioCommondity)
        {
            return string.Format("+{0}% (+{1})", commodity.product.CommodityRatioAmount, commodity.product.CommodityAmount);
        }
        
        return string.Format("x {0}", commodity.product.CommodityAmount);
    }

    private string GetAmountFormatByPack(IPackItem pack)
    {
        // The basic resources food, gold, stone and wood read as additions, e.g. "+500". Other
        // pack items read as counts, "x 500".
        if (pack.CategoryId == GameElementType.food || pack.CategoryId == GameElementType.gold ||
            pack.CategoryId == GameElementType.stone || pack.CategoryId == GameElementType.wood)
        {
            return "+" + pack.CommodityAmount;
        }
        return string.Format("x {0}", pack.CommodityAmount);
    }

    private int CurrentValueByCostType() 
    {
        switch (commodity.product.CostType) 
        {
            // An alliance_point cost reads the alliance's points. Unknown cost types show 0.
            case ShopCostType.money: return Model.Instance.D.PlayerService.VirtualMoney;
            case ShopCostType.social_point: return Model.Instance.D.PlayerService.SocialPoint;
            case ShopCostType.alliance_point: return Model.Instance.D.AllianceService.MyAlliance.CurrentAlliancePoint;
            default: return 0;
        }
	}
}
