/*
 * Splits widthDef's width among the items in proportion to the widths they had at Awake, and lays
 * them out left to right from local x = 0.
 */
using UnityEngine;

public class UIProRataGrid : MonoBehaviour {

	[SerializeField] private UIWidget widthDef;
	[SerializeField] private UIWidget[] items;

	[SerializeField] private int sizeAdjustment = 0;

	private float[] weights;
	private float totalWeight;

	void Awake()
	{
		totalWeight = 0.0f;

		weights = new float[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			float width = items[i].width;

			weights[i] = width;

			totalWeight += width;
		}
	}

	// Use this for initialization
	void Start () {
		Reposition();
	}

	[ContextMenu("Execute")]
	void Reposition()
	{
		float width = widthDef.width;

		float currentW = 0.0f;

		for (int i = 0; i < items.Length; i++)
		{
			UIWidget widget = items[i];

			// Example: starting widths 100 and 300 with widthDef 200 give shares of 50 and 150, so
			// the second item sits at x = 50. sizeAdjustment comes off each width, but positions
			// advance by the full share.
			float itemW = width * weights[i] / totalWeight;

			widget.width = (int)itemW - sizeAdjustment;

			Vector3 position = widget.transform.localPosition;
			widget.transform.localPosition = new Vector3(currentW, position.y, position.z);

			currentW += itemW;
		}
	}
}
