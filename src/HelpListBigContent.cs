/*
 * Supplies big-category cells to the JIT list. The base class spawns the prefab at CellPrefabPath
 * under the list transform. CellAt here then binds the category at that index and the click
 * callback to the spawned cell.
 */
using System;
using System.Collections.Generic;

public class HelpListBigContent : HelpListContentBase
{
	List<DataModel.IHelpBigCategory> bigCategory;
	public Action<DataModel.IHelpBigCategory, int> callback;

	public HelpListBigContent( UnityEngine.Transform listTransform) : base( listTransform ){}
	public override string CellPrefabPath { get { return "Prefabs/Help/HelpBigCategoryCell"; }}
	/// <summary>
	/// Before Setup, Len is NullError (-1). Every index from 0 up then fails the base range check,
	/// so no cells are spawned.
	/// </summary>
	public override int Len { get { if(bigCategory == null) return NullError; return bigCategory.Count;}}
	
	public void Setup(List<DataModel.IHelpBigCategory> bigCategory, Action<DataModel.IHelpBigCategory, int> callback)
	{
		this.bigCategory = bigCategory;
		this.callback = callback;
	}
	
	protected override void CellAt (int index, UnityEngine.GameObject go)
	{
		var cell = go.GetComponent<HelpListBigCell>();
		cell.SetUp(bigCategory[index], index);
		// Assigned on every spawn, replacing whatever handler the spawned object carried before.
		cell.OnCellClicked = callback;
	}
}
