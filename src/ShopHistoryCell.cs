/*
 * Fills one row of the shop history list, with one Setup overload per log kind: item purchases,
 * gem spending and gem receipts. Each overload first records its display category and calls
 * UpdateVisible, so exactly one of the three sub-layouts is active before its labels are written.
 * The two gem overloads build the same amount text: the total, then a paid and free breakdown in
 * brackets that covers only the nonzero parts. Dates are shown through LocalDateTime.
 */
using System.Collections.Generic;
using UnityEngine;
using DataModel;
using Sisters;

public class ShopHistoryCell : MonoBehaviour
{
    [SerializeField] private UIAtlas itemAtlas = null;
    [SerializeField] private UIAtlas emblemAtlas = null;
    [SerializeField] private GameObject goReceipt = null;
    [SerializeField] private GameObject goUse = null;
    [SerializeField] private GameObject goShop = null;
    [SerializeField] private UISprite thumbnail = null;
    [SerializeField] private UILabel itemNameLabel = null;
    [SerializeField] private UILabel costLabel = null;
    [SerializeField] private UISprite costIcon = null;

    [SerializeField] private UILabel usePlaceLabel = null;
    [SerializeField] private UILabel useNumLabel = null;
    [SerializeField] private UILabel useNumTitleLabel = null;

    [SerializeField] private UILabel receiptPlaceLabel = null;
    [SerializeField] private UILabel buyNumLabel = null;
    [SerializeField] private UILabel buyNumTitleLabel = null;
    [SerializeField] private UILabel date = null;

    /// <summary>
    /// Selects which of goReceipt, goUse and goShop UpdateVisible shows. It is set at the start of
    /// each Setup overload.
    /// </summary>
    private ShopBuyHistory.DisplayCategory type;

    public void Setup(IShopBuyingLog log)
    {
        type = ShopBuyHistory.DisplayCategory.ShopHistory;
        UpdateVisible();

        // Alliance emblem sprites come from their own atlas; all other items use the item atlas.
        if (log.CategoryId == GameElementType.alliance_emblem)
        {
            thumbnail.atlas = emblemAtlas;
        }
        else
        {
            thumbnail.atlas = itemAtlas;
        }
        
        thumbnail.spriteName = log.Graphic;
        itemNameLabel.text = log.Name;
        // Concatenating with an empty string converts the numeric cost to text.
        costLabel.text = "" + log.Cost;
        costIcon.spriteName = DMUtility.CostTypeToSprite(log.CostType);
        costIcon.MakePixelPerfect();
        // Anchors the cost icon to its parent's left edge, with its right edge one icon-width
        // further in, so the icon occupies a slot of its own width at the parent's left.
        var anchorSettings = new List<NGUIToolsAOE.AnchorSetting>() {
            new NGUIToolsAOE.AnchorSetting(costIcon.transform.parent, NGUIToolsAOE.AnchorSlot.Right,
                     NGUIToolsAOE.AnchorValue.Left, costIcon.width),
            new NGUIToolsAOE.AnchorSetting(costIcon.transform.parent, NGUIToolsAOE.AnchorSlot.Left,
                     NGUIToolsAOE.AnchorValue.Left, 0)
        };
        NGUIToolsAOE.SetAnchors(costIcon.GetComponent<UIWidget>(), anchorSettings);
        date.text = new LocalDateTime(log.BoughtTime).ToString();
    }

    public void Setup(IConsumeMoneyLog log)
    {
        type = ShopBuyHistory.DisplayCategory.GemUsage;
        UpdateVisible();

        usePlaceLabel.text = log.Title;
        // The title tells an ordinary spend apart from a removal flagged IsDeletionByGM.
        var title = Model.Instance.D.UIDicMapping.Get(log.IsDeletionByGM ? "SHOP_LOG_REMOVED" : "SHOP_LOG_USE");
        var usedText = string.Format("{0} {1}", log.Money, Model.Instance.D.UIDicMapping.Get("SHOP_LOG_GEM"));

        // With both parts present, one bracket lists both, reusing the gem word for each. For
        // Money 100, paid 60 and free 40, the text reads "100 gem(paid: 60 gem + free: 40 gem)" in
        // the mapped wording.
        if (log.PaymentMoney > 0 && log.FreeMoney > 0)
        {
            usedText += string.Format("({0}: {1} {2} + {3}: {4} {2})", Model.Instance.D.UIDicMapping.Get("SHOP_LOG_PAID"),
                                    log.PaymentMoney, Model.Instance.D.UIDicMapping.Get("SHOP_LOG_GEM"),
                                    Model.Instance.D.UIDicMapping.Get("SHOP_LOG_FREE"), log.FreeMoney);
        }
        else
        {
            // Otherwise at most one bracket is added. When both parts are 0, only the total is
            // shown.
            if (log.PaymentMoney > 0)
            {
                usedText += string.Format("({0}: {1} {2})", Model.Instance.D.UIDicMapping.Get("SHOP_LOG_PAID"), 
                                        log.PaymentMoney, Model.Instance.D.UIDicMapping.Get("SHOP_LOG_GEM"));
            }
            if (log.FreeMoney > 0)
            {
                usedText += string.Format("({0}: {1} {2})", Model.Instance.D.UIDicMapping.Get("SHOP_LOG_FREE"), 
                                        log.FreeMoney, Model.Instance.D.UIDicMapping.Get("SHOP_LOG_GEM"));
            }
        }
        useNumTitleLabel.text = title;
        useNumLabel.text = usedText;
        date.text = new LocalDateTime(log.ConsumedAt).ToString();
    }

    public void Setup(IGainMoneyLog log)
    {
        type = ShopBuyHistory.DisplayCategory.GemPurchase;
        UpdateVisible();

        var actionName = log.Title;
        receiptPlaceLabel.text = actionName;
        var numStr = string.Format("{0} {1}", log.Money, Model.Instance.D.UIDicMapping.Get("SHOP_LOG_GEM"));
        var title = Model.Instance.D.UIDicMapping.Get("SHOP_LOG_RECEIVED");

        // Uses the same paid and free breakdown rules as the gem usage overload above.
        if (log.PaymentMoney > 0 && log.FreeMoney > 0)
        {
            numStr += string.Format("({0}: {1} {2} + {3}: {4} {2})", Model.Instance.D.UIDicMapping.Get("SHOP_LOG_PAID"),
                                    log.PaymentMoney, Model.Instance.D.UIDicMapping.Get("SHOP_LOG_GEM"),
                                    Model.Instance.D.UIDicMapping.Get("SHOP_LOG_FREE"), log.FreeMoney);
        }
        else
        {
            if (log.PaymentMoney > 0)
            {
                numStr += string.Format("({0}: {1} {2})", Model.Instance.D.UIDicMapping.Get("SHOP_LOG_PAID"), 
                                        log.PaymentMoney, Model.Instance.D.UIDicMapping.Get("SHOP_LOG_GEM"));
            }
            if (log.FreeMoney > 0)
            {
                numStr += string.Format("({0}: {1} {2})", Model.Instance.D.UIDicMapping.Get("SHOP_LOG_FREE"), 
                                        log.FreeMoney, Model.Instance.D.UIDicMapping.Get("SHOP_LOG_GEM"));
            }
        }
        buyNumTitleLabel.text = title;
        buyNumLabel.text = numStr;
        date.text = new LocalDateTime(log.GainedAt).ToString();
    }

    private void UpdateVisible()
    {
        // Exactly one sub-layout matches type, so the others are hidden.
        goReceipt.SetActive(type == ShopBuyHistory.DisplayCategory.GemPurchase);
        goUse.SetActive(type == ShopBuyHistory.DisplayCategory.GemUsage);
        goShop.SetActive(type == ShopBuyHistory.DisplayCategory.ShopHistory);
    }
}
