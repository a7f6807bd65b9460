using UnityEngine;

/// <summary>
/// Pages a scroll view: setting CenterAt centres the child at that index of the scroll view's centring grid.
/// </summary>
public class UIScrollViewSetPage : MonoBehaviour
{
    [SerializeField] private UIScrollView scrollView;
    private int centerAt;

    public int CenterAt
    {
        get { return centerAt; }
        set
        {
            centerAt = value;
            if (scrollView == null)
            {
                scrollView = GetComponent<UIScrollView>();
            }
            if (scrollView == null || scrollView.centerOnChild == null)
            {
                return;
            }
            Transform grid = scrollView.centerOnChild.transform;
            if (value >= 0 && value < grid.childCount)
            {
                scrollView.centerOnChild.CenterOn(grid.GetChild(value));
            }
        }
    }
}
