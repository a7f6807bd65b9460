/*
 * Shows one icon from the given atlas with a text label beside it.
 */
using UnityEngine;
using Sisters;

public class HeroSpentCell : MonoBehaviour
{
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel text;

    public void Setup(UIAtlas atlas,  string sicon, string swd) 
    {
        icon.atlas = atlas;
        icon.spriteName = sicon;
        text.text= swd;
    }
}
