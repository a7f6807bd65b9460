/*
 * Runs the screen where a player spends up to eight merge items, along with resources, to enchant
 * one hero. Show first runs PreloadCommand behind a loading indicator, then adds the screen and
 * calls Setup. Setup rebuilds the item cells, counts and cost labels. Clicks move single items
 * between the four selectable cells and the eight cost slots, which are backed by the parallel
 * itemsCost list. Confirming calls the MergeEnchant service, flies the chosen items onto the hero,
 * plays result effects, and then shows a result panel or rebuilds the screen. ViewState moves
 * ITEM_SELECT → INDICATOR → ANI → RESULT and back, and it decides what taps and the back key do.
 */
using Daughters;
using DataModel;
using DataModelImplements;
using Sisters;
using System.Collections.Generic;
using System.Linq;
using UI.Common;
using UI.Common.Dialog;
using UnityEngine;
using Home;
using ResourceSet = DataModel.ResourceSet;
using MergeValidation = DataModel.MergeValidation;

/// <summary>
/// Screen controller whose serialized references are wired in the HeroEnchantView prefab; several
/// methods are public so prefab buttons, item cells and animations can call them.
/// </summary>
public class HeroEnchantViewCtrl : UISceneNode
{
	//================================================================================================================
	// CONST SECTION
	//------------------------------------- public ---------------------------------------------
	public const string BG_ANI_BLACK = "BgAniBlack";
	public const string BG_ANI_WHITE_AND_SUC = "BgAniWhiteAndSuc";
	public const string LV_UP_ANI = "LvIconAniUp";
	public const string TAB_TOUCH_SCEEN_KEY = "ENCHANT_HERO_LV_UP_TOUCH_SCREEN";
	public const string TAB_SKIP_KEY = "ENCHANT_SUCCESS_TAP_TO_SKIP";
	/// <summary>
	/// Number of cost slots: InitItemCell builds this many selected cells, split four per grid, and
	/// uses half of it for the selectable cells.
	/// </summary>
	public const int MAX_SELECTED_ITEM_LIMIT = 8;
	/// <summary>
	/// Update refreshes event displays only when Time.frameCount is a multiple of this value, so at
	/// 60 fps that is about 12 refreshes per second.
	/// </summary>
	public const int FRAME_RATE = 5; // frames
	/// <summary>
	/// Records which screen opened this one; only HeroEnchantList causes the selection to be
	/// restored from and written back to DeckService.TempSelectedItems.
	/// </summary>
	public enum PrevScreen { HeroEnchantList, HeroDetail }
	//------------------------------------- private ---------------------------------------------
	private const string TextLabelName = "txt-greatsuccess";
	private const string WhiteLabelName = "white-greatsuccess";

	[SerializeField] private UITexture backgroundTexture;
	[SerializeField] private UITextureAdvance heroImg;
	[SerializeField] private UILabel heroName;
	[SerializeField] private List<UILabel> resourcesCost;
	[SerializeField] private UISmartGrid selectedItemGrid01;
	[SerializeField] private UISmartGrid selectedItemGrid02;
	[SerializeField] private UISmartGrid selectItemGrid;
	[SerializeField] private UISprite backGroundImg;
	[SerializeField] private UISprite successfulImg;
	[SerializeField] private Transform enchantResultRoot;
	[SerializeField] private GameObject itemContainer;
	[SerializeField] private GameObject resourceCostContainer;
	[SerializeField] private Transform eventContainer;
	[SerializeField] private UIButtonAOE goEnchantButton;
	[SerializeField] private UIButton tabClick;
	[SerializeField] private UILabel tabClickTxt;
	[SerializeField] private HeroEnchantExpLvCtrl heroEnchantLvUpCtrl;
	//================================================================================================================
	// PROPERTY SECTION
	//-------------------------------------- public ---------------------------------------------
	public UIAtlas ItemAtlas { get; set;}
	public UIAtlas WhiteItemAtlas { get; set;}
	public UIAtlas WhiteEnchantAtlas { get; set;}
	public Texture2D HeroTexture { get; set;}
	public IHero HeroModel { get; private set;}
	public IHero EnchantedHeroModel { get; private set;}
	public HeroEnchantViewState ViewState { get; private set; }
	/// <summary>
	/// Effect prefab paths for a normal success. The order matters: OnConfirmEhcant reads index 0
	/// as the hero effect, 1 as the text effect and 2 as the background effect.
	/// </summary>
	public static List<string> SuccessEfPaths = new List<string>(){
		"Tmp/particle/Enchant/com011_hero_prefab",
		"Tmp/effect/Enchant/com011_text_prefab",
		"Tmp/particle/Enchant/com011_bg_prefab"
	};
	/// <summary>
	/// Great-success effects, in the same hero/text/background order as SuccessEfPaths.
	/// </summary>
	public static List<string> GreatSuccessEfPaths = new List<string>(){
		"Tmp/particle/Enchant/com012_hero_prefab",
		"Tmp/effect/Enchant/com012_text_prefab",
		"Tmp/particle/Enchant/com012_bg_prefab"
	};
	/// <summary>
	/// Ultimate-success effects, in the same hero/text/background order as SuccessEfPaths.
	/// </summary>
	public static List<string> UltimateSuccessEfPaths = new List<string>(){
		"Tmp/particle/Enchant/com013_hero_prefab",
		"Tmp/effect/Enchant/com013_text_prefab",
		"Tmp/particle/Enchant/com013_bg_prefab"
	};
	public override string Name { get { return "ENCHANT_ITEM_SELECT_TITLE";}}
	/// <summary>
	/// Combined flags that ask the scene manager for a back button, the resource bar and the weak
	/// header and frame on this screen.
	/// </summary>
	public override UISceneAttributes Attributes
	{ 
		get 
		{ 
			return UISceneAttributes.ButtonBack | 
				UISceneAttributes.ResourcesUI   | 
				UISceneAttributes.WeakHeader    | 
				UISceneAttributes.WeakFrame; 
		}
	}
	//================================================================================================================
	// FIELD SECTION
	//-------------------------------------- private -------------------------------------------
	private List<HeroEnhantItemCtrl> selectedItems = new List<HeroEnhantItemCtrl>();
	/// <summary>
	/// The selectable item cells, one per owned merge-enchant item type up to four, and each shows
	/// how many are still available after the cost slots take theirs.
	/// </summary>
	private List<HeroEnhantItemCtrl> selectItems = new List<HeroEnhantItemCtrl>();
	private EnchantEventCtrl enchantEventCtrl;
	private Animator animator; 
	private HeroEnchantResultCtrl heroEnchantResult;
    private ResourceSet resourceSetCost;
    /// <summary>
    /// Counts finished fly animations until it reaches the number of filled cost slots, and then
    /// the result sequence starts.
    /// </summary>
    private int itemFlyCount;
    /// <summary>
    /// One entry per cost slot. Null means the slot is empty, and a filled entry is a single item
    /// (amount 1) of some ItemMID.
    /// </summary>
    private List<IMyItem> itemsCost;
    private PrevScreen prevScreen;
    /// <summary>
    /// Set when the hero is already at its level cap after enchanting; OnActive then removes this
    /// screen.
    /// </summary>
    private bool  isBack;
    private List<string> selectEfPath;
    /// <summary>
    /// Result of the last MergeEnchant call; it selects the effect paths, animation, sound and
    /// localization key below.
    /// </summary>
    private MergeResultType resultType;
    private EffectBase heroEffect;
    private EffectBase textEffect; 
    private EffectBase bgEffect;  
    /// <summary>
    /// Sound played when the result effects start. OnConfirmEhcant overwrites it for each result
    /// type.
    /// </summary>
    private string soundEvent = "Play_SE_SUCCESS_A";
    private string effectAnim;
    private string keyName;
    /// <summary>
    /// Owned merge items keyed by ItemMID, rebuilt on each UpdateSelectItem call.
    /// </summary>
    public IDictionary<int, IMyItem> MyItemDic;
    //================================================================================================================
    // METHOD SECTION
	//-------------------------------------- life cycle ----------------------------------------
	protected override void OnActive() 
	{
        // Base activation runs first, and then the enchant tutorial hint is shown.
        base.OnActive();
        EasyTutorialUI.ShowEnchant(null);

        // Disable the grids so they don't reposition the selected item cells.
        selectedItemGrid01.enabled = false;
        // Setup turns these back on when the screen is rebuilt.
        selectedItemGrid02.enabled = false;

        // Leave this screen if flagged to go back
        if (isBack)
        {
            // This happens after the level-cap dialog sets isBack, so reactivating the screen
            // returns straight to the previous one.
            UISceneManager.Instance.RemoveScreen(false);
        }   
	}

    protected override void OnHiding() 
	{
        base.OnHiding();
        // Restores the navigation buttons that OnConfirmEhcant disables for the enchant sequence,
        // in case the screen is hidden mid-sequence.
        UISceneManager.Instance.SetEnableCiviButton(true);
        UISceneManager.Instance.SetEnableMenuButton(true);
        BackButton.SetEnable(true);
	}

    protected override void Awake() 
	{
        base.Awake();
        // The animator drives the black and white background animations, and it is enabled only
        // while the result sequence plays.
        animator = this.GetComponent<Animator>();
	}

    /// <summary>
    /// Spawns eight cost cells (indices 0–3 in the first grid, 4–7 in the second) and four
    /// selectable cells. Cost cells are prefilled from itemsCost, so itemsCost must already hold at
    /// least MAX_SELECTED_ITEM_LIMIT entries.
    /// </summary>
    private void InitItemCell()
    {
        // Load the item cell if not already
        if (!ResourceManager.ReserveIfContains("Prefabs/HeroEnchant/HeroEnchantItem"))
        {
            // A synchronous load guarantees the prefab exists before the Spawn calls below.
            ResourceManager.AddLoadRequest("Prefabs/HeroEnchant/HeroEnchantItem", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
        }

        selectedItems.Clear();
        HeroEnhantItemCtrl item = null;
        for (int index = 0; index < HeroEnchantViewCtrl.MAX_SELECTED_ITEM_LIMIT; ++index)
        {
            if (index < 4)
            {
                item = ResourceManager.Spawn("Prefabs/HeroEnchant/HeroEnchantItem", selectedItemGrid01.transform, CategoryEnum.Compose).GetComponent<HeroEnhantItemCtrl>();
            }
            else
            {
                item = ResourceManager.Spawn("Prefabs/HeroEnchant/HeroEnchantItem", selectedItemGrid02.transform, CategoryEnum.Compose).GetComponent<HeroEnhantItemCtrl>();
            }
            item.gameObject.name = string.Format ("SelecteditemCell{0}", index);
            item.Init(index, true, OnItemClick);
            // A null entry leaves the cell empty. A filled entry shows one item of that ItemMID,
            // restoring a selection carried over from the list screen.
            if (itemsCost[index] != null)
            {
                item.Setup(this.itemsCost[index].ItemMID, this.itemsCost[index].Amount, this.ItemAtlas);
            }
            selectedItems.Add(item);
        }
        // Grids reposition once here after all cells are added, and OnActive then disables them so
        // later cell changes do not rearrange slots.
        selectedItemGrid01.Reposition();
        selectedItemGrid02.Reposition();

        selectItems.Clear();
        // MAX_SELECTED_ITEM_LIMIT/2 gives four selectable cells.
        for (int index = 0; index < HeroEnchantViewCtrl.MAX_SELECTED_ITEM_LIMIT/2; ++index)
        {
            item = ResourceManager.Spawn("Prefabs/HeroEnchant/HeroEnchantItem", selectItemGrid.transform, CategoryEnum.Compose).GetComponent<HeroEnhantItemCtrl>();
            item.gameObject.name = string.Format ("ItemCell{0}", index);
            item.Init(index, false, OnItemClick);
            selectItems.Add(item);
        }
        selectItemGrid.Reposition();

        // HACK: Adjust selected items depth.
        foreach (var autoAdjustDepth in GetComponentsInChildren<UIAutoAdjustDepth>())
        {
            // Newly spawned cells need their depths adjusted so they draw correctly against the
            // screen's other widgets.
            autoAdjustDepth.AdjustDepths();
        }
    }

    /// <summary>
    /// Builds the whole item-selection state for a hero. It is called from Show and again by
    /// RefreshScreen after Clear, so every spawned object from the previous pass must already be
    /// released.
    /// </summary>
    public void Setup(IHero hero, IList<IMyItem> itemList, PrevScreen prev)
    {   
        // Reset so item cell clicking not to mess up
        isBack = false;

        // Restore the effect of spriteGrid.
        selectedItemGrid01.enabled = true;
        // These are enabled so the grids can lay out the cells InitItemCell is about to spawn, and
        // OnActive disables them again.
        selectedItemGrid02.enabled = true;
        // Set the prev screen
        prevScreen = prev;
        // background
        this.backgroundTexture.mainTexture = ResourceManager.Get<Texture2D>("ui-background.unity3d|bg-window-enchant-reinforce", CategoryEnum.Default);
        // Item cell and tempSelectItems
        List<IMyItem> tempSelectItems = Model.Instance.D.DeckService.TempSelectedItems;
        // Restores the previous selection only when returning from the enchant list and one was
        // saved; otherwise it starts with eight empty slots.
        if (prevScreen == PrevScreen.HeroEnchantList && tempSelectItems != null)
        {
            this.itemsCost = tempSelectItems;
        }
        else
        {
            this.itemsCost = new List<IMyItem>(HeroEnchantViewCtrl.MAX_SELECTED_ITEM_LIMIT);
            for (int index = 0; index < HeroEnchantViewCtrl.MAX_SELECTED_ITEM_LIMIT; ++index)
            {
                // Adding null placeholders gives the list a Count of eight. The capacity argument
                // alone leaves it empty, and index access would fail.
                this.itemsCost.Add(null);
            }
        }
        // Control for the status of item fly
        itemFlyCount = 0;

        // Must run after itemsCost is set, because the cost cells read it.
        this.InitItemCell();  

        this.HeroModel = hero;
        this.heroImg.mainTexture = this.HeroTexture;
        this.heroImg.Key = hero.SpriteName;
        this.heroName.text = hero.Name;
        // Exp and level
        this.heroEnchantLvUpCtrl.Setup(hero);                
        // Item cell status and resouce cost
        this.UpdateSelectItem(itemList);
        this.HandleLabelForItemSelect();

        // Event Hide/Show
        if (Model.Instance.D.DeckService.IsMergeBonusEventNow ||
            Model.Instance.D.DeckService.IsMergeCostEventNow || 
            Model.Instance.D.DeckService.IsMergeExpEventNow)            
        {
            // Load the event prefab if not already
            if (!ResourceManager.ReserveIfContains("Prefabs/HeroEnchant/HeroEnchantEvent"))
            {
                // The event panel is spawned only while a bonus, cost or exp merge event is
                // active, and Update refreshes it every FRAME_RATE frames.
                ResourceManager.AddLoadRequest("Prefabs/HeroEnchant/HeroEnchantEvent", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }
            this.enchantEventCtrl = ResourceManager.Spawn ("Prefabs/HeroEnchant/HeroEnchantEvent", this.eventContainer, CategoryEnum.Compose).GetComponent<EnchantEventCtrl>();
            this.enchantEventCtrl.Setup();
        }
        // View state
        ViewState = HeroEnchantViewState.ENCHANT_STATE_ITEM_SELECT;
    }

	/// <summary>
	/// Recolours the four cost labels, in order wood, food, gold and stone, against the player's
	/// stock. It also enables the enchant button only when at least one cost slot is filled.
	/// </summary>
	private void UpdateResCostAndButtonStatus()
    {
        IPlayerService playerService = Model.Instance.D.PlayerService;
        this.UpdateResCostLabel(this.resourceSetCost.Wood, playerService.Wood, resourcesCost[0]);
        this.UpdateResCostLabel(this.resourceSetCost.Food, playerService.Food, resourcesCost[1]);
        this.UpdateResCostLabel(this.resourceSetCost.Gold, playerService.Gold, resourcesCost[2]);
        this.UpdateResCostLabel(this.resourceSetCost.Stone, playerService.Stone, resourcesCost[3]);
        if (this.GetCostItemAmount() > 0)
        {
            this.goEnchantButton.buttonEvent.enabled = true;
            this.goEnchantButton.SetBrightnessImmediate(true);
        }
        else
        {
            this.goEnchantButton.buttonEvent.enabled = false;
            this.goEnchantButton.SetBrightnessImmediate(false);
        }
    }

    /// <summary>
    /// Warning colour wins whenever the cost exceeds what the player owns, even during a cost
    /// event. With no shortage, a cost event shows green. For example, a cost of 500 against 300
    /// owned is drawn in warning colour and shows 500.
    /// </summary>
    private void UpdateResCostLabel(int costRes, int myRes, UILabel resLabel)
    {
        if (costRes > myRes)
        {
            resLabel.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.WarningLight;
        }
        else if (Model.Instance.D.DeckService.IsMergeCostEventNow)
        {
            resLabel.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.LightGreen;
        }
        else
        {
            resLabel.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.Default;
        }
        resLabel.text = costRes.ToString();
    }

    private void Update()
	{
		// For example, with FRAME_RATE 5 this runs on frames 0, 5, 10 and so on.
		if (Time.frameCount % FRAME_RATE == 0) {
			this.heroEnchantLvUpCtrl.UpdateForEvent ();
			if (enchantEventCtrl != null) {
				enchantEventCtrl.UpdateForEvent ();
			}
		}
	}
    
    /// <summary>
    /// Refreshes the counts on the selectable cells. Each one shows owned amount minus the number
    /// of cost slots already holding that ItemMID. For example, owning 5 of item 101 with two slots
    /// holding 101 shows 3.
    /// </summary>
    private void UpdateSelectItem(IList<IMyItem> itemList)
    {
        IDictionary<int, int> selectTmp = new Dictionary<int, int>();
        // Counts selected items per ItemMID. Each non-null slot is one item, so three slots of the
        // same ItemMID give a count of 3.
        List<IMyItem> costListNoNull = this.itemsCost.Where(t => t!= null).ToList();
        // Create a dictionary for costListNoNull
        foreach(IMyItem item in costListNoNull)
        {
            if (selectTmp.ContainsKey(item.ItemMID))
            {
                selectTmp[item.ItemMID] += 1;
            }
            else
            {
                selectTmp[item.ItemMID] = 1;
            }
        }
        // Update selected item
        this.MyItemDic = new Dictionary<int, IMyItem>();
        if(itemList != null && itemList.Count > 0)
        {
            foreach(IMyItem item in itemList)
            {
                // Dictionary.Add throws if itemList contains the same ItemMID twice, so each owned
                // item type must appear once.
                MyItemDic.Add(item.ItemMID, item);
            }
        }

        // Now update for selectItems
        var modelItems = Model.Instance.D.ItemService.GetMergeEnchantItems();
        if(modelItems != null && modelItems.OwnedItems.Count > 0)
        {
            // Cell order follows the service's OwnedItems order, and entries beyond the number of
            // selectable cells are not shown.
            for (int index = 0; index < modelItems.OwnedItems.Count && index < this.selectItems.Count; index++)
            {
                bool haveData = false;
                if (MyItemDic.ContainsKey(modelItems.OwnedItems[index].ItemMID))
                {
                    IMyItem myItem = MyItemDic[modelItems.OwnedItems[index].ItemMID];
                    int cost = 0;
                    if (selectTmp.ContainsKey(myItem.ItemMID))
                    {
                        cost = selectTmp[myItem.ItemMID];
                    }
                    selectItems[index].Setup(myItem.ItemMID, myItem.Amount - cost, this.ItemAtlas);
                    haveData = true;
                }
                if (! haveData)
                {
                    // An item type the player has none of still appears, with a count of 0, and
                    // clicking it offers the shop.
                    selectItems[index].Setup(modelItems.OwnedItems[index].ItemMID, 0, this.ItemAtlas);
                }
            } 
        }
    }
    
    /// <summary>
    /// Checks the selected items against the player's resources. On any shortage it opens the
    /// resource-buying dialog, whose callback refreshes the labels and calls this method again, so
    /// the check repeats until resources suffice or the dialog is dismissed. Otherwise it shows the
    /// confirmation dialog with OnConfirmEhcant as the confirm action.
    /// </summary>
    public void GoEnchantClick()
    {
        List<int> itemMIDList = this.GetCostItemMIDList();
        MergeValidation.Cost result = Model.Instance.D.DeckService.ValidateMergeEnchantCost(this.HeroModel, itemMIDList);
        // Only the four resource-shortage flags are tested here, and any other flags in the result
        // do not block the confirmation dialog.
        if ((result & (MergeValidation.Cost.ShortOfFood | MergeValidation.Cost.ShortOfWood | MergeValidation.Cost.ShortOfStone | MergeValidation.Cost.ShortOfGold)) != 0)
        { 
            Util.OpenSimpleBuyingResourceDialog(Util.ResourceBuyingMode.EnchantHero, this.resourceSetCost, new System.Action(() => 
            {
                this.UpdateResCostAndButtonStatus();
                this.GoEnchantClick();
            }));
        }
        else
        {
            HeroEnchantConfirm.Show(OnConfirmEhcant, this.HeroModel, resourceSetCost, this.FilterItemsCostNull(), ItemAtlas);
        }
    }

	/// <summary>
	/// Starts the enchant: it locks navigation, calls MergeEnchant, and on success loads the effect
	/// set matching the result type before starting the item fly animation. On failure it shows the
	/// event-ended dialog and rebuilds the screen.
	/// </summary>
	public void OnConfirmEhcant()
	{
        ViewState = HeroEnchantViewState.ENCHANT_STATE_INDICATOR;
        // Showing the tap overlay here also makes OnBackKey route to OnTabClick instead of leaving
        // the screen.
        tabClick.gameObject.SetActive(true);
        // Diable the flag / back button
        UISceneManager.Instance.SetEnableCiviButton(false);
        UISceneManager.Instance.SetEnableMenuButton(false);
        BackButton.SetEnable(false);
        // Call Api
        Model.Instance.D.DeckService.TempSelectedItems = null;
        UISceneManager.StartIndicator(true);
        Model.Instance.D.DeckService.MergeEnchant(HeroModel.person_hero_id, this.GetCostItemMIDList(), resp =>
        {
            this.resultType = resp.MergeResultType;
            // Ultimate and great success get their own effects, and every other result type falls
            // back to the normal-success set.
            if(resultType == MergeResultType.ultimate_success)
            {
                this.selectEfPath = HeroEnchantViewCtrl.UltimateSuccessEfPaths;
                this.effectAnim = "com013_anim";
                this.soundEvent = "Play_SE_SUCCESS_C";
                this.keyName = "ENCHANT_SUCCESS_ULTIMATE_PIC";
            }
            else if(resultType == MergeResultType.great_success)
            {
                this.selectEfPath = HeroEnchantViewCtrl.GreatSuccessEfPaths;
                this.effectAnim = "com012_anim";
                this.soundEvent = "Play_SE_SUCCESS_B";
                this.keyName = "ENCHANT_SUCCESS_GREAT_PIC";
            }
            else
            {
                this.selectEfPath = HeroEnchantViewCtrl.SuccessEfPaths;
                this.effectAnim = "com011_anim";
                this.soundEvent = "Play_SE_SUCCESS_A";
                this.keyName = "ENCHANT_SUCCESS_NORMAL_PIC";
            }
            // Everything after this waits for all three effect prefabs to load, so the indicator
            // stays up until then.
            EffectManager.Instance.Load(this.selectEfPath, CategoryEnum.Compose, delegate(UIEffectLoader loader) 
            {
                this.heroEffect = loader.GetResource(this.selectEfPath[0]);
                this.textEffect = loader.GetResource(this.selectEfPath[1]);
                this.bgEffect = loader.GetResource(this.selectEfPath[2]);
                UISceneManager.StopIndicator();
                UISceneManager.Instance.ResourcesUI.RefreshLabels();
                this.successfulImg.spriteName = resp.MergeResultType.ToSpriteName();
                this.EnchantedHeroModel = resp.Hero;
                // Each filled cost cell starts flying to the hero, and the effects themselves
                // start in OnItemsFlyFinished.
                this.ItemAnimation ();
                this.goEnchantButton.SetBrightnessImmediate(false);
                foreach (var item in this.selectItems)
                {
                    // Selectable cells are dimmed to show they cannot be used during the sequence.
                    item.GetComponent<UIButtonAOE>().SetBrightnessImmediate(false);
                }
                this.tabClickTxt.text = DMUtility.GetDicMappedString(HeroEnchantViewCtrl.TAB_SKIP_KEY);
            });
        }, () =>
        {
            UISceneManager.StopIndicator();
            UICommonDialog.Show(DMUtility.GetDicMappedString("MERGE_ERROR_DIALOG_EVENT_ENDED_DESCRIPTION"), UICommonDialog.ButtonStyle.Positive, 
                DMUtility.GetDicMappedString("MERGE_ERROR_DIALOG_EVENT_ENDED_OK"), index =>
                {
                    // RefreshScreen re-enables navigation and rebuilds the selection from the
                    // latest owned items.
                    this.RefreshScreen();
                }, true);
        });
	}

    /// <summary>
    /// Starts one fly animation per filled cost cell. The order index counts only filled cells, so
    /// filled slots 0, 3 and 5 get indices 0, 1 and 2.
    /// </summary>
    private void ItemAnimation()
    {
        SoundManager.Instance.PlaySE("Play_SE_ITEM_MOVE", null);
        int index = 0; 
        foreach (HeroEnhantItemCtrl item in selectedItems)
        {
            if (item.ItemCount > 0)
            {
                item.PlayMove(this.heroImg.gameObject.transform.position, this.WhiteItemAtlas, index, this.OnItemsFlyFinished);
                index++;
            }
        }
    }

    /// <summary>
    /// Called once per flown item. When the count reaches the number of filled slots, it starts the
    /// result animation, effects and sound and enters the ANI state.
    /// </summary>
    public void OnItemsFlyFinished()
    {
        // Ignores callbacks that arrive after the screen has been deactivated.
        if (this.gameObject == null || !this.gameObject.activeSelf)
        { 
            return; 
        }

        itemFlyCount++;
        // This relies on every non-null itemsCost slot having a cell with ItemCount > 0 that was
        // set flying, or the count never matches.
        if (itemFlyCount == this.GetCostItemAmount())
        {
            itemFlyCount = 0;

            animator.enabled = true;
            animator.Play(BG_ANI_BLACK, -1, 0);
            // Both animator states restart from normalized time 0.
            animator.Play(BG_ANI_WHITE_AND_SUC, -1 ,0);
            this.resourceCostContainer.SetActive(false);
            this.tabClickTxt.gameObject.SetActive(true);
            ViewState = HeroEnchantViewState.ENCHANT_STATE_ANI;

            // Add effects
            this.heroEffect.Spawn(this.heroImg.transform); 
            this.bgEffect.Spawn(this.transform);        
            this.textEffect.Spawn(this.transform);        
            // Must follow Spawn, because the text effect's Target has to exist before its labels
            // get components and a localization key.
            this.TextEffectAddComponent(this.textEffect.Target);                   
            this.textEffect.Play(this.effectAnim);           
            SoundManager.Instance.PlaySE(this.soundEvent, null);
        }
    }

    /// <summary>
    /// Plays the exp and level-up animation from the old hero to the enchanted hero, then shows the
    /// result.
    /// </summary>
    public void OnHeroEnchantResult()
    {
        heroEnchantLvUpCtrl.PlayAni(HeroModel, EnchantedHeroModel, () =>{
            DisplayEnchantResult();
        });
    }
   
    /// <summary>
    /// Moves one item per click. Clicking a filled cost slot empties it and adds one back to the
    /// matching selectable cell. Clicking a selectable cell with stock puts one item into the first
    /// empty cost slot. Clicking one with none offers the shop instead. The cost and level preview
    /// are recalculated only when a move happened.
    /// </summary>
    public void OnItemClick(HeroEnhantItemCtrl itemCtrl)
    {
        bool itemCostChanegd = false;
        if (itemCtrl.IsSelectedItem)
        {   
            if (itemCtrl.ItemCount > 0 && this.GetCostItemAmount() > 0)
            {
                // The item is taken before the slot is cleared, because its ItemMID is needed to
                // return it to the right selectable cell.
                IMyItem moveToSlectItem = this.itemsCost[itemCtrl.ItemIndex];
                this.itemsCost[itemCtrl.ItemIndex] = null;
                    // Only for backing to prev screen
                if (this.prevScreen == PrevScreen.HeroEnchantList)
                {
                    // Writes the selection back so that returning to the enchant list and
                    // reopening keeps it.
                    Model.Instance.D.DeckService.TempSelectedItems = this.itemsCost;
                }
                itemCtrl.Setup(0, 0, null);
                foreach(HeroEnhantItemCtrl item in selectItems)
                {
                    // Every selectable cell with the same ItemMID gets +1. Normally only one does,
                    // since each cell is one owned item type.
                    if (item.ItemMID == moveToSlectItem.ItemMID)
                    {
                        item.Setup(item.ItemMID, item.ItemCount + 1 , this.ItemAtlas);
                    }
                }
                itemCostChanegd = true;
            }
        }
        else
        {
            if (itemCtrl.ItemCount == 0)
            {
                UICommonDialog.Show(DMUtility.GetDicMappedString("MERGE_DIALOG_BUY_ITEMS_DES"), 
                UICommonDialog.ButtonStyle.Negative, DMUtility.GetDicMappedString("MERGE_DIALOG_BUY_ITEMS_NO"),
                UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("MERGE_DIALOG_BUY_ITEMS_OK"),
                (index) =>
                {
                    // Index 0 is the negative button, which closes the dialog without opening the
                    // shop.
                    if (index == 0)
                    {
                        return;
                    }
                    ShopBase.CategoryType type = ShopBase.CategoryType.Item;
                    if (Model.Instance.D.ShopService.IsSaleItem(itemCtrl.ItemMID))
                    {
                        // Items that are on sale open the shop on the sale tab instead of the item
                        // tab.
                        type = ShopBase.CategoryType.Sale;
                    }
                    // HACK: to change screen
                    ShopBase.Show(new TransitionBottom(), type, false,
                    () =>
                    {
                        // After the shop closes, the owned items are re-read so newly bought items
                        // appear. The shop screen is then removed.
                        IList<IMyItem> items = Model.Instance.D.ItemService.GetItemsFilterBy(ItemEffectType.hero_merge_rate_up);
                        this.UpdateSelectItem(items);
                        UISceneManager.Instance.RemoveScreen();
                    });
                }, true);
                
                return;
            }

            // 8 equals MAX_SELECTED_ITEM_LIMIT, so no item is added once all eight slots are
            // filled.
            if (itemCtrl.ItemCount > 0 && this.GetCostItemAmount() < 8)
            {
                itemCtrl.Setup(itemCtrl.ItemMID, itemCtrl.ItemCount - 1 , this.ItemAtlas);
                IMyItem itemToCost = new PersonItem(itemCtrl.ItemMID, 1);
                foreach(HeroEnhantItemCtrl item in selectedItems)
                {
                    // The first empty cost cell in slot order takes the item, so freed slots are
                    // refilled before later ones.
                    if (item.ItemCount == 0)
                    {
                        item.Setup(itemToCost.ItemMID, 1, this.ItemAtlas);
                        this.itemsCost[item.ItemIndex] = itemToCost;
                        // Only for backing to prev screen
                        if (this.prevScreen == PrevScreen.HeroEnchantList)
                        {
                            Model.Instance.D.DeckService.TempSelectedItems = this.itemsCost;
                        }
                        break;
                    }
                }
                itemCostChanegd = true;
            }
        }
        // Update label
        if (itemCostChanegd)
        {
            HandleLabelForItemSelect();
        }
    }
    
    /// <summary>
    /// Handles a tap on the overlay. In ANI it skips to the result. In RESULT it returns to
    /// selection if the hero can still level, or explains the level cap and flags the screen to
    /// close. Other states only stop the gauge sound.
    /// </summary>
    public void OnTabClick()
    {
		SoundManager.Instance.PlaySE("Stop_UI_GAUGE", null);
        switch(ViewState)
        {
            case HeroEnchantViewState.ENCHANT_STATE_ANI:
                this.EnchantAniToResult();
                break;
            case HeroEnchantViewState.ENCHANT_STATE_RESULT:
                // A hero at its level cap cannot be enchanted again, so the screen is not rebuilt
                // for it.
                if (EnchantedHeroModel.Level < EnchantedHeroModel.CurrentLevelCap)
                {
                    this.EnchantResultToSceen();   
                }
                else
                {
                    UICommonDialog.Show(DMUtility.GetDicMappedString("ENCHANT_DIALOG_HERO_LV_MAX_DES"), 
                        UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("ENCHANT_DIALOG_HERO_LV_MAX_OK"), index => {
                        // OnActive checks this flag and removes the screen.
                        isBack = true;
                        // Restore the mba 
                        UISceneManager.Instance.SetEnableCiviButton(true);
                        UISceneManager.Instance.SetEnableMenuButton(true);
                        BackButton.SetEnable(true);
                    }, true);
                }
                break;
        }
    }

    /// <summary>
    /// Skips the animation by stopping the animator, clearing the flying cells and jumping the exp
    /// display straight to the enchanted values.
    /// </summary>
    public void EnchantAniToResult()
    {
        animator.enabled = false;
        foreach(var item in this.selectedItems)
        {
            item.Clear();
        }
        this.heroEnchantLvUpCtrl.Clear();
        this.heroEnchantLvUpCtrl.SetHeroExpInfoDirectly(HeroModel, EnchantedHeroModel);
        this.DisplayEnchantResult();
    }

    /// <summary>
    /// The enchanted hero becomes the current hero, so the rebuilt screen previews the next enchant
    /// from its new level and exp.
    /// </summary>
    public void EnchantResultToSceen()
    {
        ViewState = HeroEnchantViewState.ENCHANT_STATE_ITEM_SELECT;
        this.HeroModel = EnchantedHeroModel;
		this.EnchantedHeroModel = null;
        this.RefreshScreen();
    }

    /// <summary>
    /// If the hero gained a level, hides the selection UI, spawns the result panel and disposes the
    /// effects. Otherwise it only enters the RESULT state, leaving the effects on screen. Either
    /// way the next tap is handled as RESULT.
    /// </summary>
    public void DisplayEnchantResult()
    {
        if (EnchantedHeroModel.Level > HeroModel.Level)
        {
            ViewState = HeroEnchantViewState.ENCHANT_STATE_RESULT;
            this.selectedItemGrid01.gameObject.SetActive(false);
            this.selectedItemGrid02.gameObject.SetActive(false);
            this.itemContainer.SetActive(false);
            this.resourceCostContainer.SetActive(false);
            this.goEnchantButton.gameObject.SetActive(false);
            this.successfulImg.gameObject.SetActive(false);
            this.backGroundImg.gameObject.SetActive(false);
            // Load the result prefab if not already
            if (!ResourceManager.ReserveIfContains("Prefabs/HeroEnchant/HeroEnchantResult"))
            {
                // A synchronous load ensures the result prefab exists before Spawn.
                ResourceManager.AddLoadRequest("Prefabs/HeroEnchant/HeroEnchantResult", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }
            this.heroEnchantResult = ResourceManager.Spawn ("Prefabs/HeroEnchant/HeroEnchantResult", this.enchantResultRoot, CategoryEnum.Compose).GetComponent<HeroEnchantResultCtrl>();
            this.heroEnchantResult.Setup(this.HeroModel, this.EnchantedHeroModel);
            // Effects
            this.EffectDispose();
        }
        else
        {
            ViewState = HeroEnchantViewState.ENCHANT_STATE_RESULT;
        }
        this.tabClickTxt.text = DMUtility.GetDicMappedString(HeroEnchantViewCtrl.TAB_TOUCH_SCEEN_KEY);
    }
    
    public void OnHeroClick()
    {
        UISceneManager.Instance.RemoveScreen();
    }
    
    /// <summary>
    /// Entry point: preloads assets behind the loading indicator, then adds the screen with a fade
    /// and passes it the preloaded textures, atlases and item list before Setup.
    /// </summary>
    public static void Show(IHero hero, PrevScreen prevScreen)
	{
        PreloadCommand preload = new PreloadCommand(hero);
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(preload, () =>
            {
                UISceneManager.Instance.AddScreen("Prefabs/HeroEnchant/HeroEnchantView",new TransitionFade(),CategoryEnum.Compose, (go) =>
                {
                    HeroEnchantViewCtrl ctrl = go.GetComponent<HeroEnchantViewCtrl>();
                    ctrl.HeroTexture = preload.HeroTexture;
                    ctrl.ItemAtlas = preload.ItemAtlas;
                    ctrl.WhiteItemAtlas = preload.WhiteItemAtlas;
                    // The atlases must be assigned before Setup, because InitItemCell and
                    // UpdateSelectItem draw with ItemAtlas.
                    ctrl.Setup(hero, preload.ItemList, prevScreen);
                });
            });   
	}

    /// <summary>
    /// Re-enables navigation, releases everything spawned for the previous pass and runs Setup
    /// again with fresh item data and the same previous screen.
    /// </summary>
    private void RefreshScreen()
    {
        // Retore the button
        UISceneManager.Instance.SetEnableCiviButton(true);
        UISceneManager.Instance.SetEnableMenuButton(true);
        BackButton.SetEnable(true);
        this.Clear();
        IList<IMyItem> itemList = Model.Instance.D.ItemService.GetItemsFilterBy(ItemEffectType.hero_merge_rate_up);
        this.Setup(HeroModel, itemList, this.prevScreen);
    }

    /// <summary>
    /// Returns the screen to its selection layout and releases all spawned cells, panels and
    /// effects. The cells' click callbacks are cleared before unspawning so a pooled cell cannot
    /// call back into this screen.
    /// </summary>
    private void Clear()
    {  
        this.tabClick.gameObject.SetActive(false);
        this.tabClickTxt.gameObject.SetActive(false);
        this.backGroundImg.gameObject.SetActive(false);
        this.successfulImg.gameObject.SetActive(false);
        // Stopping the animator keeps it from overriding the visibility set below.
        animator.enabled = false;
        this.selectedItemGrid01.gameObject.SetActive(true);
        this.selectedItemGrid02.gameObject.SetActive(true);
        this.itemContainer.SetActive(true);
        this.resourceCostContainer.SetActive(true);
        this.goEnchantButton.gameObject.SetActive(true);
        this.tabClickTxt.text =  string.Empty;
        foreach(var item in this.selectedItems)
        {
            item.Clear();
            item.OnItemClick = null;
            ResourceManager.Unspawn(item.gameObject);
        }
        this.selectedItems.Clear();

        foreach(var item in this.selectItems)
        {
            item.Clear();
            item.OnItemClick = null;
            item.gameObject.SetActive(false);
            ResourceManager.Unspawn(item.gameObject);
        }
        this.selectItems.Clear();

        if (this.heroEnchantLvUpCtrl != null)
        {
            this.heroEnchantLvUpCtrl.Clear();
        }

        if (this.heroEnchantResult != null)
        {
            ResourceManager.Unspawn(this.heroEnchantResult.gameObject);
            this.heroEnchantResult = null;
        }

        if (this.enchantEventCtrl!= null)
        {
            ResourceManager.Unspawn(this.enchantEventCtrl.gameObject);
            this.enchantEventCtrl = null;
        }
        this.EffectDispose();
    }

    /// <summary>
    /// WhiteItemAtlas is an instantiated copy made in CreateWhiteWithShader, so it is destroyed
    /// here. ItemAtlas is the loaded asset and is left alone.
    /// </summary>
    private void ClearPreLoadAsset()
    {
        if(WhiteItemAtlas != null)
        {
            Destroy(WhiteItemAtlas.gameObject);
            WhiteItemAtlas = null;
        }
    }

    /// <summary>
    /// When the screen returns to the pool, spawned content and the per-visit white atlas are
    /// released.
    /// </summary>
    public override void OnUnspawn()
    {
        base.OnUnspawn();
        this.Clear();
        this.ClearPreLoadAsset();
    }

    /// <summary>
    /// Counts filled cost slots, from 0 to 8. It decides whether the enchant button is enabled and
    /// when all fly animations are done.
    /// </summary>
    private int GetCostItemAmount()
    {
        int amount = 0;
        foreach(IMyItem item in this.itemsCost)
        {
            if (item != null) 
            {
                amount++;
            }
        }
        return amount;
    }

    /// <summary>
    /// Filled slots only, in slot order, for the confirmation dialog.
    /// </summary>
    private IList<IMyItem> FilterItemsCostNull()
    {
       return this.itemsCost.Where(t => t!= null).ToList();
    }

    /// <summary>
    /// One ItemMID per filled slot, so a type selected three times appears three times, as the cost
    /// and exp calculations expect.
    /// </summary>
    private List<int> GetCostItemMIDList()
    {
        List<int> itemMIDList = this.itemsCost.Where(t => t!= null).Select(item => item.ItemMID).ToList();
        return itemMIDList;
    }
	
	
    /// <summary>
    /// Each effect is checked separately because any of them may not have been loaded yet.
    /// </summary>
    private void EffectDispose()
    {
        if (heroEffect != null)
        {
            heroEffect.Dispose();
        }
        if (textEffect != null)
        {
            textEffect.Dispose();
        }
        if (bgEffect != null)
        {
            bgEffect.Dispose();
        }
    }

    /// <summary>
    /// Gives the result text labels font styling and the localization key chosen for this result
    /// type. Each component is added only when missing, so a reused effect object does not get
    /// duplicates.
    /// </summary>
    private void TextEffectAddComponent(GameObject ef)
    {
        var uiLabelComp = ef.GetComponentsInChildren<UILabel>(true);
        foreach(UILabel label in uiLabelComp)
        {
            if ((label.name == TextLabelName || label.name == WhiteLabelName))
            {
                if (label.GetComponent<UILabelAOE>() == null)
                {
                    UILabelAOE labelAOE = label.gameObject.AddComponent<UILabelAOE>();
                    labelAOE.useDLFont = true;
                    labelAOE.FontSize = UILabelAOE.FontSizeType.ExtraExtraLarge;
                    labelAOE.FontColor = UILabelAOE.FontColorType.Default;
                }

                if (label.GetComponent<UILocalizeAOE>() == null)
                {
                    label.gameObject.AddComponent<UILocalizeAOE>().Key = this.keyName;
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the resource cost, exp gain and predicted level for the current selection,
    /// updates the exp preview, then recolours the cost labels and updates the button. The cost
    /// must be stored before UpdateResCostAndButtonStatus reads it.
    /// </summary>
    private void HandleLabelForItemSelect()
    {
        this.resourceSetCost = Model.Instance.D.DeckService.GetMergeEnchantCost(HeroModel, this.GetCostItemMIDList());
        int mergeResultExp = Model.Instance.D.DeckService.getMergeResultExp(this.GetCostItemMIDList());
        HeroExpLevelData result = Model.Instance.D.DeckService.GetEnchantHeroExpAndLevel(HeroModel, mergeResultExp);
        heroEnchantLvUpCtrl.UpdateExpLvLabel(result);
        this.UpdateResCostAndButtonStatus();
    }

    /// <summary>
    /// Back leaves the screen only in ITEM_SELECT. During the enchant sequence it acts as a tap on
    /// the overlay when the overlay is showing, and otherwise it is ignored.
    /// </summary>
    public override void OnBackKey()
    {
        if (ViewState == HeroEnchantViewState.ENCHANT_STATE_ITEM_SELECT)
        {
            base.OnBackKey();
        }
        else if (tabClick.gameObject.activeSelf)
        {
            this.OnTabClick();
        }
    }
    //================================================================================================================
    // INNER/NESTED CLASS SECTION
	//--------------------------------------------------------------------------------------------------------


    private class PreloadCommand : ILoadingIndicatorCommand
    {
        /// <summary>
        /// done counts loads that have finished, and isDone holds when it equals required. The base
        /// 3 covers the hero texture, the item list and the atlases. Process adds one each for an
        /// uncached background, thumbnails and the tutorial. For example, with an uncached
        /// background, required ends at 6.
        /// </summary>
        private int			required = 3;
        private int			done;
        private IHero heroModel;

        public IList<IMyItem> ItemList { get; private set; }
        public Texture2D HeroTexture { get; private set; }
        public UIAtlas ItemAtlas { get; private set; }
        public UIAtlas WhiteItemAtlas { get; private set; }
        public UIAtlas HeroEnchantAtlas { get; private set; }
        public UIAtlas WhiteHeroEnchantAtlas { get; private set; }

        public 		PreloadCommand(IHero heroModel)
        {
            this.heroModel = heroModel;
        }

        public bool	isDone 
        { 
            get 
            { 
                return required == done; 
            }
        }

        /// <summary>
        /// Starts every load needed before the screen opens. Synchronous steps bump done at once,
        /// and asynchronous ones bump it in their callbacks.
        /// </summary>
        public void	Process()
        {
            // background image
            if (!ResourceManager.ReserveIfContains ("ui-background.unity3d|bg-window-enchant-reinforce")) 
            { 
                // required is raised before the request so that an immediate callback cannot make
                // done equal required too early.
                required++; 
                ResourceManager.AddLoadRequest<Texture2D> ("ui-background.unity3d|bg-window-enchant-reinforce", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange,
                                                                   delegate(System.Type t, string name)
                {
                    done++;
                });                                                               
            }
            
            // Hero image
			ResourceManager.AddLoadRequest<Texture2D> (string.Format("{0}|{1}", DMUtility.HeroSpriteToAssetBundle(heroModel.SpriteName), this.heroModel.SpriteName), PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, this.LoadComplete);
            
            // Item cell
            this.ItemList = Model.Instance.D.ItemService.GetItemsFilterBy(ItemEffectType.hero_merge_rate_up);
            // The item list is read synchronously, so it counts as done at once.
            done++;

			// Item atlas and effect material
			if (!ResourceManager.ReserveIfContains("Shaders/Enchant_White_Texture")) 
			{ 
				ResourceManager.AddLoadRequest<Shader>("Shaders/Enchant_White_Texture", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
			}
			Shader shader = ResourceManager.Get<Shader>("Shaders/Enchant_White_Texture", CategoryEnum.Default);
            // Returns the normal item atlas and a white copy whose material uses the shader loaded
            // above.
            Tuple<UIAtlas, UIAtlas> atlasTuple = CreateWhiteWithShader("Prefabs/Atlas/ui-ItemAtlas", shader);
            this.ItemAtlas = atlasTuple.A;
            this.WhiteItemAtlas = atlasTuple.B;
            done++;

            // Load thumbnails
            required++;
            LoadThumbnailHelper.Load(() =>
            {
                done++;
            });

            // Preload the enchant tutorial
            required++;
            EasyTutorialUI.PreloadEnchant(() =>
            {
            	done++;
			});
        }

        /// <summary>
        /// Callback for the hero texture request; it stores the texture by its loaded name and
        /// counts one completion.
        /// </summary>
        private void LoadComplete(System.Type type, string name)
        {
            this.HeroTexture = ResourceManager.Get<Texture2D>(name, CategoryEnum.Default);
            done++;
        }

        /// <summary>
        /// Loads an atlas and makes an instantiated copy whose sprite material is a new material
        /// built from the given shader. The material's _MainTex is the original atlas texture and
        /// _Progress starts at 0. Returns the pair as (original, copy).
        /// </summary>
        private Tuple<UIAtlas, UIAtlas> CreateWhiteWithShader(string atlasPath, Shader shader)
        {
            if (!ResourceManager.ReserveIfContains(atlasPath))
            { 
                ResourceManager.AddLoadRequest<GameObject>(atlasPath, PriorityEnum.Synchronous,  LifeTimeEnum.OnLevelChange);
            }

            Material mat = new Material(shader);

            // The atlas is read with Resources.Load on the same path after the ResourceManager
            // load request above.
            UIAtlas itemAtlas = Resources.Load<UIAtlas>(atlasPath);
            UIAtlas whiteItemAtlas = UnityEngine.Object.Instantiate(itemAtlas) as UIAtlas;

            mat.SetTexture("_MainTex", itemAtlas.texture);
            mat.SetFloat("_Progress", 0f);
            mat.mainTexture = whiteItemAtlas.spriteMaterial.mainTexture;
            whiteItemAtlas.spriteMaterial = mat;
            return new Tuple<UIAtlas, UIAtlas>(itemAtlas, whiteItemAtlas);
        }

        /// <summary>
        /// Minimal immutable pair used only to return the two atlases together.
        /// </summary>
        private class Tuple<T1, T2>
        {
            public Tuple(T1 a, T2 b)
            {
                A = a;
                B = b;
            }

            public T1 A { get; private set; }

            public T2 B { get; private set; }
        }
    }
}
