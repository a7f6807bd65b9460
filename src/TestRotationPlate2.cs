/*
 * Hooks the items of the child UICircularPlate. Whenever an item's index changes, the item is
 * renamed to its index and its widget depths are set from its distance to the middle of the plate.
 */
using UnityEngine;

public class TestRotationPlate2 : MonoBehaviour
{
    private UICircularPlate rp;

    private void Awake()
    {
        this.rp = transform.GetComponentInChildren<UICircularPlate>();
        this.rp.OnItemAdded += OnItemAdded;
    }

    private void OnItemAdded(UICircularListItem item)
    {
        item.onIndexChanged += OnItemIndexChanged;
    }

    private void OnItemIndexChanged(UICircularListItem item, int old)
    {
        UICircularList.IndexRange range = rp.Range;
        // For example, with NumItems 5 and range.min 10, Index 12 gives |2 - 2| = 0 and depth 8,
        // and Index 10 gives 2 and depth 4.
        int rankIndex = Mathf.Abs(rp.NumItems / 2 - (item.Index - range.min));
        item.transform.name = item.Index.ToString();
        NGUIToolsAOE.SetWidgetDepthsTo(item.transform, 8 - rankIndex * 2);
    }
}
