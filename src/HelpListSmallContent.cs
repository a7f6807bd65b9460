/*
 * Small-category counterpart of HelpListBigContent. The base spawns the small-category cell
 * prefab, and CellAt binds the category at that index and the click handler. Len is NullError
 * until Setup is called, so no cells are spawned before then.
 */
using System;
using System.Collections.Generic;

public class HelpListSmallContent : HelpListContentBase
{
	List<DataModel.IHelpSmallCategory> smallCategory;
	public Action<DataModel.IHelpSmallCategory, int> callback;

	public HelpListSmallContent( UnityEngine.Transform listTransform) : base( listTransform ){}
	public override string CellPrefabPath { get { return "Prefabs/Help/HelpSmallCategoryCell"; }}
	public override int Len { get{ if(smallCategory == null ) return NullError; return smallCategory.Count;}}
	
	public void Setup(List<DataModel.IHelpSmallCategory> smallCategory, Action<DataModel.IHelpSmallCategory, int> callback)
	{
		this.smallCategory = smallCategory;
		this.callback = callback;
	}
	
	protected override void CellAt (int index, UnityEngine.GameObject go)
	{
		var cell = go.GetComponent<HelpListSmallCell>();
		// Cells are given the same list and index the screen uses, so the index passed back on
		// click refers to this list.
		cell.SetUp(smallCategory[index], index);
		cell.OnCellClicked = callback;
	}
}
