using UnityEngine;

/// <summary>
/// A clipping panel placed by the screens' prefabs where the scroll views and history lists are clipped.
/// </summary>
public class UIPanelMod : UIPanel
{
}
