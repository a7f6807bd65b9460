using UnityEngine;

/// <summary>
/// A sprite that the result screens show effects over, such as the window title.
/// </summary>
public class UIEffectSprite : UISprite
{
}
