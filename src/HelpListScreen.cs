/*
 * Help list screen that runs in either big-category or small-category mode, depending on which
 * list SetUp receives. Clicking a big cell pushes a new instance of this screen holding that
 * category's small list. Clicking a small cell opens the detail screen. The clicked index and the
 * scroll offset saved on hiding let OnShowing repopulate at the same place when the screen
 * returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpListScreen : UISceneNode {
	[SerializeField]
	UIJITContent jitContent;

	List<DataModel.IHelpBigCategory> helpBigCategorys;
	System.Collections.Generic.List<DataModel.IHelpSmallCategory> helpSmallCategorys;

	public enum ViewMode
	{
		Big,
		Small
	}

	ViewMode viewMode;
	float offset;
	int index;

	public override string Name{ get{return "HELP_HELP_MAIN_TITLE";} }
	public override UISceneAttributes Attributes {
		get{return UISceneAttributes.ButtonBack | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakFrame | UISceneAttributes.WeakHeader;}
	}

	protected override void OnShowing ()
	{
		base.OnShowing ();
		// Uses the saved index and offset; both are 0 right after SetUp.
		this.jitContent.Populate(this.index, this.offset);
	}

	protected override void OnHidden ()
	{
		base.OnHidden ();
		// The offset is read before Empty clears the cells.
		this.offset = this.jitContent.CenterOnStartIndexOffset;
		this.jitContent.Empty();
	}

	void SetUp(System.Collections.Generic.List<DataModel.IHelpBigCategory> bigCategorys, System.Collections.Generic.IList<DataModel.IHelpSmallCategory>smallCategorys)
	{
		this.offset = 0;
		this.index = 0;

		// If both lists are non-null, the small branch runs last, so small mode and its content
		// replace the big ones.
		if(bigCategorys != null)
		{
			this.helpBigCategorys = bigCategorys;
			this.viewMode = HelpListScreen.ViewMode.Big;
			var bigContent = new HelpListBigContent( jitContent.transform);
			bigContent.Setup(helpBigCategorys, OnBigCellClick);
			this.jitContent.proto = bigContent;
		}

		if(smallCategorys != null)
		{
			// The IList is copied into the List type that HelpListSmallContent.Setup requires.
			this.helpSmallCategorys = new List<DataModel.IHelpSmallCategory>(smallCategorys);
			this.viewMode = HelpListScreen.ViewMode.Small;
			var smallContent = new HelpListSmallContent( jitContent.transform);
			smallContent.Setup(helpSmallCategorys, OnSmallCellClick);
			this.jitContent.proto = smallContent;
		}
	}

	/// <summary>
	/// HelpMenuScreen passes only the big list, and OnBigCellClick passes only a small list.
	/// </summary>
	public static void Show(System.Collections.Generic.List<DataModel.IHelpBigCategory> bigCategorys=null, System.Collections.Generic.IList<DataModel.IHelpSmallCategory>smallCategorys=null)
	{
		UISceneManager.Instance.AddScreen(
				"Prefabs/Help/HelpList", Daughters.CategoryEnum.Help,
			(GameObject go )=>{
			go.GetComponent<HelpListScreen>().SetUp(bigCategorys, smallCategorys);
		});
	}

	public void OnBigCellClick(DataModel.IHelpBigCategory bigCategory, int index )
	{
		// Remembered so that, after the pushed screen closes, OnShowing repopulates starting at
		// this row.
		this.index = index;
		var helpSmallCategorys = bigCategory.GetSmallCategoryList();
		Show(null, helpSmallCategorys);
	}

	public void OnSmallCellClick(DataModel.IHelpSmallCategory smallCategory, int index )
	{
		this.index = index;
		HelpDetailScreen.Show(smallCategory);
	}
}
