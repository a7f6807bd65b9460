// Stand-in for the UI toolkit: a texture holding many sprites, found by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] float mPixelSize = 1f;

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
        set { mSprites = value; }
    }

    public Texture texture
    {
        get { return material != null ? material.mainTexture : null; }
    }

    public float pixelSize
    {
        get { return mPixelSize; }
        set { mPixelSize = value; }
    }

    /// <summary>
    /// The sprite of that name, or null. A blank atlas (its asset is not here, so it holds no sprites) has a blank
    /// sprite of every name asked for.
    /// </summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        if (mSprites.Count == 0) return new UISpriteData { name = name };
        for (int i = 0; i < mSprites.Count; ++i)
        {
            UISpriteData s = mSprites[i];
            if (s != null && s.name == name) return s;
        }
        return null;
    }
}
