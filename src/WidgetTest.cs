/*
 * Reads an NGUI widget's corners, sides and bounds at Start, and offers two helpers that build a
 * Bounds from corners or from size and pivot.
 */
using UnityEngine;
using System.Collections;

public class WidgetTest : MonoBehaviour {
	[SerializeField]
	private UIWidget widget;

	void OnEnable () {
	}

	void Awake() {
	}

	IEnumerator Start () {
		Vector3[] corners = widget.localCorners;
		Vector3[] wcorners = widget.worldCorners;

		Vector3[] sides = widget.GetSides(transform.parent);
		Bounds bounds = widget.CalculateBounds(transform.parent);

		Bounds bnd = CalculateBounds2D(widget);

		UIPanel panel = transform.parent.GetComponent<UIPanel>();
		Vector3[] pnlSides = panel.GetSides(transform.parent);
		Vector3[] lc = panel.localCorners;

		yield return null;
	}

	static public Bounds CornersToBounds(Vector3[] corners) {
		Vector3 min = corners[1];
		Vector3 max = corners[3];
		
		// Takes index 1 as top-left and 3 as bottom-right, so min.y minus max.y is the positive
		// height.
		return new Bounds((min + max) * 0.5f, new Vector3(max.x - min.x, min.y - max.y, 0f));
	}
	static public Bounds CalculateBounds2D (UIWidget widget) {
		Vector2 po = widget.pivotOffset;
		float w = widget.width;
		float h = widget.height;
		// Pivot offset (0.5, 0.5) on a 100 by 40 widget spans -50..50 by -20..20, centring on the
		// widget's origin.
		float x0 = -po.x * w;
		float y0 = -po.y * h;
		float x1 = x0 + w;
		float y1 = y0 + h;
		Transform widTrans = widget.cachedTransform;
		Vector3 center = widTrans.TransformPoint((x0+x1)*0.5f, (y0+y1)*0.5f, 0f);
		// The centre goes to world space and back into the parent's space; the size stays the
		// unscaled width and height.
		return new Bounds(widTrans.parent.worldToLocalMatrix.MultiplyPoint3x4(center), new Vector3(w, h));
	}
}
