/*
 * Shows a hero picture: the sprite name is mapped and converted to an asset bundle name, its
 * Texture2D is fetched, and the sprite name is stored as the key.
 */
using UnityEngine;

public class SecretBoxHero : MonoBehaviour
{
    [SerializeField]
    private UITextureAdvance texture;

    public void Setup(string heroSpriteName)
    {
        string bundleName = DMUtility.HeroSpriteToAssetBundle(heroSpriteName);
        bundleName = Utility.ConvAssetBundleName(bundleName, heroSpriteName, false);
        this.texture.mainTexture = ResourceManager.Get<Texture2D>(bundleName, Daughters.CategoryEnum.Default);
        this.texture.Key = heroSpriteName;
    }
}
