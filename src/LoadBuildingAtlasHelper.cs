/*
 * Loads and fetches building atlases, either the shared common atlas or the atlas for one
 * civilization. Load and Get build the path the same way, so Get finds what a Load with the same
 * argument requested.
 */
using Daughters;
using System;
using UnityEngine;

public static class LoadBuildingAtlasHelper
{
    public static void Load(bool isCommon, Action callback)
    {
        if (isCommon)
        {
            LoadAtlasHelper.Load(Utility.ConvAssetBundleName("ui-civilization-common", "buildings-common", true), callback);
        }
        else
        {
            // Read on every call, so if the player's civilization changes between Load and Get,
            // Get looks for a different atlas.
            var id = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
            Load(id, callback);
        }
    }

    public static void Load(int civilizationId, Action callback)
    {
        var assetBundle = DMUtility.GetBuildingAssetBundleName(civilizationId);
        var assetName = DMUtility.GetBuildingAtlasName(civilizationId);
        // Both the bundle name and the asset name come from the civilization id.
        var path = DMUtility.AssetBundlePathOf(assetBundle, assetName);
        LoadAtlasHelper.Load(path, callback);
    }

    public static UIAtlas Get(bool isCommon, CategoryEnum category)
    {
        if (isCommon)
        {
            return LoadAtlasHelper.Get(Utility.ConvAssetBundleName("ui-civilization-common", "buildings-common", true), category);
        }
        else
        {
            var id = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
            return Get(id, category);
        }
    }

    public static UIAtlas Get(int civilizationId, CategoryEnum category)
    {
        var assetBundle = DMUtility.GetBuildingAssetBundleName(civilizationId);
        var assetName = DMUtility.GetBuildingAtlasName(civilizationId);
        var path = DMUtility.AssetBundlePathOf(assetBundle, assetName);
        return LoadAtlasHelper.Get(path, category);
    }
}
