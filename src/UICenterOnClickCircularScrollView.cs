using UnityEngine;

/// <summary>
/// Attaching this script to a circular button item will make it so that when you click on it, the circular list will center on it.
/// </summary>
[AddComponentMenu("NGUI/AOE/Interaction/Center on Click Circular ScrollView")]
public class UICenterOnClickCircularScrollView : MonoBehaviour
{
    private UICircularScrollview scrollview;
    private UICircularListItem item;
    public bool UseAlphaHit = false;

    /// <summary>
    /// Throws if no UICircularScrollview is found among the parents. OnClick needs a
    /// UICircularListItem on this same object.
    /// </summary>
    public void Awake()
    {
        scrollview = Utility.FindInParents<UICircularScrollview>(transform);
        if (scrollview == null)
            throw new UnityEngine.UnityException("UICenterOnClickCircularPlate must be placed somewhere below an UICircularScrollview");
        item = GetComponent<UICircularListItem>();
    }

    void OnClick()
    {
        scrollview.CenterOn(item.Index);
    }
}
