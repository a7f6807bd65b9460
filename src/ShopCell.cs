/*
 * Drives one shop grid cell, which can show either merchandise kind. Setup stores the merchandise,
 * spawns the campaign badge on first use, builds a fresh ShopBuyingProtcol and then sets the
 * button, name, cost, marks, thumbnail, stock count, sale timer and out-of-stock overlay in turn.
 * Each Set step branches on VirtualMerchandise versus PhysicalMerchandise, because most sale state
 * exists only on the virtual commodity. LateUpdate then refreshes the countdown and stock labels
 * every frame, and clicks are forwarded to the buying protocol.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sisters;

public class ShopCell : MonoBehaviour
{
    [SerializeField] private UIAtlas itemAtlas = null;
    [SerializeField] private UIAtlas emblemAtlas = null;
    [SerializeField] private Transform frame = null;
    [SerializeField] private GameObject newMark = null;

    /// <summary>
    /// Spawned once per cell and reused when Setup is called again for another product, so it is
    /// only hidden, never respawned.
    /// </summary>
    private EffectBase campaignBadge;
    private UILabel campaignLabel;
    /// <summary>
    /// The UIPanel on newMark's parent; it is enabled only while a product is both new and on sale.
    /// </summary>
    private UIPanel markPanel;

    [SerializeField] private GameObject outOfStockOverlay = null;
    [SerializeField] private GameObject goRestNum = null;
    [SerializeField] private GameObject goRestTime = null;
    [SerializeField] private GameObject outOfStockLabelParent = null;
    [SerializeField] private UILabel OutOfStockTimeLabel = null;
    [SerializeField] private UILabel outOfStockLimitLabel = null;
    [SerializeField] private UILabel costLabel = null;
    [SerializeField] private UISprite costSprite = null;
    [SerializeField] private UILabel itemNameLabel = null;
    [SerializeField] private UILabel restNumLabel = null;
    [SerializeField] private UILabel restTimeLabel = null;
    [SerializeField] private UISprite thumbnailBgSprite = null;
    [SerializeField] private UISprite thumbnailSprite = null;
    [SerializeField] private UIButtonAOE cellButton = null;
    [SerializeField] private UIButtonAOE informationButton = null;

    public event Action<IMerchandise> OnDetailClick;
    private IMerchandise product;
    private ShopBuyingProtcol buyingProt;
    /// <summary>
    /// Captured in Awake, because SetCost moves the label to zero for physical items and must
    /// restore it when the cell later shows a virtual item.
    /// </summary>
    private Vector3 firstCostLabelPos;
    private UIEffectLoader efLoader;
    private ShopBase.CategoryType category;
    /// <summary>
    /// Holds the blinking tween started for discounted prices, so it can be completed and destroyed
    /// before the cell is reused or disabled.
    /// </summary>
    private AbstractGoTween tween;

    void Awake()
    {
        firstCostLabelPos = costLabel.transform.localPosition;
    }

    /// <summary>
    /// The Update methods return early or only rewrite text, so running them every frame keeps the
    /// timers and remaining counts current.
    /// </summary>
    private void LateUpdate()
    {
        UpdateOutOfStockTiming();
        UpdateRestTime();
        UpdateRestNum();
    }

    private void OnDisable()
    {
        ResetCostLabelEffect();
    }

    private void OnDestroy()
    {
        buyingProt.Dispose();
        ResetCostLabelEffect();
    }

    /// <summary>
    /// Steps run in this order because SetMark uses campaignLabel and markPanel, which are resolved
    /// first. The tween is reset before SetCost, so a blink from the previous product stops before
    /// a new one may start.
    /// </summary>
    public void Setup(IMerchandise product, UIEffectLoader efLoader, Action buyCompleteAction = null, Action errorCompleteAction = null)
    {
        this.product = product;
        this.efLoader = efLoader;
        if (null == campaignBadge)
        {
            campaignBadge = efLoader.GetResource(ShopBase.EfPaths[0]);
            // The badge spans the frame's width (left edge 7 units further out) and hangs from the
            // frame's top, with its top 4 above and its bottom 32 below that edge.
            campaignBadge.Spawn(transform, new List<NGUIToolsAOE.AnchorSetting>() {
                    new NGUIToolsAOE.AnchorSetting(frame, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right , 0),
                    new NGUIToolsAOE.AnchorSetting(frame, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left ,-7),
                    new NGUIToolsAOE.AnchorSetting(frame, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top , 4),
                    new NGUIToolsAOE.AnchorSetting(frame, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Top, -32),
                });
            campaignBadge.SetDepth(12);
            campaignLabel = campaignBadge.Target.GetComponentInChildren<UILabel>();
        }
        campaignBadge.SetActive(false);
        if (null == markPanel)
        {
            markPanel = newMark.transform.parent.GetComponent<UIPanel>();
        }

        // Physical merchandise passes a preview cost of 0, since only virtual commodities carry a
        // Cost.
        var previewCost = 0;
        if (product is VirtualMerchandise)
        {
            var virtualProduct = product as VirtualMerchandise;
            previewCost = virtualProduct.product.Cost;
        }
        buyingProt = new ShopBuyingProtcol(product, previewCost, buyCompleteAction, errorCompleteAction);

        ResetCostLabelEffect();
        SetButton();
        SetName();
        SetCost();
        SetMark();
        SetThumbnail();
        SetRestNum();
        SetRestTime();
        SetupOutOfStockDisplay();
    }

    public void OnCellClick()
    {
        // The overlay doubles as the out-of-stock flag, so a blocked cell shows a cannot-buy
        // dialog instead of starting a purchase.
        if (outOfStockOverlay.activeSelf)
        {
            UICommonDialog.Show(DMUtility.GetDicMappedString("SHOP_ERROR_DIALOG_COMMON_CANT_BUY_DES"),
                                UICommonDialog.ButtonStyle.Positive,
                                DMUtility.GetDicMappedString("SHOP_ERROR_DIALOG_COMMON_CANT_BUY_OK"));
            return;
        }
        buyingProt.Confirm();
    }

    public void OnInformationClick()
    {
        // Subscribers are notified before the protocol shows its own detail view.
        if (OnDetailClick != null) OnDetailClick(product);
        buyingProt.ShowDetail();
    }

    private void SetButton()
    {
        // Both buttons are re-enabled first because a reused cell may have disabled them for its
        // previous product.
        cellButton.enabled = true;
        informationButton.enabled = true;
        informationButton.gameObject.SetActive(true);
        if (product is VirtualMerchandise)
        {
            var productEntity = (product as VirtualMerchandise);
            // For virtual items, clickability follows the commodity's capacity, limited-sale and
            // stock flags.
            cellButton.enabled = !productEntity.product.IsOverCapacity &&
                    !productEntity.product.IsLimitedSale || !productEntity.product.IsOutOfStock;
        }
        else if (product is PhysicalMerchandise)
        {
            // Physical items have no detail view, so the information button is both disabled and
            // hidden.
            informationButton.enabled = false;
            informationButton.gameObject.SetActive(false);
        }
    }

    private void SetName()
    {
        var productName = product.Name;
        if (product is VirtualMerchandise)
        {
            var productInfo = (product as VirtualMerchandise);
            // Packs keep the bare name; single commodities get an amount suffix, e.g. "Gold" with
            // ratio 10 becomes "Gold +10%", and with amount 500 it becomes "Gold x 500".
            if (productInfo.product.Packs == null)
            {
                if (productInfo.product.IsRatioCommondity)
                {
                    productName = string.Format("{0} +{1}%", productName, productInfo.product.CommodityRatioAmount);
                }
                else
                {
                    productName = string.Format("{0} x {1}", productName, productInfo.product.CommodityAmount);
                }
            }
        }
        else if (product is PhysicalMerchandise)
        {
            var productInfo = (product as PhysicalMerchandise);
            productName = string.Format("{0} x {1}", productName, productInfo.product.Amount);
        }
        itemNameLabel.text = productName;
    }

    private void SetCost()
    {
        costLabel.text = product.Price;
        costLabel.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.DarkBrown;
        if (product is VirtualMerchandise)
        {
            var productInfo = (product as VirtualMerchandise);
            costLabel.text = product.Price;
            // The label position is restored here because a physical product shown earlier in this
            // cell moved it to zero.
            costLabel.transform.localPosition = firstCostLabelPos;
            var costLabelComp = costLabel.GetComponent<UILabelAOE>();
            costLabelComp.FontColor = UILabelAOE.FontColorType.DarkBrown;
            if (productInfo.product.IsDiscountSale)
            {
                costLabelComp.FontColor = UILabelAOE.FontColorType.StatusUp;
                SetCostLabelEffect();
            }
            costSprite.gameObject.SetActive(true);
            costSprite.spriteName = DMUtility.CostTypeToSprite(productInfo.product.CostType);
            costSprite.MakePixelPerfect();
            // Places the currency icon just left of the price: its right edge sits 8 units before
            // the label's left edge, and its left edge sits width+8 units before it. With a
            // 24-wide sprite, that is -32 to -8.
            var anchorSettings = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(costLabel.transform, NGUIToolsAOE.AnchorSlot.Right,
                         NGUIToolsAOE.AnchorValue.Left, -8),
                new NGUIToolsAOE.AnchorSetting(costLabel.transform, NGUIToolsAOE.AnchorSlot.Left,
                         NGUIToolsAOE.AnchorValue.Left, -costSprite.width - 8)
            };
            NGUIToolsAOE.SetAnchors(costSprite.GetComponent<UIWidget>(), anchorSettings);
        }
        else if (product is PhysicalMerchandise)
        {
            // Physical items have no currency icon, so the price label is moved to zero and stands
            // alone.
            costSprite.gameObject.SetActive(false);
            costLabel.transform.localPosition = Vector3.zero;
        }
    }

    private void SetMark()
    {
        // The panel starts disabled each time and is enabled only for a new product that is also
        // on sale.
        markPanel.enabled = false;
        if (product is VirtualMerchandise)
        {
            var productInfo = (product as VirtualMerchandise);
            var isBadge = productInfo.product.IsNew;
            newMark.SetActive(isBadge);
            // The new mark is set before this return, so it can show without a sale badge. The
            // badge itself stays hidden from Setup.
            if (!productInfo.product.IsSale) return;
            if (isBadge)
                markPanel.enabled = true;
            // Badge text priority is newcomer, then discount, then pack.
            if (productInfo.product.IsNewcomer)
            {
                campaignLabel.text = DMUtility.GetDicMappedString("SHOP_ICON_STARTER");
            }
            else if (productInfo.product.IsDiscountSale)
            {
                // The discount is passed to the formatter as a fraction: DefaultCost 100 and Cost
                // 80 give 0.2.
                campaignLabel.text = string.Format(DMUtility.GetDicMappedString("SHOP_ICON_SALE"), DMUtility.UINumberFormatter((double)(productInfo.product.DefaultCost - productInfo.product.Cost) / (double)productInfo.product.DefaultCost, true,0, true, DMUtility.UINFSignPlusMinus.normal));
            }
            else
            {
                campaignLabel.text = DMUtility.GetDicMappedString("SHOP_ICON_PACK");
            }
            campaignBadge.Play("Highlight");
            campaignBadge.SetActive(true);
        }
        else
        {
            newMark.SetActive(false);
            campaignBadge.SetActive(false);
        }
    }

    private void SetRestNum()
    {
        // Hidden first, so UpdateRestNum, which checks activeSelf, does nothing for items without
        // a limited sale.
        goRestNum.SetActive(false);
        if (product is VirtualMerchandise)
        {
            var productInfo = (product as VirtualMerchandise);
            if (!productInfo.product.IsLimitedSale) return;
            goRestNum.SetActive(true);
            UpdateRestNum();
        }
    }

    private void SetRestTime()
    {
        goRestTime.SetActive(false);
        if (product is VirtualMerchandise)
        {
            var productInfo = (product as VirtualMerchandise);
            // The sale timer appears only for a sale with time remaining. A SaleRemainingTime of 0
            // leaves it hidden, and LateUpdate then skips it.
            if (!productInfo.product.IsSale || productInfo.product.SaleRemainingTime == 0) return;
            goRestTime.SetActive(true);
            UpdateRestTime();
        }
    }

    private void SetupOutOfStockDisplay()
    {
        // All out-of-stock parts are reset because the cell may have shown a sold-out item before.
        outOfStockOverlay.SetActive(false);
        outOfStockLabelParent.SetActive(false);
        outOfStockLimitLabel.gameObject.SetActive(false);

        if (product is VirtualMerchandise)
        {
            var productInfo = (product as VirtualMerchandise);

            // Over capacity takes precedence: it shows the limit label and skips the limited-sale
            // checks below.
            if (productInfo.product.IsOverCapacity)
            {
                outOfStockOverlay.SetActive(true);
                outOfStockLimitLabel.gameObject.SetActive(true);
                return;
            }
            if (!productInfo.product.IsLimitedSale) 
                return;

            if (productInfo.product.IsOutOfStock)
            {
                outOfStockOverlay.SetActive(true);
                // The restock time label appears only when LimitedRemainingTimeInToday is above 0.
                if (productInfo.product.LimitedRemainingTimeInToday > 0)
                {
                    outOfStockLabelParent.SetActive(true);
                    UpdateOutOfStockTiming();
                }
            }
        }
    }

    private void SetThumbnail()
    {
        var virtualProduct = product as VirtualMerchandise;
        // Alliance emblems live in a separate atlas, so the atlas must be switched before
        // spriteName is set.
        if (virtualProduct != null && virtualProduct.product.CategoryId == GameElementType.alliance_emblem)
        {
            thumbnailSprite.atlas = emblemAtlas;
        }
        else
        {
            thumbnailSprite.atlas = itemAtlas;
        }

        thumbnailSprite.spriteName = product.Graphic;

	    if (virtualProduct != null && virtualProduct.product.IsSale) thumbnailBgSprite.spriteName = "bg-shop-thumb-sale";
	    else thumbnailBgSprite.spriteName = "bg-shop-thumb";
    }

    private void UpdateRestTime()
    {
        if (!goRestTime.activeSelf) return;
        if (product is VirtualMerchandise)
        {
            var productInfo = (product as VirtualMerchandise);
            restTimeLabel.text = TimeFormat.RemainTime(productInfo.product.SaleRemainingTime);
        }
    }

    private void UpdateOutOfStockTiming()
    {
        if (product is VirtualMerchandise)
        {
            var productInfo = (product as VirtualMerchandise);
            // Turns the overlay on if the item sells out while the cell is showing. The restock
            // text below is rewritten every frame, even while its parent is hidden.
            if (!outOfStockOverlay.activeSelf && productInfo.product.IsOutOfStock)
            {
                outOfStockOverlay.SetActive(true);
                outOfStockLabelParent.SetActive(true);
            }
            var remainTime = productInfo.product.LimitedRemainingTimeInToday;
            OutOfStockTimeLabel.text = string.Format(Model.Instance.D.UIDicMapping.Get("SHOP_BUY_START_TIME"), TimeFormat.AfterTime(remainTime).ToLower());
        }
    }

    private void UpdateRestNum()
    {
        if (!goRestNum.activeSelf) return;
        if (product is VirtualMerchandise)
        {
            var productInfo = (product as VirtualMerchandise);
            var all = productInfo.product.Limited.Value;
            var rest = productInfo.product.LimitedRemainingAmount;
            // Shows remaining over total, e.g. "3 / 5".
            restNumLabel.text = string.Format("{0} / {1}", rest, all);
        }
    }
    
    private void SetCostLabelEffect()
    {
        tween = UIAnimationUtil.BlinkColorAnimation(costLabel, 0.125f, Color.white, 0.42f, 2.33f);
    }

    private void ResetCostLabelEffect()
    {
        // complete, destroy and null in this order let repeated calls from OnDisable, OnDestroy
        // and Setup run safely.
        if (tween == null) return;
        tween.complete();
        tween.destroy();
        tween = null;
    }
}
