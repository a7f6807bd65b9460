/*
 * Lays out this widget's child transforms along one axis inside the widget's own bounds.
 * Reposition sorts the children and picks a start point for the alignment. It then places each
 * child by its widget bounds and advances a cursor by the child's size plus padding, and runs the
 * OnReposition delegates at the end. Layout runs on enable, on the first LateUpdate, and whenever
 * the widget's onChange fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/AOE/UI/Smart Grid")]
[ExecuteInEditMode]
public class UISmartGrid : UIWidget {

	public enum ItemSizeType {

		Fixed,
		Dynamic
	}

	public enum AlignementType {

		LeftOrTop,
		Center,
		RightOrBottom,
		Equipartition
	}

	public enum DirectionType {

		Horizontal,
		Vertical
	}

	public enum VAlignementType {

		Top,
		Center,
		Bottom
	}

	#region Public API

	public ItemSizeType ItemSize = ItemSizeType.Dynamic;
	public AlignementType Alignement = AlignementType.Center;
	public VAlignementType VAlignement = VAlignementType.Center;
	public DirectionType Direction = DirectionType.Horizontal;

	public Vector2 Padding = Vector2.zero;
	public Vector2 EqualPadding = Vector2.zero;

	public List<EventDelegate> OnReposition;

	public bool ConsiderInactive = false;

	[SerializeField]
	bool m_padFirst = false;

	[SerializeField]
	bool m_padFirstLast = true;

	public UIGrid.Sorting sorting = UIGrid.Sorting.None;

	/// <summary>
	/// Used when sorting is None or any mode not listed in Reposition; the default still sorts by
	/// name, so a subclass overrides it to keep another order.
	/// </summary>
	protected virtual void Sort(List<Transform> list)
	{
		list.Sort(UIGrid.SortByName);
	}

	[ContextMenu("Execute")]
	public void Reposition()
	{		
		Bounds b = CalculateBounds();

		float currentPos = 0.0f;

		List<Transform> children = Utility.GetChildren(transform, ConsiderInactive);

		if (sorting == UIGrid.Sorting.Alphabetic)
		{
			children.Sort(UIGrid.SortByName);
		}
		else if (sorting == UIGrid.Sorting.Horizontal)
		{
			children.Sort(UIGrid.SortHorizontal);
		}
		else if (sorting == UIGrid.Sorting.Vertical)
		{
			children.Sort(UIGrid.SortVertical);
		}
		else
		{
			Sort(children);
		}
			
		// Center and Equipartition need the sizes of all children to find their start; the other
		// two alignments start from an edge.
		if(Alignement == AlignementType.Center || Alignement == AlignementType.Equipartition)
		{
			currentPos = CalcStartPosition(b, children);
		}
		else
		{
			currentPos = CalcStartPosition(b);
		}

		for (int i = 0; i < children.Count; i++)
		{	
			Transform child = children[i];

			Bounds childB = NGUIMath.CalculateRelativeWidgetBounds(child, ConsiderInactive);

			Vector3 localPosition = Vector3.zero;

			if (ItemSize == ItemSizeType.Fixed)
			{
				ResizeItem(child);
			}

			if (Direction == DirectionType.Horizontal)
			{
				switch (Alignement)
				{
				case AlignementType.LeftOrTop:
				case AlignementType.Center:
				case AlignementType.Equipartition:
					// Subtracting the child's bounds offset puts its left edge on the cursor, or
					// its right edge for RightOrBottom.
					localPosition.x = currentPos - (childB.center.x - childB.extents.x);
					break;
				case AlignementType.RightOrBottom:
					localPosition.x = currentPos - (childB.center.x + childB.extents.x);
					break;
				}

				switch (VAlignement)
				{
				// Across the main axis, the child's top edge, centre or bottom edge is lined up
				// with the grid's.
				case VAlignementType.Top:
					localPosition.y = b.center.y + b.extents.y - childB.extents.y - childB.center.y;
					break;
				case VAlignementType.Center:
					localPosition.y = b.center.y - childB.center.y;
					break;
				case VAlignementType.Bottom:
					localPosition.y = b.center.y - b.extents.y + childB.extents.y - childB.center.y;
					break;				
				}
			}
			else
			{
				switch (Alignement)
				{
				case AlignementType.LeftOrTop:
				case AlignementType.Center:
				case AlignementType.Equipartition:
					// Vertically, the child's top edge lands on the cursor, or its bottom edge for
					// RightOrBottom.
					localPosition.y = currentPos - (childB.center.y + childB.extents.y);
					break;
				case AlignementType.RightOrBottom:
					localPosition.y = currentPos - (childB.center.y - childB.extents.y);
					break;
				}

				switch (VAlignement)
				{
				// In vertical layouts Top aligns children to the grid's left edge and Bottom to
				// its right edge.
				case VAlignementType.Top:
					localPosition.x = b.center.x - b.extents.x + childB.extents.x - childB.center.x;
					break;
				case VAlignementType.Center:
					localPosition.x = b.center.x - childB.center.x;
					break;
				case VAlignementType.Bottom:
					localPosition.x = b.center.x + b.extents.x - childB.extents.x - childB.center.x;
					break;				
				}
			}

			UpdateLocalOffset(ref currentPos, childB.extents);

			child.localPosition = localPosition;
		}

		EventDelegate.Execute(OnReposition);
	}

	/// <summary>
	/// Sums child sizes (negative for horizontal, positive for vertical) plus Padding between items
	/// for Center, and starts half that total away from the centre. Equipartition divides the
	/// leftover space into EqualPadding: over n + 1 gaps when m_padFirstLast is set, otherwise n -
	/// 1. Example: width 400 with two 100-wide children and n + 1 gaps gives a gap of 66.7 and a
	/// start of -133.3, so the items span -133.3 to -33.3 and 33.3 to 133.3.
	/// </summary>
	float CalcStartPosition(Bounds bounds, List<Transform> children)
	{
		float startPos = 0.0f;

		if (Direction == DirectionType.Horizontal)
		{
			startPos = bounds.center.x;
		}
		else
		{
			startPos = bounds.center.y;
		}

		int childrenCount = children.Count;
		float offset = 0.0f;
		for(int i = 0; i < childrenCount; ++i)
		{
			Transform child = children[i];

			Bounds childB = NGUIMath.CalculateRelativeWidgetBounds(child, ConsiderInactive);

			if (Direction == DirectionType.Horizontal)
			{
				offset -= childB.size.x;
			}
			else
			{
				offset += childB.size.y;
			}

			if(i > 0 && Alignement == AlignementType.Center)
			{
				if(Direction == DirectionType.Horizontal)
				{
					offset -= Padding.x;
				}
				else
				{
					offset += Padding.y;
				}
			}
		}

		// With one child or none, Equipartition is simply centred.
		if (Alignement != AlignementType.Equipartition || childrenCount <= 1)
		{
			return startPos + (offset / 2.0f);
		}
		else
		{
			EqualPadding = Vector2.zero;
			int ppp = m_padFirstLast ? 1 : -1;

			if (Direction == DirectionType.Horizontal)
			{
				// An overfull row clamps the gap to 0 instead of making it negative.
				EqualPadding.x = Mathf.Max(((bounds.extents.x * 2.0f) - Mathf.Abs(offset))/(childrenCount + ppp), 0.0f);
				return startPos + (offset / 2.0f - EqualPadding.x * (childrenCount - 1) / 2.0f);
			}
			else
			{
				EqualPadding.y = Mathf.Max(((bounds.extents.y * 2.0f) - Mathf.Abs(offset))/(childrenCount + ppp), 0.0f);
				return startPos + (offset / 2.0f + EqualPadding.y * (childrenCount - 1) / 2.0f);
			}
		}
	}

	/*
	 * Calcul valable pour les Alignements de type Left, Right, Top et Bottom seulement
	 */
	float CalcStartPosition(Bounds bounds)
	{
		float startPos = 0.0f;

		float pp = 0.0f;

		// m_padFirst leaves one Padding gap between the edge and the first item; this overload
		// returns 0 for Center and Equipartition, which never call it.
		if (m_padFirst)
		{
			if (Direction == DirectionType.Horizontal)
			{
				pp = Padding.x;
			}
			else
			{
				pp = Padding.y;
			}
		}

		if (Direction == DirectionType.Horizontal)
		{
			switch(Alignement)
			{
			case AlignementType.LeftOrTop:
				startPos = bounds.center.x - bounds.extents.x + pp;
				break;
			case AlignementType.RightOrBottom:
				startPos = bounds.center.x + bounds.extents.x - pp;
				break;
			}
		}
		else
		{
			switch(Alignement)
			{
			case AlignementType.LeftOrTop:
				startPos = bounds.center.y + bounds.extents.y - pp;
				break;
			case AlignementType.RightOrBottom:
				startPos = bounds.center.y - bounds.extents.y + pp;
				break;
			}
		}

		return startPos;
	}

	#endregion

	/// <summary>
	/// Forces one Reposition on the first LateUpdate.
	/// </summary>
	bool needUpdate = true;

	void LateUpdate ()
	{
		if(needUpdate)
		{
			Reposition();
			needUpdate = false;
		}
	}

    [SerializeField]
    Vector2 m_fixedItemSize = Vector2.zero;

	/// <summary>
	/// Used only with Fixed item size. Children without a UIWidget are left unchanged, and a fixed
	/// width or height that is not positive throws, stopping the layout.
	/// </summary>
	void ResizeItem(Transform item)
	{
		UIWidget w = item.GetComponent<UIWidget>();

		if(w)
		{
			if(m_fixedItemSize.x > 0)
			{
                w.width = Mathf.RoundToInt(m_fixedItemSize.x);
			}
			else
			{
				throw new UnityException("Please set a width for fixed item size");
			}

			if(m_fixedItemSize.y > 0)
			{
                w.height = Mathf.RoundToInt(m_fixedItemSize.y);
			}
			else
			{
				throw new UnityException("Please set a height for fixed item size");
			}
		}
	}

	void UpdateLocalOffset(ref float localOffset, Vector3 extents)
	{
		float offset = 0;

		float hPadding = Padding.x;
		float vPadding = Padding.y;

		// Equipartition replaces Padding with the gap computed in CalcStartPosition.
		if(Alignement == AlignementType.Equipartition)
		{
			hPadding = EqualPadding.x;
			vPadding = EqualPadding.y;
		}

		if(ItemSize == ItemSizeType.Dynamic)
		{
			if(Direction == DirectionType.Horizontal)
			{
				offset = extents.x * 2.0f + hPadding;
			}
			else
			{
				offset = extents.y * 2.0f + vPadding;
			}
		}
		else
		{
			// Fixed mode advances by m_fixedItemSize rather than by the child's measured bounds.
			if(Direction == DirectionType.Horizontal)
			{
				offset = m_fixedItemSize.x + hPadding;
			}
			else
			{
				offset = m_fixedItemSize.y + vPadding;
			}
		}

		// The cursor moves right for horizontal layouts and down for vertical ones, except with
		// RightOrBottom, which moves the other way.
		switch (Alignement)
		{
		case AlignementType.LeftOrTop:
			if(Direction == DirectionType.Horizontal)
			{
				localOffset += offset;
			}
			else
			{
				localOffset -= offset;
			}
			break;
		case AlignementType.RightOrBottom:
			if(Direction == DirectionType.Horizontal)
			{
				localOffset -= offset;
			}
			else
			{
				localOffset += offset;
			}
			break;
		case AlignementType.Center:
		case AlignementType.Equipartition:
			if(Direction == DirectionType.Horizontal)
			{
				localOffset += offset;
			}
			else
			{
				localOffset -= offset;
			}
			break;
		}
	}

	void Awake()
	{
		// Any widget change triggers a full relayout.
		onChange = () => {

			Reposition();
		};
	}

	void OnEnable()
	{
		Reposition();
	}
}
