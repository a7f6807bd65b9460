using UnityEngine;

/// <summary>
/// The scroll view the hero cover flow is dragged with.
/// </summary>
public class UICircularScrollViewMod : UIScrollView
{
}
