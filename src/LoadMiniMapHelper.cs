/*
 * Loads a battle minimap texture together with the shared frame texture in one batch, then fetches
 * either one on request.
 */
using Daughters;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LoadMiniMapHelper
{
    public static void Load(int mapNo, Action callback)
    {
        var path = DMUtility.GetMiniMapTexturePath(mapNo);

        // バトルミニマップ背景
        string backgroundPath = "ui-minimap.unity3d|bg-frame-minimap";

        // Both are loaded in one batch, so the callback waits for the frame and the map texture.
        LoadTextureHelper.Load(new List<string>() { backgroundPath, path }, callback);
    }

    public static Texture2D Get(int mapNo, CategoryEnum category)
    {
        var path = DMUtility.GetMiniMapTexturePath(mapNo);
        if (!ResourceManager.ReserveIfContains(path))
        {
            return null;
        }
        return LoadTextureHelper.Get(path, category);
    }

    public static Texture2D GetFrame(CategoryEnum category)
    {
        // Uses the same path as backgroundPath in Load.
        if (!ResourceManager.ReserveIfContains("ui-minimap.unity3d|bg-frame-minimap"))
        {
            return null;
        }
        return LoadTextureHelper.Get("ui-minimap.unity3d|bg-frame-minimap", category);
    }
}
