using UnityEngine;

/// <summary>
/// Shows a value and, when it changes, the value after the change with an arrow pointing up or down.
/// </summary>
public class StatusChangeCtrl : MonoBehaviour
{
    [SerializeField]
    private UILabel beforeLabel;
    [SerializeField]
    private UILabel afterLabel;
    [SerializeField]
    private GameObject upArrow;
    [SerializeField]
    private GameObject downArrow;

    /// <param name="compare">before.CompareTo(after): below 0 the value rises, above 0 it falls.</param>
    /// <param name="showArrow">true: the arrow of the change is shown.</param>
    /// <param name="reverse">true: the arrow points the other way (a fall is shown as a gain).</param>
    public void Setup(string before, string after, int compare, bool showArrow, bool reverse)
    {
        this.beforeLabel.text = before;
        bool hasAfter = after != null;
        this.afterLabel.gameObject.SetActive(hasAfter);
        if (hasAfter)
        {
            this.afterLabel.text = after;
        }
        int direction = reverse ? compare : -compare;
        this.upArrow.SetActive(hasAfter && showArrow && direction > 0);
        this.downArrow.SetActive(hasAfter && showArrow && direction < 0);
    }
}
