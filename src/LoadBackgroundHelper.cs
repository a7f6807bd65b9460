/*
 * Loads and fetches civilization background textures. Each overload turns its key (a graphic name,
 * a civilization id or a civilization object) into a path in the same background bundle and passes
 * it to LoadTextureHelper. Load and Get with equal keys therefore use the same path. Get logs an
 * error and returns null when the texture was not loaded first.
 */
using Daughters;
using DataModel;
using System;
using UnityEngine;

/// <summary>
/// 背景テクスチャの読み込み
/// </summary>
public static class LoadBackgroundHelper
{
    /// <summary>
    /// 文明名を指定して背景画像読み込み
    /// </summary>
    public static void Load(string graphic, Action callback)
    {
        var path = GetBundlePath(graphic);
        LoadTextureHelper.Load(path, callback);
    }

    /// <summary>
    /// 文明IDを指定して読み込み
    /// </summary>
    public static void Load(int civilizationId, Action callback)
    {
        var path = GetBundlePath(civilizationId);
        LoadTextureHelper.Load(path, callback);
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    public static void Load(ICivilization civilization, Action callback)
    {
        var path = GetBundlePath(civilization);
        LoadTextureHelper.Load(path, callback);
    }

    /// <summary>
    /// 文明名を指定して取得
    /// 事前にLoad()を呼ぶ必要がある
    /// </summary>
    public static Texture2D Get(string graphic, CategoryEnum category)
    {
        var path = GetBundlePath(graphic);
        return LoadTextureHelper.Get(path, category);
    }

    /// <summary>
    /// 文明IDを指定して取得
    /// 事前にLoad()を呼ぶ必要がある
    /// </summary>
    public static Texture2D Get(int civilizationId, CategoryEnum category)
    {
        var path = GetBundlePath(civilizationId);
        return LoadTextureHelper.Get(path, category);
    }

    /// <summary>
    /// 文明を指定して取得
    /// 事前にLoad()を呼ぶ必要がある
    /// </summary>
    public static Texture2D Get(ICivilization civilization, CategoryEnum category)
    {
        var path = GetBundlePath(civilization);
        return LoadTextureHelper.Get(path, category);
    }

    /// <summary>
    /// バアンドル名取得
    /// </summary>
    private static string GetBundlePath(int civilizationId)
    {
        var name = DMUtility.CivilizationIdToBackgroundName(civilizationId);
        return GetBundlePath(name);
    }

    /// <summary>
    /// バンドル名取得
    /// </summary>
    private static string GetBundlePath(ICivilization civilization)
    {
        var name = DMUtility.CivilizationToBackgroundName(civilization);
        return GetBundlePath(name);
    }

    /// <summary>
    /// 画像名からバンドル名を取得
    /// </summary>
    private static string GetBundlePath(string graphic)
    {
        // Every background shares this one bundle, and only the asset name varies.
        var assetBundleName = "ui-background.unity3d";
        var graphicPath = DMUtility.AssetBundlePathOf(assetBundleName, graphic);
        return graphicPath;
    }
}
