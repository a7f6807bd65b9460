/*
 * Rewrites NGUI widget depths down the hierarchy from this object. It runs at Start or from the
 * context menu.
 */
using UnityEngine;
using Sisters;

[AddComponentMenu("NGUI/AOE/Interaction/Auto Adjust Depth")]
public class UIAutoAdjustDepth : MonoBehaviour
{
	void Start()
	{
		AdjustDepths();
	}

	[ContextMenu("Execute")]
	public void AdjustDepths()
	{
		var widget = GetComponent<UIWidget>();
		// Falls back to depth 0 when this object has no widget of its own.
		int depth = 0;
		if (widget != null)
		{
			depth = widget.depth;
		}
		AdjustDepth(transform, depth);
	}

	private void AdjustDepth(Transform node, int depth)
	{
		var widget = node.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.depth = depth;
		}

		// Each child widget gets one more than the depth passed to this node. A child without a
		// widget passes the same depth on unchanged. So with root 5, a widget child gets 6, and a
		// widget under a widget-less child also gets 6.
		for (int i = 0; i < node.childCount; i++)
		{
			var child = node.GetChild(i);
			var childwidget = child.GetComponent<UIWidget>();
			if (childwidget != null)
			{
				AdjustDepth(node.GetChild(i), depth + 1);
			}
			else
			{
				AdjustDepth(node.GetChild(i), depth);
			}
		}
	}
}
