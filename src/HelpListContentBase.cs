/*
 * Shared base for the help lists. CellAt(int) checks the index against Len, spawns the subclass's
 * prefab under ListTransform and lets the subclass bind it. Retire unspawns a cell's game object.
 */
using UnityEngine;

public abstract class HelpListContentBase : JITContentProtocol {
	/// <summary>
	/// Returned by subclass Len when no data has been set.
	/// </summary>
	protected const int NullError = -1;
	public abstract string CellPrefabPath{get;}
	protected UnityEngine.Transform ListTransform {get; private set;}

	public HelpListContentBase( UnityEngine.Transform listTransform )
	{
		this.ListTransform = listTransform;
	}

	public override int Len { get { return 0; } }
	public override void Retire (UIWidget cell)
	{
		ResourceManager.Unspawn( cell.gameObject );
	}

	public override UIWidget CellAt (int index)
	{
		// Indexes outside 0 to Len-1 give null; with Len 4, only indexes 0 to 3 spawn a cell.
		if( -1 >= index || Len <= index ) return null;

		var cell = ResourceManager.Spawn( this.CellPrefabPath , ListTransform, Daughters.CategoryEnum.Help);
		this.CellAt(index, cell);
		return cell.GetComponent<UIWidget>();
	}
	protected abstract void CellAt(int index, GameObject cell);
}
