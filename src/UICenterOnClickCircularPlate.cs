/*
 * Centers the circular plate on this item's index when the item is tapped. UseAlphaHit chooses
 * whether the plain click or the alpha hit-test callback does the centering.
 */
using UnityEngine;

[AddComponentMenu("NGUI/AOE/Interaction/Center on Click Circular Plate")]
public class UICenterOnClickCircularPlate : MonoBehaviour, IHitAlphaTest
{
    private UICircularPlate plate;

    private UICircularListItem item;

	public bool UseAlphaHit;

    public void Awake()
    {
        // Takes the first UICircularPlate found in the scene, not one looked up through this
        // item's parents.
        plate = FindObjectOfType<UICircularPlate>();
        item = this.GetComponent<UICircularListItem>();
    }

    void OnClick() {
        // Only one of the two paths fires for a given UseAlphaHit value.
        if (!UseAlphaHit)
        {
            plate.CenterOn(item.Index, false);
        }
    }

    #region IHitAlphaTest implementation
    public void OnAlphaHit ()
    {
         if (UseAlphaHit)
        {
            plate.CenterOn(item.Index, false);
        }
    }
    #endregion
}
