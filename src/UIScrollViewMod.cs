using UnityEngine;

/// <summary>
/// The scroll view the paged screens and the comment lists are built on.
/// </summary>
public class UIScrollViewMod : UIScrollView
{
}
