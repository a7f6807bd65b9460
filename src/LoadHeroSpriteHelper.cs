/*
 * Loads and fetches hero sprite textures; the bundle is derived from the graphic name, so Load and
 * Get with the same name resolve to the same path.
 */
using Daughters;
using System;
using UnityEngine;

public static class LoadHeroSpriteHelper
{
    public static void Load(string graphic, Action callback)
    {
        var path = GetBundlePath(graphic);
        LoadTextureHelper.Load(path, callback);
    }

    public static Texture2D Get(string graphic, CategoryEnum category)
    {
        var path = GetBundlePath(graphic);
        return LoadTextureHelper.Get(path, category);
    }
    private static string GetBundlePath(string graphic)
    {
        var assetBundle = DMUtility.HeroSpriteToAssetBundle(graphic);
        var graphicPath = DMUtility.AssetBundlePathOf(assetBundle, graphic);
        return graphicPath;
    }
}
