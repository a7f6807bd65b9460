using UnityEngine;

/// <summary>
/// The base of the scene controllers: the one of the loaded scene registers itself with Game.
/// </summary>
public class BaseCtrl : MonoBehaviour
{
    /// <summary>
    /// Makes this controller the active one; scenes played without the Opening scene before them get no Game.
    /// </summary>
    protected void AwakeCtrl()
    {
        if (Game.Instance != null)
        {
            Game.Instance.SetCtrl(this);
        }
    }
}
