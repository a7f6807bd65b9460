/*
 * Loads a fixed set of three hero thumbnail atlases in one batch and fetches the atlas for a given
 * graphic. Get builds its path from that graphic's bundle name and returns null unless that atlas
 * is loaded.
 */
using Daughters;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LoadThumbnailHelper
{
    public static void Load(Action callback)
    {
        var paths = new List<string>()
        {
            "ui-hero-thumb00.unity3d|ui-hero-thumb00",
            "ui-hero-thumb01.unity3d|ui-hero-thumb01",
            "ui-hero-thumb90.unity3d|ui-hero-thumb90",
        };

        LoadAtlasHelper.Load(paths, callback);
    }

    public static UIAtlas Get(string graphic, CategoryEnum category)
    {
        var assetBundle = DMUtility.HeroThumbnailToAssetBundle(graphic, false);
        assetBundle = Utility.ConvAssetBundleName(assetBundle, assetBundle, true);
        return LoadAtlasHelper.Get(assetBundle, category);
    }
}
