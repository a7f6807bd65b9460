/*
 * Builds a shop screen by merging purchasable store products with in-game shop commodities into
 * one merchandise list, filtering it by the selected tab and feeding it to a just-in-time
 * scrolling list. Show and ShowSimple run a PreloadCommand under a loading indicator, which
 * queries the product list and reserves or loads prefabs and effects. They then spawn the screen
 * and call Setup or SetupSimpleMode before it is shown. OnShowing reads the command's products or
 * error; GetPayingItems, SetupItems and ChangeCategory then rebuild the list through the nested
 * ShopBaseProtocol, which re-reads SelectIMerchandice on every cell request. LateUpdate watches
 * the sale ending soonest and reloads the shop when it runs out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopBase : UISceneNode {
	[SerializeField]
	UIJITContent cellList;
	[SerializeField]
	GameObject scrollView;
	[SerializeField]
	Transform container;
	[SerializeField]
	GameObject goButton;
	[SerializeField]
	UITab gemTab;
	[SerializeField]
	UITab itemTab;
	[SerializeField]
	UITab pointTab;
	[SerializeField]
	UITab saleTab;
    [SerializeField]
    GameObject transitionBackground;
    [SerializeField]
    UITextureBackground background;

    /// <summary>
    /// Full merchandise from the last GetPayingItems, with store products first and then
    /// commodities in shop-type order; it is null until the first build, which SelectIMerchandice
    /// handles but readers of IMerchandice do not.
    /// </summary>
    List<IMerchandise> iMerchandice;
	
	[SerializeField]
	CategoryType selectCategory = CategoryType.CategoryTypeNum;
    /// <summary>
    /// Categories that ChangeCategory has put on screen, each recorded once; OnUnspawn walks it to
    /// mark their new items as read.
    /// </summary>
    List<CategoryType> displayCategory = new List<CategoryType>();

	//additional member
	ShopMode Mode; //for another SceneNode
	/// <summary>
	/// Adds SubRoot to Attributes; Show copies it from its argument, which defaults to true, and
	/// ShowSimple always sets it false.
	/// </summary>
	bool isSubRoot;
	/// <summary>
	/// Normal mode also fills this, with RefreshPayingItems, and every cell receives it through
	/// Finish when spawned.
	/// </summary>
	Action backFromSimpleModeBoughtCallback;
	Action backFromSimpleModeCancelCallback;
	Action backFromSimpleModeErrorCallback;
	PreloadCommand preloadCommand; //per ShopBase

    /// <summary>
    /// The commodity whose sale ends soonest among those with time left, chosen in GetPayingItems
    /// and polled every frame by LateUpdate; null means nothing is watched.
    /// </summary>
    DataModel.IShopCommodity surveillanceItem; 

    public static List<string> EfPaths = new List<string> {
        "Tmp/effect/ValueAnim/CampaignBelt",
    };

	public enum CategoryType {
		Gem,
		Item,
		Point,
		Sale,
		/// <summary>
		/// Count sentinel rather than a tab; SetupItems has no case for it, so no tab is lit if it
		/// stays selected.
		/// </summary>
		CategoryTypeNum
	}

	public enum ShopMode {
		Normal,
		Back,
		Simple,
	}
	
	public CategoryType SelectCategory {
		get{ return selectCategory; }
	}

	public List<IMerchandise> IMerchandice {
		get{ return iMerchandice; }
	}

	/// <summary>
	/// Filters on every access, so each read builds a new list, and ChangeCategory and the protocol
	/// read it repeatedly; before the first build it yields an empty list, which makes the
	/// protocol's Len 0.
	/// </summary>
	public List<IMerchandise> SelectIMerchandice {
		get{
			if( iMerchandice != null ) {
				return iMerchandice.FindAll(merchandice => merchandice.Category == selectCategory);
			} else {
				return new List<IMerchandise>(0);
			}
		}
	}

	public Action Finish {
		get{ return backFromSimpleModeBoughtCallback; }
	}

	public Action ErrorFinish {
        get{ return backFromSimpleModeErrorCallback; }
	}

    /// <summary>
    /// Set by Show and ShowSimple from the preload command before Setup, so cells get the loader
    /// that was already loading the campaign effects.
    /// </summary>
    public UIEffectLoader EfLoader { get; private set; }

    protected override void Awake() {
        base.Awake();
        // The protocol only keeps references and reads merchandise lazily, so it can be created
        // here before any data exists.
        cellList.proto = new ShopBaseProtocol( this, cellList );
	}

    void LateUpdate() {
        // Remaining time is re-read each frame; the field is cleared before showing the dialog so
        // it appears once, and confirming reloads the shop, which picks a new item to watch.
        if( surveillanceItem != null && 0 >= surveillanceItem.SaleRemainingTime ) {
            surveillanceItem = null;
            UICommonDialog.Show( DMUtility.GetDicMappedString( "SHOP_ERROR_DIALOG_EVENT_ENDED_RELOAD_DES" ),
                                 UICommonDialog.ButtonType.Positive,
                                 _ => { RefreshScreen(); },
                                 true );
        }
    }

	public override string Name { get{ return "SHOP_MAIN_TITLE"; } }
	public override UISceneAttributes Attributes { get {
			// Every mode gets these flags; SubRoot is added on top only for sub-root screens.
			var ret = UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
			if(isSubRoot) return ret | UISceneAttributes.SubRoot;
			else return ret;
		}
	}
	
	/// <summary>
	/// Must run before OnShowing, which reads preloadCommand; Show calls it from the spawn
	/// callback. Simple mode is rejected here because it needs its own callbacks and one-shot close
	/// behaviour.
	/// </summary>
	void Setup(PreloadCommand command, ShopMode mode = ShopMode.Normal, CategoryType cat = CategoryType.Sale, Action buttonClose = null) {
		if(mode == ShopMode.Simple) { throw new Exception("please use SetupSimpleMode method"); }
        Mode = mode;

        selectCategory = cat;

        // In normal mode a purchase only triggers RefreshPayingItems, which reloads solely on the
        // Gem tab; cancel and error callbacks are cleared so cells receive null.
        backFromSimpleModeBoughtCallback = RefreshPayingItems;
        backFromSimpleModeCancelCallback = null;
        backFromSimpleModeErrorCallback = null;

        // Assigning the argument also clears an override left behind by an earlier simple-mode
        // setup when none is passed.
        buttonCloseOverride = buttonClose;
        preloadCommand = command;

        goButton.SetActive( true );
        background.mainTexture = ResourceManager.Get<Texture2D>( "ui-background.unity3d|bg-window-shop",
                                                                 Daughters.CategoryEnum.Default );
	}

	void SetupSimpleMode(PreloadCommand command, Action boughtCallback = null, Action cancelCallback = null, Action errorCallback = null, CategoryType cat = CategoryType.Sale) {
		Mode = ShopMode.Simple;
        
		selectCategory = cat;

        // Cleared and then built with += so the caller's callback runs first and
        // RefreshPayingItems second; a null boughtCallback leaves only RefreshPayingItems.
        backFromSimpleModeBoughtCallback = null;
        backFromSimpleModeCancelCallback = null;
        backFromSimpleModeErrorCallback = null;
        
        backFromSimpleModeBoughtCallback += boughtCallback;
        backFromSimpleModeBoughtCallback += RefreshPayingItems;
        
        backFromSimpleModeCancelCallback = cancelCallback;
        backFromSimpleModeErrorCallback  = errorCallback;

		
		// required due to one-shot only
		buttonCloseOverride = () => {
			// Removing the screen and then nulling the override makes the close action run once
			// even if pressed again; the cancel callback runs last, after removal is requested.
			UISceneManager.Instance.RemoveScreen(is_instant: false);
			buttonCloseOverride = null;
            if( backFromSimpleModeCancelCallback != null) backFromSimpleModeCancelCallback();
		};
		
        preloadCommand = command;
		
		goButton.SetActive( false );
        background.mainTexture = ResourceManager.Get<Texture2D>( "ui-background.unity3d|bg-window-shop",
                                                                 Daughters.CategoryEnum.Default );

        // Only when the resources UI is still hidden are those two buttons disabled, and then only
        // after it finishes showing; if it is already visible they are left as they are.
        if( UISceneManager.Instance.ResourcesUI.Status == BasicUIState.Hidden ) {
            UISceneManager.Instance.ResourcesUI.onFinishShowing += () => {
                UISceneManager.Instance.SetEnableCiviButton( false );
                UISceneManager.Instance.SetEnableMenuButton( false );
            };
        }
	}
	
	protected override void OnShowing() {
		base.OnShowing();

		//transition process progress Position.z the two point at
		//OnShowing process finish
		//Position.z slide the effect of it takes a long time; sensation
		//so slide through a simple gameObject
		transitionBackground.SetActive(false);
		// The header is set before any data arrives, so the point bar shows even if the product
		// query fails.
		SetupHeader();
		
		// Without billing support the shop is built from commodities alone by passing an empty
		// product list.
		if(! Jackpot.Billing.BillingService.Instance.IsBillingSupported()) {
			GetPayingItems( new List<PurchaseProduct>());
		} else {
            // ILoadingIndicatorCommand で取得したもので setup
            if(preloadCommand != null) {
                // The error is checked first because the command also sets Products to an empty
                // list on failure; with no command at all nothing is built.
                if(preloadCommand.QueryError != null) OnProductListError( preloadCommand.QueryError);
                else if(preloadCommand.Products != null) GetPayingItems( preloadCommand.Products);
            }
        }
	}
	
	protected override void OnHiding() {
		base.OnHiding();
		// Emptying the list retires every cell, which unsubscribes its detail handler and returns
		// it to the pool.
		cellList.Empty();
        UISceneManager.Instance.ResourcesUI.SetEnable( true );
        UISceneManager.Instance.ResourcesUI.SetCivEffectEnable( true );
        // The point header survives only when leaving the Point tab for a DetailDialog opened on
        // top; every other exit removes it.
        if( selectCategory != CategoryType.Point ||
            UISceneManager.Instance.Current.Next == null ||
            UISceneManager.Instance.Current.Next.GetType() != typeof( DetailDialog ) ) {
            UISceneManager.Instance.ResourcesUI.RemoveHeader( instant:false);
        }
	}
	
	protected override void OnHidden() {
		base.OnHidden();
		// The background is off while shown and back on once hidden, matching OnShowing and
		// OnUnspawn.
		transitionBackground.SetActive(true); 
	}

	public override void OnUnspawn() {
        // Marking items read runs before base unspawn, while the merchandise list and viewed
        // categories are still filled.
        ReadDisplayMerchandise();
		transitionBackground.SetActive(true);
        // Simple mode disables the resources UI every time items are built, so it is re-enabled
        // here as well as in OnHiding.
        if( Mode == ShopMode.Simple ) {
            UISceneManager.Instance.ResourcesUI.SetEnable( true );
            UISceneManager.Instance.ResourcesUI.SetCivEffectEnable( true );
        }
		base.OnUnspawn();
	}
	
	// ############################################
	//
	// interface
	//
	// ############################################
	public void OnGemClick () {
		// Clicking the active tab is ignored so the list is not emptied and rebuilt for nothing.
		if(selectCategory == CategoryType.Gem) return;
		ChangeCategory( CategoryType.Gem );
	}

	public void OnItemClick() {
		if(selectCategory == CategoryType.Item) return;
		ChangeCategory( CategoryType.Item );
	}

	public void OnPointClick() {
		if(selectCategory == CategoryType.Point) return;
		ChangeCategory( CategoryType.Point );
	}

	public void OnSaleClick () {
		if(selectCategory == CategoryType.Sale) return;
        ChangeCategory( CategoryType.Sale );
	}

	public void OnPurchaseLogClick() {
        // A replacement header such as the point bar is removed before the history screen opens on
        // top.
        if( UISceneManager.Instance.ResourcesUI.GetReplacementHeader() != null ) {
            UISceneManager.Instance.ResourcesUI.RemoveHeader( false );
        }
		UISceneManager.Instance.AddScreen("Prefabs/Shop/ShopBuyHistory", Daughters.CategoryEnum.Shop, obj => {
			obj.GetComponent<ShopBuyHistory>().DisplayType = ShopBuyHistory.DisplayCategory.GemPurchase;
		});
	}

	public void OnShopLogClick() {
        if( UISceneManager.Instance.ResourcesUI.GetReplacementHeader() != null ) {
            UISceneManager.Instance.ResourcesUI.RemoveHeader( false );
        }
		UISceneManager.Instance.AddScreen("Prefabs/Shop/ShopBuyHistory", Daughters.CategoryEnum.Shop, obj => {
			obj.GetComponent<ShopBuyHistory>().DisplayType = ShopBuyHistory.DisplayCategory.ShopHistory;
		});
	}

	// ############################################
	//
	// listener
	//
	// ############################################
    void RefreshScreen() {
        // The list is emptied at once; with billing, the products are re-queried under an
        // indicator, and both the success and error paths stop it.
        cellList.Empty();

        if(! Jackpot.Billing.BillingService.Instance.IsBillingSupported()) {
            GetPayingItems( new List<PurchaseProduct>());
        } else {
            UISceneManager.StartIndicator( true );
            DefaultPurchaseCommand.Instance.GetProductList(products => {
                GetPayingItems( products);
                UISceneManager.StopIndicator();
            }, error => {
                OnProductListError( error);
                UISceneManager.StopIndicator();
            });
        }
    }

    /// <summary>
    /// After a purchase only the Gem tab reloads; other tabs keep their current list.
    /// </summary>
    void RefreshPayingItems() {
        if(selectCategory == CategoryType.Gem)
            RefreshScreen();
    }
	
	void GetPayingItems(IList<PurchaseProduct> list) {
        // Simple mode hides the resources UI on every build; OnHiding and OnUnspawn turn it back
        // on.
        if( Mode == ShopMode.Simple ) {
            UISceneManager.Instance.ResourcesUI.SetEnable( false );
            UISceneManager.Instance.ResourcesUI.SetCivEffectEnable( false );
        }
		var paramList = new List<IMerchandise>();
        // Store products are added first, so they always come before commodities in the combined
        // list.
        foreach(var product in list) {
            paramList.Add(new PhysicalMerchandise(product));
		}

        var service = Model.Instance.D.ShopService;
        IList<DataModel.IShopType> types = service.GetShopTypes();
		
		//shop setup
        surveillanceItem = null;
		foreach(var shopType in types) {//shop tab
            IList<DataModel.IShopCommodity> commodities = service.GetSortedCommodities( shopType.Type );
			foreach(var commodity in commodities) {
                // Example: remaining times 0, 120 and 45 give 120 first, then 45 replaces it as
                // smaller, so LateUpdate fires when 45 runs out; the zero commodity is skipped
                // here but still added to the list.
                if( 0 < commodity.SaleRemainingTime ) {
                    if( surveillanceItem == null ) surveillanceItem = commodity;
                    else if( surveillanceItem.SaleRemainingTime > commodity.SaleRemainingTime ) surveillanceItem = commodity;
                }
                paramList.Add( new VirtualMerchandise( shopType, commodity ) );
			}
		}
		SetupItems(paramList);
		// The sale tab is enabled only if some merchandise is in Sale; the point tab only when the
		// player's ID equals their alliance master's ID.
		saleTab.isEnabled = paramList.Exists(param => param.Category == CategoryType.Sale);
        pointTab.isEnabled = Model.Instance.D.AllianceService.MyAlliance != null && Model.Instance.D.AllianceService.MyAlliance.MasterPerson.ID == Model.Instance.D.PlayerService.ID;
	}
	
	/// <summary>
	/// Chooses dictionary keys for the message and button; the first matching flag wins, and the
	/// remaining failure kinds keep the default message with the default button label.
	/// </summary>
	void OnProductListError(Jackpot.Billing.QueryError error= null){
        string msg = "SHOP_ERROR_DIALOG_CANT_BUY";
        string ok  = "SHOP_ERROR_DIALOG_CANT_BUY_OK";
        
        if( error.IsMaintenaceAppServer ) {
            msg = "SHOP_ERROR_DIALOG_CANT_BUY_MAINTENANCE";
            ok = "SHOP_ERROR_DIALOG_CANT_BUY_MAINTENANCE_OK";
        } else if( error.IsStillPurchasing ) { // purchase
            msg = "SHOP_ERROR_DIALOG_CANT_BUY_FAILURE";
            ok = "SHOP_ERROR_DIALOG_CANT_BUY_FAILURE_OK";
        } else if( error.IsInvalidOperation ) {
            msg = "SHOP_ERROR_DIALOG_CANT_BUY";
        } else if( error.IsFailedOnPlatformRequest ) { // billing
            msg = "SHOP_ERROR_DIALOG_CANT_BUY";
        } else if( error.IsFailedOnQueryRequest ) { // consume
            msg = "SHOP_ERROR_DIALOG_CANT_BUY";
        }
        
        // Confirming rebuilds the shop with an empty product list, so commodities still appear
        // after the product query fails.
        UICommonDialog.Show( DMUtility.GetDicMappedString( msg ),
                             UICommonDialog.ButtonStyle.Positive,
                             DMUtility.GetDicMappedString( ok ),
                             _ => { GetPayingItems(new List<PurchaseProduct>()); },
                             true );
	}
	
	// ############################################
	//
	// additional method
	//
	// ############################################
	void ChangeCategory(CategoryType category) {
        // The category is assigned first because SelectIMerchandice filters on it; if the new tab
        // has no merchandise the list stays empty.
        selectCategory = category;
        cellList.Empty();
        if( SelectIMerchandice.Count > 0) {
            var proto = cellList.proto as ShopBaseProtocol;
            // If a virtual item's detail was opened earlier, the same product ID is sought in the
            // new tab so the list can start centred on it.
            if( proto.SelectedMerchandise != null &&
                proto.SelectedMerchandise is VirtualMerchandise ) {
                int index = -1;
                var vm = proto.SelectedMerchandise as VirtualMerchandise;
                // SelectIMerchandice filters afresh on each access, so the list is rebuilt on
                // every pass of this loop.
                for( int i = 0, max = SelectIMerchandice.Count; i < max; i ++ ) {
                    var m = SelectIMerchandice[i];
                    if( !( m is VirtualMerchandise)) continue;
                    var v = m as VirtualMerchandise;
                    if( v.product.ID == vm.product.ID ) {
                        index = i;
                        break;
                    }
                }
                // Example: a match at filtered index 3 clears the selection and populates from
                // index 3 centred; clearing it means later tab changes start from the top.
                if( index > -1 ) {
                    proto.Destroy();
                    cellList.Populate( index, cellList.CenterOnStartIndexOffset, 0f );
                } else {
                    cellList.Populate();
                }
            } else {
                cellList.Populate();
            }
        }
		SetupHeader();
        // Records the category once so OnUnspawn marks its new items as read.
        if(! displayCategory.Contains( category)) displayCategory.Add( category);
	}
	
	void SetupHeader() {
        // Only the Point tab adds the point bar, and an existing replacement header is kept rather
        // than stacked; every other tab removes the header.
        if( selectCategory == CategoryType.Point ) {
            if( UISceneManager.Instance.ResourcesUI.GetReplacementHeader() != null ) return;
            UISceneManager.Instance.ResourcesUI.AddHeader<ShopSocialAndAlliancePointBar>( "Prefabs/Shop/ShopSocialAndAlliancePointBar" ).Show();
		} else {
            UISceneManager.Instance.ResourcesUI.RemoveHeader( false );
		}
	}
	
    void SetupItems(List<IMerchandise> paramList) {
        // The list is stored before the switch because the Sale case counts SelectIMerchandice.
        iMerchandice = paramList;

		//tap lighting / sale tab changeCategory when se can
		switch(selectCategory) {
		case CategoryType.Gem:
			gemTab.Value = true;
			break;
		case CategoryType.Item:
			itemTab.Value = true;
			break;
		case CategoryType.Point:
			pointTab.Value = true;
			break;
		case CategoryType.Sale:
			// Sale falls back to Gem when no sale merchandise exists, so Show's default Sale opens
			// on Gem if there are no sales.
			if( SelectIMerchandice.Count > 0) {
				saleTab.Value = true;
			} else {
				selectCategory = CategoryType.Gem;
				gemTab.Value = true;
			}
			break;
		}
		// ChangeCategory repopulates the list and sets the header for whichever tab the switch
		// settled on.
		ChangeCategory( selectCategory);
	}

    /// <summary>
    /// Marks the new items of each category the user has viewed as read.
    /// </summary>
    void ReadDisplayMerchandise() {
        if( displayCategory.Count > 0 ) {
            foreach( var category in displayCategory ) {
                ReadMerchandiseByCategory( category);
            }
        }
    }
     
    void ReadMerchandiseByCategory(CategoryType category) {
        if( displayCategory.Contains( category)) {
            // ToRead is called only on VirtualMerchandise whose product is flagged new.
            var merchandise = IMerchandice.FindAll(m => m.Category == category);
            foreach( var m in merchandise) {
                var murchandise = m as VirtualMerchandise;
                if( murchandise == null) break;
                if( murchandise.product.IsNew ) {
                    murchandise.product.ToRead();
                }
            }
        }
    }

    // ############################################
    //
    // Static
    //
    // ############################################
    public static void Show(Transition transition, CategoryType type = CategoryType.Sale, bool isSubRoot=true, Action buttonClose = null) {
        // The command preloads products, prefabs and effects under a loading indicator; the screen
        // is spawned from its callback and Setup gets the same command so OnShowing can read its
        // results.
        PreloadCommand comm = new PreloadCommand();
        UISceneManager.Instance.ProcessLoadingIndicatorCommand( comm, () => {
            UISceneManager.Instance.AddScreen("Prefabs/Shop/ShopBase", transition, Daughters.CategoryEnum.Shop, go => {
                var script = go.GetComponent<ShopBase>();
                script.isSubRoot = isSubRoot;
                script.EfLoader = comm.EfLoader;
                script.Setup( comm, ShopMode.Normal, type, buttonClose );
            });
        }, true );
    }

    public static void ShowSimple ( Action boughtCallback, Action cancelCallback, Action errorCallback = null, CategoryType type = CategoryType.Gem) {
        // Simple mode always uses a bottom transition, is never a sub-root and defaults to the Gem
        // tab; its callbacks reach cells through Finish and ErrorFinish.
        PreloadCommand comm = new PreloadCommand();
        UISceneManager.Instance.ProcessLoadingIndicatorCommand( comm, () => {
            UISceneManager.Instance.AddScreen("Prefabs/Shop/ShopBase", new TransitionBottom(), Daughters.CategoryEnum.Shop, go => {
                var script = go.GetComponent<ShopBase>();
                script.isSubRoot = false;
                script.EfLoader = comm.EfLoader;
                script.SetupSimpleMode( comm, boughtCallback, cancelCallback, errorCallback, type );
            });
        }, true );
	}

    /// <summary>
    /// There is no mapping to Gem; any type other than item, sale or point throws.
    /// </summary>
    public static CategoryType CastToCategoryType(Sisters.ShopType shopType) {
        switch(shopType) {
            case Sisters.ShopType.item: return CategoryType.Item;
            case Sisters.ShopType.sale: return CategoryType.Sale;
            case Sisters.ShopType.point: return CategoryType.Point;
            default: throw new Exception("unsupported Shop Type");
        }
    }

    // ############################################
    //
    // innerClasses
    //
    // ############################################
	class ShopBaseProtocol : JITContentProtocol {
        /// <summary>
        /// Len and CellAt re-read the parent's filtered list, so emptying and repopulating after a
        /// tab change is enough to switch content.
        /// </summary>
        ShopBase parent;
        UIJITContent listView;
		public ShopBaseProtocol(ShopBase parent, UIJITContent listView) {
            this.parent = parent;
            this.listView = listView;
		}

        /// <summary>
        /// The last merchandise whose detail button was clicked; ChangeCategory uses it to keep
        /// that item on screen across tabs.
        /// </summary>
        public IMerchandise SelectedMerchandise { get; private set;} 

        public override int Len { get { return parent.SelectIMerchandice.Count; } }
		public override UIWidget CellAt(int index) {
            // Requests before any data is loaded or outside the filtered range return null instead
            // of a cell.
            if(parent.IMerchandice == null ||
               index < 0 || Len <= index) return null;

            // Cells are spawned under the list; Finish and ErrorFinish are read at spawn time, so
            // a callback changed later reaches only newly spawned cells.
            GameObject go = ResourceManager.Spawn ("Prefabs/Shop/ShopCell", listView.transform, Daughters.CategoryEnum.Shop, true);
            var cell = go.GetComponent<ShopCell>();
            cell.Setup ( parent.SelectIMerchandice[index], parent.EfLoader, parent.Finish, parent.ErrorFinish);
            cell.OnDetailClick += OnDetailClick;
            return go.GetComponent<UIWidget>();
		}

		public override void Retire (UIWidget cell) {
            // Unsubscribing before unspawn stops a pooled cell that is reused elsewhere from
            // reporting clicks here.
            cell.GetComponent<ShopCell>().OnDetailClick -= OnDetailClick;
			ResourceManager.Unspawn(cell.gameObject);
		}

        /// <summary>
        /// Only clears the selection; cells and pooled objects are untouched.
        /// </summary>
        public void Destroy() {
            SelectedMerchandise = null;
        }

        void OnDetailClick( IMerchandise selected) {
            SelectedMerchandise = selected;
        }
	}

    class PreloadCommand : ILoadingIndicatorCommand {
        /// <summary>
        /// required counts the jobs started and done counts the jobs finished; e.g. with billing
        /// and two uncached prefabs, required reaches 3 and isDone waits until done is also 3.
        /// </summary>
        int required = 0;
        int done = 0;

        public bool isDone {
            get {
                // The effect loader is checked directly because its load is never counted in
                // required, so isDone stays false until the effects finish even if nothing else
                // was needed.
                return required == done && EfLoader != null && EfLoader.IsLoaded;
            }
        }

        public void Process() {
            // SKUdetail 取得 #######################################
            if(Jackpot.Billing.BillingService.Instance.IsBillingSupported()) {
                // Resumes the purchase command before the product query is issued.
                DefaultPurchaseCommand.Instance.Resume();
                required ++;
                // Both outcomes count as done, and the error path also sets an empty product list,
                // so Products is not left null after a failure.
                DefaultPurchaseCommand.Instance.GetProductList(products => {
                    Products = products;
                    done ++;
                }, error => {
                    QueryError = error;
                    Products = new List<PurchaseProduct>();
                    done ++;
                });
            }

            // シーン固有リソース事前ロード
            if(!ResourceManager.ReserveIfContains( "Prefabs/Shop/ShopCell", null)) {
                // Reached only when ReserveIfContains returns false; the load is counted, and
                // LoadComplete raises done when it finishes.
                required++;
                ResourceManager.AddLoadRequest ("Prefabs/Shop/ShopCell", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if(!ResourceManager.ReserveIfContains( "Prefabs/Shop/ShopPurchaseDialog", null)) {
                required++;
                ResourceManager.AddLoadRequest ("Prefabs/Shop/ShopPurchaseDialog", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if(!ResourceManager.ReserveIfContains( "Prefabs/Shop/ShopBuyHistory", null)) {
                required++;
                ResourceManager.AddLoadRequest ("Prefabs/Shop/ShopBuyHistory", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if(!ResourceManager.ReserveIfContains( "Prefabs/Shop/ShopHistoryCell", null)) {
                required++;
                ResourceManager.AddLoadRequest ("Prefabs/Shop/ShopHistoryCell", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if(!ResourceManager.ReserveIfContains( "Prefabs/Shop/ShopHistoryHoldings", null)) {
                required++;
                ResourceManager.AddLoadRequest ("Prefabs/Shop/ShopHistoryHoldings", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if(!ResourceManager.ReserveIfContains( "Prefabs/Shop/ShopSocialAndAlliancePointBar", null)) {
                required++;
                ResourceManager.AddLoadRequest ("Prefabs/Shop/ShopSocialAndAlliancePointBar", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            if(!ResourceManager.ReserveIfContains( "Prefabs/SceneHome/UI/DetailDialog/ShopDetail", null)) {
                required++;
                ResourceManager.AddLoadRequest ("Prefabs/SceneHome/UI/DetailDialog/ShopDetail", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if(!ResourceManager.ReserveIfContains( "Prefabs/SceneHome/UI/DetailDialog/DetailDialog", null)) {
                required++;
                ResourceManager.AddLoadRequest ("Prefabs/SceneHome/UI/DetailDialog/DetailDialog", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            if(!ResourceManager.ReserveIfContains( "ui-background.unity3d|bg-window-shop", null)) {
                required++;
                // The background texture loads asynchronously, unlike the synchronous prefab
                // requests, but counts toward required the same way.
                ResourceManager.AddLoadRequest<Texture2D> ("ui-background.unity3d|bg-window-shop", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            // effect
            EffectManager.Instance.Load(ShopBase.EfPaths,
                                        Daughters.CategoryEnum.Shop,
                                        loader => {
                                            // Storing the loader is what lets isDone become true,
                                            // since it checks EfLoader.IsLoaded.
                                            EfLoader = loader;
                                        });
        }

		/// <summary>
		/// The type and name are ignored; every finished request counts the same.
		/// </summary>
		void LoadComplete (Type t, string n) {
            done ++;
		}

        // ############################################
        //
        // property
        //
        // ############################################
        public UIEffectLoader EfLoader { get; private set; }
        /// <summary>
        /// Non-null only when the product query failed; OnShowing then shows the error dialog
        /// instead of building from Products.
        /// </summary>
        public Jackpot.Billing.QueryError QueryError { get; private set; }
        public IList<PurchaseProduct> Products { get; private set; }
	}
}
