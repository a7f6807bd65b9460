/*
 * Passes press and drag events from a list item up to the nearest parent UICircularList.
 */
using UnityEngine;

[AddComponentMenu("NGUI/AOE/Interaction/Drag Circular List Item")]


public class UIDragCircularListItem : MonoBehaviour
{
	private UICircularList list;

	public void Awake()
	{
		list = Utility.FindInParents<UICircularList>(transform);
		// Awake throws if no parent list exists, so the item must sit under one.
		if (list == null) throw new UnityException("UIDragCircularListItem couldn't find a parent list");
	}
	
	void OnPress(bool pressed)
	{
		if (list && enabled && NGUITools.GetActive(gameObject))
		{
			list.Press(pressed);
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		// Drag forwards no delta. The list only learns that a drag happened.
		if (list && NGUITools.GetActive(this) )
		{
			list.Drag();
		}
	}
}
