/*
 * A list slot that holds an index and tells a listener whenever the index is reassigned.
 */
using UnityEngine;

/// <summary>
/// リスト要素。
/// </summary>
[AddComponentMenu("NGUI/AOE/Interaction/Circular List Item")]
public class UICircularListItem : MonoBehaviour
{
	public OnIndexChanged onIndexChanged;

	/// <summary>
	/// -1 marks an unassigned slot. RefreshItem stays silent until a non-negative index is set.
	/// </summary>
	protected int index = -1;

	public int Index
	{
		get { return index; }
		set
		{
			// Setting the same index again does not refresh. Call RefreshItem directly to force
			// the callback.
			if (value != index)
			{
				index = value;
				RefreshItem();
			}
		}
	}
	
	/// <summary>
	/// アイテムをリフレッシュ
	/// </summary>
	public void RefreshItem()
	{
		if (index >= 0 && onIndexChanged != null)
		{
			onIndexChanged(this, index);
		}
	}

	public delegate void OnIndexChanged(UICircularListItem item, int old);
}
