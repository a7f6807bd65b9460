/*
 * Lists every soldier type the city currently has available, sorted and filtered through the sort
 * dialog. The sort index, sort order and filter index are static, so a choice made once carries
 * over to any later instance of this content. OnSortContentDecide stores a new choice and rebuilds
 * the rows with GetSoldierList and SetupListView, but only when one of the three values changed.
 * CellAt binds each row to a SoldierListItem and records it in Lists, so OnSubButtonClick can
 * switch every bound row between basic and specialized info. Training clicks are ignored; detail
 * clicks remember the tapped row and open the detail dialog.
 */
using System.Collections.Generic;

using DataModel;

using UnityEngine;

using Category = SortDialog.IconType;
using Order = SortDialog.SortOrder;

/// <summary>
/// すべてコンテンツ.
/// </summary>
public class AllSoldierListContent : SoldierListContentBase
{

	private ISoldierCountSpinner spinner;


	/// <summary>
	/// Index of the chosen entry in the status column; 0 is the "SORT_ID" entry. Together with the
	/// next two fields it feeds GetSoldierList.
	/// </summary>
	private static int sortIndex = 0;
	private static Order sortOrder = Order.Desc;
	/// <summary>
	/// Index in the category column; 0 means all categories, and any other value is turned into a
	/// group type by subtracting one.
	/// </summary>
	private static int filterIndex = 0;

	public override string Name
	{
		get { return "CITY_BUILDING_CONFIRM_TRAINING_POSSIBLE_MILITARY_UNIT_TITLE"; }
	}

	//ソートアイコンのスプライト
	private static string[] sortSprite = new string[0];
	/// <summary>
	/// Empty until the first sort decision; after that it holds three icon names, one per column,
	/// with an empty string for a column that had no icon.
	/// </summary>
	public override string[] SortSelectedParam
	{
		get { return sortSprite; }
	}

	protected override string ListEmptyKey
	{
		get { return "CITY_ERROR_SOLDIER_LIST_BLANK"; }
	}

	/// <summary>
	/// Passed to every cell as it is bound; SetupHomeHorizontalListContent sets it back to basic
	/// info and OnSubButtonClick flips it.
	/// </summary>
	private SoldierShowType ShowType { get; set; }

	public override void SetupHomeHorizontalListContent(UIJITContent listView,UILabel informationValueLabel,
													 UISmartGrid informationGrid,bool showResourceUI)
	{
		base.SetupHomeHorizontalListContent(listView,informationValueLabel,informationGrid,showResourceUI);
		ShowType = SoldierShowType.BasicInfo;
	}

	#region SortDialog, DetailDialog

	/// <summary>
	/// Static cache, so the column definitions are built on the first call and the same array is
	/// returned to every later caller.
	/// </summary>
	private static MultipleSelectedColumn[] sortSetting;

	public override MultipleSelectedColumn[] CreateSortDialogContents()
	{
		if (sortSetting == null)
		{
			sortSetting = new MultipleSelectedColumn[]
				{
					new SortColumn
						(
						"SORT_TITLE_SOLDIER_STATUS",
						new List<SortDialog.SortCellParam>
						{
							new SortDialog.SortCellParam("SORT_ID", Category.None, false, Order.Desc),
							SortDialog.CreateParam("SORT_HEALTH", Category.Hp, false),
							SortDialog.CreateParam("SORT_ATTACK", Category.Attack, false),
							SortDialog.CreateParam("SORT_MELEE_RESISTANCE", Category.MeleeResistance, false),
							SortDialog.CreateParam("SORT_RANGED_RESISTANCE", Category.RangedResistance, false),
							SortDialog.CreateParam("SORT_MOBILITY", Category.Mobility, false),
							SortDialog.CreateParam("SORT_ATTACK_RANGE", Category.AttackRange, false),
							SortDialog.CreateParam("SORT_ATTACK_SPEED", Category.AttackSpeed, false)
						},
						true,
						0
						),
					new SingleSelectedColumn
						(
						"SEARCH_TITLE_SOLDIER_CATEGORY",
						new List<SortDialog.SortCellParam>
						{
							SortDialog.CreateParam("SEARCH_SOLDIER_ALL", Category.None, false),
							SortDialog.CreateParam("SEARCH_SOLDIER_SWORDSMAN", Category.SoldierSwordsman, false),
							SortDialog.CreateParam("SEARCH_SOLDIER_SPEARMAN", Category.SoldierSpearman, false),
							SortDialog.CreateParam("SEARCH_SOLDIER_CAVALRY", Category.SoldierCavalry, false),
							SortDialog.CreateParam("SEARCH_SOLDIER_ARCHER", Category.SoldierArcher, false),
							SortDialog.CreateParam("SEARCH_SOLDIER_UNIQUE_UNIT", Category.SoldierUniqueUnit, false)
						},
						true,
						0
						)
				};
		}
		return sortSetting;
	}

	public override void OnSortContentDecide(SortDialog.SelectedResult result)
	{
		// For each of the three columns, the first icon name is used, or an empty string when that
		// column's icon list is null or empty.
		sortSprite = new[]
			{
				(result.Column1Icon != null && (result.Column1Icon).Count> 0 ? result.Column1Icon[0] : string.Empty),
				(result.Column2Icon != null && (result.Column2Icon).Count> 0 ? result.Column2Icon[0] : string.Empty),
				(result.Column3Icon != null && (result.Column3Icon).Count> 0 ? result.Column3Icon[0] : string.Empty)
			};

		// Reads element 0 of the first two index lists, so each of those columns must report at
		// least one selection.
		int   column1Index = result.Column1Indexes[0];
		Order column1Order = result.Column1SortOrder;
		// Column 2 is the category column, and its first index becomes the filter.
		int   column2Index = result.Column2Indexes[0];

		//前回のソート数と同じなら、リストを更新しない
		if (column2Index == filterIndex && column1Index == sortIndex && column1Order == sortOrder ) return;

		//ソート数を更新
		sortIndex   = column1Index;
		// The static fields are written only after the unchanged-selection check. Reopening the
		// dialog and confirming the same choice therefore keeps the current rows and scroll
		// position.
		sortOrder   = column1Order;
		filterIndex = column2Index;

		//ソート順でリストを取得
		SoldierList = GetSoldierList();

		//リストをリセット
		CurrentStartIndex = 0;

		//リスト生成
		SetupListView();
	}

	public override void OnSubButtonClick()
	{
		// Alternates between the two show types, so two clicks return the rows to basic info.
		ShowType = ShowType == SoldierShowType.BasicInfo ? SoldierShowType.SpecializedInfo : SoldierShowType.BasicInfo;
		// Lists holds the rows recorded by CellAt, keyed by row index, and each of them receives
		// the new show type.
		foreach (var pair in Lists)
		{
			pair.Value.CurrType = ShowType;
		}
	}

	#endregion

	#region SoldierListContentBase

	protected override void CellAt(int index, GameObject cell)
	{
		// The index is a position in SoldierList, which GetSoldierList fills in the current sort
		// order.
		SoldierData data = SoldierList[index];
		SoldierListItem item = cell.GetComponent<SoldierListItem>();
		item.Setup(index, data.soldierID, SoldierListInfoType.ALL, data.soldierTypeData, ShowType,data.building);
		item.OnExecuteCallback += OnExecuteClick;
		item.OnDetailCallback += OnDetailClick;
		// Stores the row under its index, replacing whatever row was recorded there before.
		Lists[index] = item;
	}

	/// <summary>
	/// 訓練ボタンクリック時
	/// </summary>
	/// <param name="onUpdate">更新処理</param>
	/// <param name="onClose">閉じる処理</param>
	protected override void OnExecuteClick(ISoldier soldier, System.Action onUpdate, System.Action onClose, IProduceSoldierBuilding building)
	{
		//なにもしない
	}
	#endregion

	#region DetailDialogItem
	/// <summary>
	/// Searches SoldierList linearly for the soldier's ID and remembers the first match as the
	/// start index. When nothing matches, the start index is left unchanged.
	/// </summary>
	protected override void OnDetailClick(ISoldier soldier)
	{
		for (var i = 0; i < SoldierList.Count; i++)
		{
			if (SoldierList[i].soldierID == soldier.ID)
			{
				CurrentStartIndex = i;
				break;
			}
		}
		// Opens the dialog whether or not the soldier was found in the list.
		DetailDialog.ShowSoldier(soldier.ID,SoldierDetailDialogItem.Mode.None);
	}
	#endregion

	/// <summary>
	/// Builds the rows from the city's available soldier types, ordered by the sort type that
	/// GetSortType derives from the static index and order. A filter of 0 fetches every type; any
	/// other filter also passes a group type.
	/// </summary>
	protected override List<SoldierData> GetSoldierList()
	{
		var soldierDataList = new List<SoldierData>();

		IList<ISoldierTypeData> soldierTypeList;

		if (filterIndex == 0)
		{
			soldierTypeList = Model.Instance.D.City.GetAvailableSoldierTypeData(GetSortType(sortIndex, sortOrder));
		}
		else
		{
			// Example: filterIndex 3, the fourth entry of the category column, is cast from the
			// value 2.
			var filterType = (DataModel.TroopsClasses.SoldierGroupType) (filterIndex - 1);
			soldierTypeList = Model.Instance.D.City.GetAvailableSoldierTypeData(GetSortType(sortIndex, sortOrder), filterType);
		}

		foreach (ISoldierTypeData soldier in soldierTypeList)
		{
			// Each row copies the type ID, the master soldier type and the type data itself.
			SoldierData data = new SoldierData();
			data.soldierID = soldier.SoldierTypeId;
			data.soldierType = soldier.Master.SoldierType;
			data.soldierTypeData = soldier;
			soldierDataList.Add(data);
		}

		return soldierDataList;
	}
}
