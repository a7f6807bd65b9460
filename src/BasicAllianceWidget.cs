using UnityEngine;

/// <summary>
/// The base of the alliance screens: each has the background texture the screen sets when it is shown.
/// </summary>
public class BasicAllianceWidget : UISceneNode
{
    [SerializeField] public UITexture textureBG;
}
