/*
 * Supplies a horizontal list of soldiers that can fill one member slot of a deck, with a sort and
 * filter dialog and a toggle in each cell between basic info and a comparison. Setup records the
 * deck and member indexes and the soldier now in that slot. SetupHomeHorizontalListContent fetches
 * the list, and CellAt fills each cell from it. Sort index, sort order, filter and the button
 * icons are static, so they carry over between instances and screens. Cells take their unit atlas
 * from the static PreloadCommand, which must be created by GetPrelaodCommand and finish loading
 * before any cell is drawn.
 */
using System.Collections.Generic;
using DataModel;
using DataModel.TroopsClasses;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using DataModelImplements;

public class DeckSoldierListContent : HomeHorizontalListContentBase
{
	 /// <summary>
	 /// Static like the other sort and filter fields below, so its default value is what the first
	 /// GetSoldierList call uses.
	 /// </summary>
	 static SortDialog.SortOrder currentSortOrder;
	/// <summary>
	/// Last command made by GetPrelaodCommand. CellAt reads its UnitAtlas, so a command must
	/// already be created and processed before a cell is filled.
	/// </summary>
	static DeckSoldierListContent.PreloadCommand preloadCommand;
	
	/// <summary>
	/// OnSortContentDecide reads the sort index from the first column (Column1Indexes) and the
	/// category filter from the second (Column2Indexes), so entry positions matter. Sort positions
	/// 1 to 7 map to stats in GetSortType. Filter position 0 means all, and any other position n
	/// maps to SoldierGroupType n - 1.
	/// </summary>
	readonly static MultipleSelectedColumn[] sortColumnSetting =
	{
		new SortColumn(
			"SORT_TITLE_SOLDIER_STATUS",
			 new List<SortDialog.SortCellParam>
			{
				new SortDialog.SortCellParam ("SORT_ID", SortDialog.IconType.None, false, SortDialog.SortOrder.Desc),
				SortDialog.CreateParam ("SORT_HEALTH", SortDialog.IconType.Hp, false),
				SortDialog.CreateParam ("SORT_ATTACK", SortDialog.IconType.Attack, false),
				SortDialog.CreateParam ("SORT_MELEE_RESISTANCE", SortDialog.IconType.MeleeResistance, false),
				SortDialog.CreateParam ("SORT_RANGED_RESISTANCE", SortDialog.IconType.RangedResistance, false),
				SortDialog.CreateParam ("SORT_MOBILITY", SortDialog.IconType.Mobility, false),
				SortDialog.CreateParam ("SORT_ATTACK_RANGE", SortDialog.IconType.AttackRange, false),
				SortDialog.CreateParam ("SORT_ATTACK_SPEED", SortDialog.IconType.AttackSpeed, false),
			},
			true
		),

		new SingleSelectedColumn(
			"SEARCH_TITLE_SOLDIER_CATEGORY",
			new List<SortDialog.SortCellParam>
			{
				SortDialog.CreateParam ("SEARCH_SOLDIER_ALL", SortDialog.IconType.None, false),
				SortDialog.CreateParam ("SEARCH_SOLDIER_SWORDSMAN", SortDialog.IconType.SoldierSwordsman, false),
				SortDialog.CreateParam ("SEARCH_SOLDIER_SPEARMAN", SortDialog.IconType.SoldierSpearman, false),
				SortDialog.CreateParam ("SEARCH_SOLDIER_CAVALRY", SortDialog.IconType.SoldierCavalry, false),
				SortDialog.CreateParam ("SEARCH_SOLDIER_ARCHER", SortDialog.IconType.SoldierArcher, false),
                SortDialog.CreateParam ("SEARCH_SOLDIER_UNIQUE_UNIT", SortDialog.IconType.SoldierUniqueUnit, false),
            }
		)
	};

	/// <summary>
	/// Index of the chosen category in the second dialog column; 0 lists all selectable soldiers.
	/// </summary>
	static int currentFilterIndex = 0;
	/// <summary>
	/// Index of the chosen stat in the first dialog column, which GetSortType turns into a
	/// SoldierSortType.
	/// </summary>
	static int currentSortIndex = 0;
	/// <summary>
	/// Icon names shown on the sort button, one per dialog column. The array stays empty until a
	/// dialog result arrives.
	/// </summary>
	static string[] currentSortSprite = {};

	IList<ISoldier>	soldierList;
	ISoldier		currentSoldier;
	int				deckIndex;
	int				memberIndex;
	/// <summary>
	/// Position the list opens at. DetailCall moves it to the soldier being viewed, and a new sort
	/// resets it to 0.
	/// </summary>
	int				startIndex;
	bool			showResourceUI;
	/// <summary>
	/// True when cells show stats compared against currentSoldier rather than basic info.
	/// </summary>
	bool			isDifferenceView;

    public override string Name
    {
        get 
        {
            return "DECK_SELECT_SOLDIER_MAIN_TITLE";
        }
    }

	public override string InformationLabelKey 
	{
		get 
		{
			return "CITY_LIST_POOL_SOLDIER_POOL_ONE_SOLDIER_NUMBER";
		}
	}

	protected override string ListEmptyKey 
	{
		get 
		{
			return "DECK_ERROR_FILTER_BLANK";
		}
	}

	public override string SortButtonKey 
	{
		get 
		{
			return "DECK_ORGANIZE_ARMY_FILTER";
		}
	}

	public override HomeHorizontalListUI.ButtonSize SortButtonSize 
	{
		get 
		{
			return HomeHorizontalListUI.ButtonSize.Large;
		}
	}

	public override string[] SortSelectedParam 
	{
		get 
		{
			return currentSortSprite;			
		}
	}

	public override string SubButtonKey 
	{
		get 
		{
			return "DECK_ORGANIZE_ARMY_CHANGE_INFO_BASIC";
		}
	}

	public override string SubButtonIconName 
	{
		get 
		{
			return "icon-switch-info";
		}
	}

	public override HomeHorizontalListUI.ButtonSize SubButtonSize 
	{
		get 
		{
			return HomeHorizontalListUI.ButtonSize.Medium;
		}
	}

	public override HomeHorizontalListUI.ButtonType SubButtonType 
	{
		get 
		{
			return HomeHorizontalListUI.ButtonType.Switch;
		}
	}

	public override string CellPrefabPath 
	{
		get 
		{
			return "Prefabs/Deck/DeckSoldierListItemStatus";
		}
	}

	/// <summary>
	/// Reads soldierList, so SetupHomeHorizontalListContent must run before the list asks for its
	/// length.
	/// </summary>
	public override int Len 
	{
		get 
		{
			return soldierList.Count;
		}
	}

	public override int StartIndex 
	{
		get 
		{
			return startIndex;
		}
	}

	public override void SetupHomeHorizontalListContent(UIJITContent listView, UILabel informationValueLabel, UISmartGrid informationGrid, bool showResourceUI)
	{
		base.SetupHomeHorizontalListContent(listView, informationValueLabel, informationGrid, showResourceUI);
		// The list is fetched here with the current static sort and filter. After that, only
		// OnSortContentDecide refreshes it.
		soldierList = GetSoldierList();
	}
	
	public static DeckSoldierListContent.PreloadCommand GetPrelaodCommand() 
	{
		// Each call replaces the shared command, so CellAt uses the atlas of the most recent one.
		return preloadCommand = new DeckSoldierListContent.PreloadCommand();
	}
	
	public void Setup(int deckIndex, int memberIndex)
	{
		this.deckIndex = deckIndex;
		this.memberIndex = memberIndex;

		// Reads the soldier now in the given deck slot, which cells compare each candidate
		// against. The label shows soldiers held against capacity, e.g. 45 / 60.
		var dataModel = Model.Instance.D;
		var deck = dataModel.DeckService.GetDecks()[deckIndex];
		currentSoldier = deck.GetHeroSoldiers()[memberIndex].GetSoldier();
		InformationValueLabel.text = string.Format ("{0} / {1}", dataModel.City.SoldierCount, dataModel.City.SoldierCapacity);
	}

	public override MultipleSelectedColumn[] CreateSortDialogContents()
	{
		return sortColumnSetting;
	}

	public override void OnSortContentDecide(SortDialog.SelectedResult result)
	{
		// Column 1 holds the sort stat and column 2 the category, so the local named filter is
		// really the sort index and tempCurrentType is the filter.
		int filter = result.Column1Indexes[0];
		SortDialog.SortOrder tempCurrentOrder = result.Column1SortOrder;		
		int tempCurrentType = result.Column2Indexes[0];

		// The icon list is rebuilt even when the choice is unchanged. A null or empty column
		// yields an empty name.
		currentSortSprite = new []
		{
			result.Column1Icon != null && result.Column1Icon.Count > 0 ? result.Column1Icon[0] : string.Empty,
			result.Column2Icon != null && result.Column2Icon.Count > 0 ? result.Column2Icon[0] : string.Empty,
			result.Column3Icon != null && result.Column3Icon.Count > 0 ? result.Column3Icon[0] : string.Empty,				
		};
		
		// Skips refetching and rebuilding when the sort index, order and filter all match the
		// stored values.
		if (tempCurrentType == currentFilterIndex
		   && filter == currentSortIndex && tempCurrentOrder == currentSortOrder)
		{
			return;
		}
		currentFilterIndex = tempCurrentType;
		currentSortIndex = filter;
		currentSortOrder = tempCurrentOrder;
		soldierList = GetSoldierList();
		// A new order starts the view again from the first soldier.
		startIndex = 0;

		SetupListView();
	}

	public override void OnSubButtonClick()
	{
		isDifferenceView = !isDifferenceView;

		// Reads the slot's soldier again so the comparison uses the current deck state.
		var dataModel = Model.Instance.D;		
		var deck = dataModel.DeckService.GetDecks()[deckIndex];
		currentSoldier = deck.GetHeroSoldiers()[memberIndex].GetSoldier();
		
		// Only cells that exist now are switched. Cells built later pick up isDifferenceView in
		// CellAt.
		var statusCells = ListView.GetComponentsInChildren<DeckListItemStatus>();
		for (int i = 0; i < statusCells.Length; i++)
		{
			statusCells[i].SwitchInfo(currentSoldier, isDifferenceView);
		}
	}

	public override void HiddenScreen()
	{
		// Leaving the screen returns cells to basic info, while the static sort and filter remain.
		isDifferenceView = false;
	}

	private IList<ISoldier> GetSoldierList()
	{
		var dataModel = Model.Instance.D;
		var sortType = GetSortType(currentSortIndex, currentSortOrder);
		// Filter index 0 is the all entry. Any other index n is cast to SoldierGroupType n - 1,
		// e.g. index 3 becomes value 2.
		if (currentFilterIndex == 0)
		{
			return dataModel.DeckService.GetSelectableSoldiers(sortType);			
		}

		var filterType = (SoldierGroupType) (currentFilterIndex - 1);
		return dataModel.DeckService.GetSelectableSoldiers(sortType, filterType);
	}

	/// <summary>
	/// Maps a dialog sort index and order to a SoldierSortType. Index 0 and any index without a
	/// case fall to SortAsc, whatever the order.
	/// </summary>
	private SoldierSortType GetSortType(int sort, SortDialog.SortOrder order)
	{
		switch (sort)
		{
			case 1:
				return order == SortDialog.SortOrder.Asc ?
					SoldierSortType.SortHealthAsc : SoldierSortType.SortHealthDesc;
			case 2:
				return order == SortDialog.SortOrder.Asc ?
					SoldierSortType.SortAttackAsc : SoldierSortType.SortAttackDesc;
			case 3:
				return order == SortDialog.SortOrder.Asc ?
					SoldierSortType.SortMelleAsc : SoldierSortType.SortMelleDesc;
			case 4:
				return order == SortDialog.SortOrder.Asc ?
					SoldierSortType.SortRangeAsc : SoldierSortType.SortRangeDesc;
			case 5:
				return order == SortDialog.SortOrder.Asc ?
					SoldierSortType.SortSpeedAsc : SoldierSortType.SortSpeedDesc;
			case 6:
				return order == SortDialog.SortOrder.Asc ?
					SoldierSortType.SortAtkRangeAsc : SoldierSortType.SortAtkRangeDesc;
			case 7:
				return order == SortDialog.SortOrder.Asc ?
					SoldierSortType.SortAtkSpeedAsc : SoldierSortType.SortAtkSpeedDesc;
			case 8:
				return order == SortDialog.SortOrder.Asc ?
					SoldierSortType.SortHeroNameAsc : SoldierSortType.SortHeroNameDesc;
			default:
				return SoldierSortType.SortAsc;
		}
	}
	
	private void DetailCall(int soldierId)
	{
		// The first soldier with a matching ID wins. If no soldier has this ID, the start index
		// falls back to 0.
		int idx = 0;
		for (int i = 0; i < soldierList.Count; i++)
		{
			if (soldierList[i].ID == soldierId)
			{
				idx = i;
				break;
			}
		}

		startIndex = idx;
	}

	protected override void CellAt(int index, GameObject cell)
	{
		var c = cell.GetComponent<DeckListItemStatus>();
		c.Setup(soldierList[index], deckIndex, memberIndex, currentSoldier, isDifferenceView, ShowResourceUI);
		c.SetAtlas(preloadCommand.UnitAtlas);
		// Lets a cell's detail button move startIndex to that cell's soldier.
		c.OnDetailButtonClick = DetailCall;
	}

	public override object GetGuideTarget()
	{
		// Builds a fresh list with the current sort and filter rather than returning the cached
		// one.
		return new List<object> {this, ListView, GetSoldierList()};
	}

	/// <summary>
	/// Loading step that makes the unit atlas available. isDone turns true once every load request
	/// it made has called back.
	/// </summary>
	public class PreloadCommand: ILoadingIndicatorCommand
	{
		/// <summary>
		/// Counts load requests made and finished. Both start at 0, so isDone is already true
		/// before Process and stays true if the atlas was already loaded.
		/// </summary>
		private int required = 0;
		private int done = 0;
		private string unitABName = null; 

		public PreloadCommand() 
		{
			unitABName = Utility.ConvAssetBundleName("ui-units", "units");
		}

		public bool isDone 
		{
			get 
			{ 
				return done == required; 
			}
		}
		
		//for soldier
		public UIAtlas UnitAtlas { get; private set; }
		
		
		public void Process() 
		{
			// A bundle that is already loaded is taken at once. Otherwise an asynchronous load is
			// requested and counted in required.
			if (ResourceManager.ReserveIfContains(unitABName))
			{
				UnitAtlas = ResourceManager.Get<GameObject>(unitABName, Daughters.CategoryEnum.Default).GetComponent<UIAtlas>();
			}
			else
			{
				required++;
				ResourceManager.AddLoadRequest<GameObject>(unitABName, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
			}
		}

		private void LoadComplete(System.Type type, string name) 
		{
			// Callbacks for other assets are ignored, so only the unit bundle counts toward done.
			if (name != unitABName) { return; }
			UnitAtlas = ResourceManager.Get<GameObject>(name, Daughters.CategoryEnum.Default).GetComponent<UIAtlas>();
			done++;
		}
	}
}
