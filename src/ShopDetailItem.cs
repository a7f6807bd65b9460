/*
 * Shows a shop product and routes its buy or exchange button through a ShopBuyingProtcol. The
 * protocol's callbacks record, in two flags, work that must wait until the player returns to this
 * screen. ActiveScreen carries that work out on each activation, as the dialog calls it.
 */
using SceneCity;
using UI;
using UnityEngine;
using Sisters;


/// <summary>
/// ショップアイテム詳細
/// </summary>
public class ShopDetailItem : DetailDialogItem {
	[SerializeField]
	private UIAtlas itemAtlas;
	[SerializeField]
	private UIAtlas emblemAtlas;

	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel descriptionLabel;
	[SerializeField]
	private UIButtonAOE button;
	[SerializeField]
	private UISprite buttonIcon;
	private ShopBuyingProtcol buyingProt;

    /// <summary>
    /// Set by either protocol callback; the next ActiveScreen clears it and removes this screen.
    /// </summary>
    private bool isReturnItemList = false;
    /// <summary>
    /// Records whether a replacement header was present at the last activation; cleared on unspawn.
    /// </summary>
    private bool isShowHeader = false;

    private readonly string BUY_BUTTON_TEXT = "SHOP_BUY_BTN";
    private readonly string EXCHANGE_BUTTON_TEXT = "SHOP_EXCHANGE";
    private readonly string BUY_BUTTON_ICON = "icon-footer-buy";
    private readonly string EXCHANGE_BUTTON_ICON = "icon-footer-exchange";

	/// <summary>
	/// アイテムの購入しようとしたときに、もし足りないリソースが存在する場合は救助兵が出る（エフェクトが出ないだけで主体はResource不足処理と同様である）
	/// リソース購入関連処理自体がAPI要求が発生し、非同期処理になっているため、
	/// DetailDialog->シーン遷移->画面戻りと遷移を待ってResourceUIBarを表示させたいので
	/// 今回は遅延して処理を行わせています。
	/// </summary>
	public override void ActiveScreen ()
	{
		base.ActiveScreen ();

        if (this.isReturnItemList) {
            this.isReturnItemList = false;
            UISceneManager.Instance.RemoveScreen(false);
        }

        // If a header was present last time but is gone now, a ShopSocialAndAlliancePointBar is
        // added again. On the first activation the flag is still false, so nothing is added, and
        // the next line only records the current state.
        if (this.isShowHeader && UISceneManager.Instance.ResourcesUI.GetReplacementHeader() == null) {
            UISceneManager.Instance.ResourcesUI.AddHeader<ShopSocialAndAlliancePointBar>("Prefabs/Shop/ShopSocialAndAlliancePointBar").Show();
        }
        this.isShowHeader = UISceneManager.Instance.ResourcesUI.GetReplacementHeader() != null;
    }

	public override void OnUnspawn()
	{
		base.OnUnspawn();

        this.isShowHeader = false;
	}

	public void Setup(VirtualMerchandise param, int previewCost)
	{
		HeadTitle = "SHOP_ITEM_DETAIL";

        // The first callback also refreshes the current header's labels when it is a
        // ShopSocialAndAlliancePointBar; the second callback only flags the return.
        this.buyingProt = new ShopBuyingProtcol(param, previewCost, () => {
            // この画面で購入すればツール一覧は更新するようにしたので
            // VirtualShop一覧に戻らなければならない
            this.isReturnItemList = true;

            // ヘッダのサミーと協力と軍資金ラベルを更新
            GameObject header = UISceneManager.Instance.ResourcesUI.GetReplacementHeader();
            if (header != null) {
                ShopSocialAndAlliancePointBar shopHeader = header.GetComponent<ShopSocialAndAlliancePointBar>();
                if (shopHeader != null) {
                    shopHeader.RefreshLabel();
                }
            }
        }, () => {
            this.isReturnItemList = true;
        });

		// For example, a product with CommodityAmount 3 gets a title of its name followed by "x
		// 3".
		titleLabel.text = string.Format("{0} {1}", param.product.Name, this.GetAmountFormat(param));
		descriptionLabel.text = param.product.Description;

		if (param != null && param.product.CategoryId == GameElementType.alliance_emblem) {
			this.thumbnailSprite.atlas = emblemAtlas;
					
		} else {
			this.thumbnailSprite.atlas = itemAtlas;
		}
		this.thumbnailSprite.spriteName = param.product.Graphic;

		// The button is re-enabled first, so only the check below can disable it.
		this.button.bright = true;
		this.button.isEnabled = true;
		// Money-cost products get the buy text and icon; any other cost type gets the exchange
		// ones.
		if (param.product.CostType == ShopCostType.money) {
			this.button.localize.Key = BUY_BUTTON_TEXT;
			this.buttonIcon.spriteName = this.BUY_BUTTON_ICON;
		} else {
			this.button.localize.Key = this.EXCHANGE_BUTTON_TEXT;
			this.buttonIcon.spriteName = this.EXCHANGE_BUTTON_ICON;
		}

		// 溢れている（交換不可）、もしくは、限定商品でかつ在庫切れ（もう購入出来ない）
		if (param.product.IsOverCapacity || param.product.IsLimitedSale && param.product.IsOutOfStock) {
		    this.button.isEnabled = false;
		    this.button.bright = false;		//diableのSpriteにする。
		}
	}

	public void OnButtonClick()
	{
        // Requires Setup to have created buyingProt.
        this.buyingProt.Confirm();
	}
	
	private string GetAmountFormat(VirtualMerchandise commodity)
	{
        //--------------------
        //商品の種類で表示の内容を変える。

        //商品購入
        if (commodity.product.Packs != null) {
            return string.Empty;
            //--------------------
            //リポップ回数で購入（ポーション系）
        } else if (commodity.product.IsRatioCommondity) {
            return string.Format("+{0}%", commodity.product.CommodityRatioAmount);
            //--------------------
            //リポップ回数でアイテム、リソース購入（リソース、採石場、狭き森）
        } else {
            return string.Format("x {0}", commodity.product.CommodityAmount);
        }
    }	
}
