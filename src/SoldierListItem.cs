/*
 * Shows one soldier type in a list cell: portrait, name, owned count, stats, cost, training time,
 * tech level, civilization badge, and warnings about capacity or training in progress. Setup loads
 * the soldier by class ID, fills the labels, then runs checks that depend on the view type. In the
 * training view, costs are colored against the player's resources and the capacity warning is set.
 * In the owner view, the training warning is set. Update keeps the count, and in the owner view
 * the training warning, current each frame. Clicks raise OnDetailCallback, or OnExecuteCallback
 * once the capacity or training check passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataModel;

public class SoldierListItem: JITContentCell
{
	/// <summary>
	/// Handlers receive the soldier, callbacks that refresh the count and re-enable the button, and
	/// the building given to Setup, which may be null.
	/// </summary>
	public event Action<ISoldier,Action,Action,IProduceSoldierBuilding> OnExecuteCallback;
	public event Action<ISoldier> OnDetailCallback;
	public int CellIndex = 0;

	public UILabel			num;
	public UILabel			nameLabel;
	public UISprite			thumbnailSprite;
	public UISprite			soldierTypeSprite;

	public UILabel			food;
	public UILabel			wood;
	public UILabel			stone;
	public UILabel			gold;
	public UILabel			time;

	/// <summary>
	/// 能力狀態
	/// </summary>
	[SerializeField] private UILabel		hp;
	[SerializeField] private UILabel		atk;
	[SerializeField] private UILabel		def;
	[SerializeField] private UILabel		rngeDef;
	[SerializeField] private UILabel		prep;
	[SerializeField] private UILabel		speed;
	[SerializeField] private UILabel		atkRnge;
	[SerializeField] private UILabel		interval;
	[SerializeField] private UILabel 		description;

	[SerializeField] private GameObject		statuBar;
	[SerializeField] private GameObject 	costBar;

	[SerializeField] private UISprite       civIcon;
	[SerializeField] private UISprite 		levelLight;
	[SerializeField] private Transform 		levelContainter;
	[SerializeField] private UILabel        costLabel;
    [SerializeField] private GameObject unitWarningObj;
    [SerializeField] private UILabel unitWarnLabel;

	public float FadeOtherDuration = 0.3f;
    [SerializeField] private UIButtonAOE uiButton;

	private SoldierListContentBase.SoldierShowType currType;

	/// <summary>
	/// BasicInfo shows the cost bar and every other type shows the status bar, so exactly one of
	/// the two is active.
	/// </summary>
	public SoldierListContentBase.SoldierShowType CurrType
	{
		get { return currType; }
		set 
		{
			currType = value;

			costBar.SetActive(currType == SoldierListContentBase.SoldierShowType.BasicInfo);
			statuBar.SetActive(!(currType == SoldierListContentBase.SoldierShowType.BasicInfo));
		}
	}
	
	protected int			classId;
	private UIAtlas			atlas;
	private ISoldier        soldier;
    private IProduceSoldierBuilding building;
	/// <summary>
	/// Sum of resource shortfalls gathered by CompareLabel. Setup resets it to zero.
	/// </summary>
	private ResourceSet		notEngoughResSet;
	
	private SoldierListContentBase.SoldierListInfoType	viewType;
	/// <summary>
	/// Soldiers of this class still in training, cached so CheckTranningStatue rebuilds the warning
	/// only when the number changes.
	/// </summary>
	private int inTranningSoldierNum = 0;
    /// <summary>
    /// Last count written to num. Starting at -1 makes the first UpdateNum always write.
    /// </summary>
    private int prevNum = -1;

	public int SoliderID
	{
		// Returns 0 when Setup has not yet stored a soldier.
		get { return soldier != null ? soldier.ID : 0; }
	}

	public override int Index { get; set; }
	
	/// <summary>
	/// 士兵設定值
	/// </summary>
	public void Setup(int idx, int classId, SoldierListContentBase.SoldierListInfoType vtype, ISoldierTypeData soldierData, SoldierListContentBase.SoldierShowType type, IProduceSoldierBuilding building = null)
	{
		var dataModel = Model.Instance.D;
		var deckService = dataModel.DeckService;
		// Stats come from the deck service by class ID. soldierData is used only for cost and
		// time.
		var  soldier = deckService.GetSoldier(classId);
		viewType = vtype;
		uiButton.isEnabled = true;
		// Per-cell state is reset here because the same cell object can be set up again for
		// another soldier.
		notEngoughResSet = new ResourceSet(0, 0, 0, 0);
		
		unitWarningObj.SetActive(false);
		
		CellIndex = idx;
		inTranningSoldierNum = 0;
		CurrType = type;

		this.classId = classId;
        this.building = building;
		// Must be stored before PrepUpperHalf, which reads this field.
		this.soldier = soldier;
		PrepUpperHalf();
		hp.text 		 =  DMUtility.UINumberFormatter(soldier.Health);
		atk.text 		 =  DMUtility.UINumberFormatter(soldier.Attack);
		def.text 		 =  DMUtility.UINumberFormatter(soldier.Defense);		
		rngeDef.text 	 =  DMUtility.UINumberFormatter(soldier.RangeDefense); 
		prep.text 		 =  DMUtility.UINumberFormatter(soldier.ProductionCost);
		speed.text 		 =  DMUtility.UINumberFormatter(soldier.MoveSpeed);
		atkRnge.text	 =  DMUtility.UINumberFormatter(soldier.MaxAttackRange);
        interval.text = DMUtility.UINumberFormatter(soldier.AttackSpeed, false, 2);

        // Cost and time come from the building when one is given, otherwise from soldierData,
        // otherwise zero.
        ResourceSet cost = default(ResourceSet);
        if (building != null) {
            cost = building.GetCost(classId);
            time.text = TimeFormat.BuildingTime(building.GetPeriod(classId));
        }
        else {
            if (soldierData == null) {
                cost = new ResourceSet(0, 0, 0, 0);
                time.text = TimeFormat.BuildingTime(0);
            }
            else {
                cost = soldierData.Cost;
                time.text = TimeFormat.BuildingTime(soldierData.Period);
            }
        }

		food.text   	 =  cost.Food.ToString();
		wood.text   	 =  cost.Wood.ToString();
		stone.text  	 =  cost.Stone.ToString();
		gold.text   	 =  cost.Gold.ToString();

		// CheckCivCharge may replace this text and color, so it has to run after these lines.
		description.text =  soldier.ShortDescription;
        description.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.DarkBrown;
		costLabel.text = DMUtility.UINumberFormatter(soldier.ProductionCost);
        
		// A soldier type without a required technology shows level 1, as PrepUpperHalf draws it.
		SetSoldierLevel(soldier.RequiredTechnology != null ? soldier.RequiredTechnology.Level : 1);
		
		CheckCivCharge();

        if (viewType == SoldierListContentBase.SoldierListInfoType.TRANING)
        {
            // Each resource label is colored against the player's stock, and any shortfall is
            // added to notEngoughResSet.
            CompareLabel(food, cost.Food, dataModel.City.Player.Food, ResourceType.FOOD);
            CompareLabel(wood, cost.Wood, dataModel.City.Player.Wood, ResourceType.WOOD);
            CompareLabel(stone, cost.Stone, dataModel.City.Player.Stone, ResourceType.STONE);
            CompareLabel(gold, cost.Gold, dataModel.City.Player.Gold, ResourceType.GOLD);
            CheckUnitStatue();
        }
        else if (viewType == SoldierListContentBase.SoldierListInfoType.OWNER)
        {
            CheckTranningStatue();
        }
	}

    /// <summary>
    /// Runs every frame. UpdateNum rewrites the label only when the count has changed.
    /// </summary>
    private void Update() {
        if (viewType == SoldierListContentBase.SoldierListInfoType.OWNER) {
            CheckTranningStatue();
        }
        UpdateNum();
    }

	/// <summary>
	/// When the detail window is close, this will be invoke 。
	/// </summary>
	public void OnClosedClick()
	{
        uiButton.isEnabled = true;
	}

	/// <summary>
	/// Detail按鈕
	/// </summary>
	public void OnDetailClick()
	{
		if(OnDetailCallback != null)
			OnDetailCallback(soldier);
	}

	/// <summary>
	/// 領取按鈕
	/// </summary>
	public void OnExecuteClick()
	{
		// Training is refused when owned plus not-ready soldiers already reach capacity, e.g. 90 +
		// 10 against a capacity of 100.
		if(viewType == SoldierListContentBase.SoldierListInfoType.TRANING)
		{
			var city = Model.Instance.D.City;
			int maxNum = city.SoldierCapacity;
			int currNum = city.SoldierCount;
			int notReady = city.GetNumberSoldiersNotReady();
			
			if(currNum + notReady >= maxNum)
			{
				string text 	= DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_LIMIT_KEEP_SOLDIER_DES");
				string textOK 	= DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_LIMIT_KEEP_SOLDIER_OK");
				UICommonDialog.Show(text, UICommonDialog.ButtonStyle.Positive, textOK, type =>{});
				return;
			}
		}
		else if(viewType == SoldierListContentBase.SoldierListInfoType.OWNER)
		{
			// In the owner view, the action is refused while any soldier of this class is in
			// training.
			if(inTranningSoldierNum > 0)
			{
				string text 	= DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_NOT_DISMIS_TRAINING_DES");
				string textOK 	= DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_NOT_DISMIS_TRAINING_OK");
				UICommonDialog.Show(text, UICommonDialog.ButtonStyle.Positive, textOK, type =>{});
				return;
			}
		}
		
		// UpdateNum and OnClosedClick are passed so the receiver can refresh the count and
		// re-enable the button later.
		if(OnExecuteCallback != null)
			OnExecuteCallback(soldier, UpdateNum, OnClosedClick, building);
	}
	
	/// <summary>
	/// 檢查是否為文化特色.
	/// </summary>
	void CheckCivCharge()
	{
		// The badge is hidden first so a reused cell does not keep one from an earlier soldier.
		civIcon.gameObject.SetActive(false);
		
		var tech = soldier.RequiredTechnology;
		if(tech != null)
		{
			List<int> civs = new List<int>();
			civs.AddRange( tech.BelongsToCivilizations);

			// The badge shows only when the tech belongs to exactly one civilization and the
			// category mapped from the soldier type differs from that type when compared as
			// integers.
			var catType = DataModelImplements.DeckService.BattleSoldierCategory[soldier.SoldierType];
			var checkType = ((int)catType != (int)soldier.SoldierType);

			if (civs.Count == 1 && checkType)
			{
				civIcon.gameObject.SetActive(true);
				civIcon.spriteName = DMUtility.CivilizationToIconName(civs[0], 0);
				
				// For a unique unit of another civilization, the description becomes a warning in
				// warning color.
				if(Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID != civs[0])
				{
					description.text = DMUtility.GetDicMappedString("CITY_LIST_SOLDIER_PRODUCE_UNIQUE_SOLDIER");
					description.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.Warning;
				}
			}
		}
	}
	
	/// <summary>
	/// 士兵等級
	/// </summary>
	void SetSoldierLevel(int lv)
	{
		levelLight.spriteName = string.Format("bg-tech-thumb-light-lv{0}", lv);
		
		// Lights TeckLevelIcon1 up to the level. Level 2 shows icons 1 and 2 and hides 3 and 4;
		// levels above 4 show all four, and 0 or less shows none.
		for(int i = 4; i > 0; --i)
		{
			levelContainter.FindChild("TeckLevelIcon" + i).gameObject.SetActive(i <= lv);
		}
	}


	/// <summary>
	/// 目前正在練習中的士兵
	/// </summary>
	public void CheckTranningStatue()
	{
		int trainNum = Model.Instance.D.City.GetNumberSoldiersNotReady(classId);

		if (inTranningSoldierNum != trainNum)
		{
			inTranningSoldierNum = trainNum;
			
			if (inTranningSoldierNum > 0)
			{
				string text  = DMUtility.GetDicMappedString("CITY_LIST_POOL_SOLDIER_ACTION_PRODUCE_SOLDIER");
				// A count of one uses the singular text key and larger counts use the plural key,
				// each formatted with the count.
				if (inTranningSoldierNum <= 1)
				{
					text += System.Environment.NewLine + string.Format(DMUtility.GetDicMappedString("CITY_LIST_POOL_SOLDIER_ACTION_PRODUCE_SOLDIER_NUMBER"), inTranningSoldierNum);
				}
				else
				{
					text += System.Environment.NewLine + string.Format(DMUtility.GetDicMappedString("CITY_LIST_POOL_SOLDIER_ACTION_PRODUCE_SOLDIER_NUMBERS"), inTranningSoldierNum);
				}
				unitWarnLabel.text = text;
				
				unitWarningObj.SetActive(true);
			}
			else
			{
				// When the count drops to 0, the warning is hidden.
				if (unitWarningObj.activeSelf)
					unitWarningObj.SetActive(false);
			}
		}

	}

	/// <summary>
	/// Check the unit limit status, if the number of unit is exceeded the limit
	/// the warning UI will be shown.
	/// </summary>
	public void CheckUnitStatue()
	{
		ICity city = Model.Instance.D.City;
		int maxNum = city.SoldierCapacity;
		int currNum = city.SoldierCount;
		int notReady = city.GetNumberSoldiersNotReady();
		
		// Same capacity test as OnExecuteClick, but shown as an in-cell warning instead of a
		// dialog.
		if(currNum + notReady >= maxNum)
		{
			string text  = DMUtility.GetDicMappedString("CITY_LIST_POOL_SOLDIER_MARGINAL_UNIT_SIZE");
			unitWarnLabel.text = text;
			unitWarningObj.SetActive(true);
		}
		else
		{
			if (unitWarningObj.activeSelf)
				unitWarningObj.SetActive(false);
		}

	}
	
	public void Selected(bool isSelected)
	{
		// A selected cell's button is disabled. OnClosedClick and Retire enable it again.
		uiButton.isEnabled = !isSelected;
	}
	
	public void GrayoutImmediate(bool isGrayout)
	{
		uiButton.SetBrightnessImmediate(!isGrayout);
		// Dims and disables the button together; Retire restores both.
		uiButton.isEnabled = !isGrayout;
	}
	
	public void Retire()
	{
		uiButton.isEnabled = true;
		uiButton.SetBrightnessImmediate(true);
	}


    /// <summary>
    /// Prepares the upper half.
    /// </summary>
    protected void PrepUpperHalf() {
        // The atlas is fetched once per cell and kept for later Setup calls.
        if (null == atlas) {
            atlas = ResourceManager.Get<GameObject>("ui-units.unity3d|units",
                Daughters.CategoryEnum.Default).GetComponent<UIAtlas>();
        }
        thumbnailSprite.atlas = atlas;
        thumbnailSprite.spriteName = soldier.Graphic2d;
        thumbnailSprite.enabled = true;

        nameLabel.text = soldier.Name;
        soldierTypeSprite.spriteName = DMUtility.SoldierTypeToSpriteName(soldier.SoldierType);
        UpdateNum();
    }

    /// <summary>
    /// Updates the number.
    /// </summary>
    public void UpdateNum() {
        var num = Model.Instance.D.City.GetSoldierCount(classId);
        if (prevNum == num) {
            return;
        }

        this.num.text = num.ToString();
        prevNum = num;
    }

    private void CompareLabel(UILabel label, int current, int target, ResourceType type)
	{
		// Enough stock keeps the normal color. A shortage switches to warning color and adds the
		// difference, e.g. a cost of 500 food with 300 held adds 200 food to notEngoughResSet.
		if (target >= current)
		{
			label.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.DarkBrown;
		}
		else
		{
			label.GetComponent<UILabelAOE>().FontColor = UILabelAOE.FontColorType.Warning;
			switch (type)
			{
			case ResourceType.FOOD:
				// Each case fills one slot, which gives the ResourceSet argument order as food,
				// wood, stone, gold.
				notEngoughResSet += new ResourceSet(current - target, 0, 0, 0);
					break ;
			case ResourceType.GOLD:
				notEngoughResSet += new ResourceSet(0, 0, 0, current - target);
					break ;
			case ResourceType.STONE:
				notEngoughResSet += new ResourceSet(0, 0, current - target, 0);
					break ;
			case ResourceType.WOOD:
				notEngoughResSet += new ResourceSet(0, current - target, 0, 0);
					break ;
			}
		}
	}
}
