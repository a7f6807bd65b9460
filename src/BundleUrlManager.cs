using System.Collections.Generic;
using Sisters;

/// <summary>
/// The asset bundle files the server lists for this build, and where each is downloaded from.
/// </summary>
public static class BundleUrlManager
{
    private static List<AssetBundleFile> fileList;

    /// <summary>The platform whose bundles this build asks for.</summary>
    public static AssetBundlePlatformType AbPlatformType
    {
        get { return default(AssetBundlePlatformType); }
    }

    /// <summary>True once the list is set, even to none (scenes played on their own set none).</summary>
    public static bool HasFileList { get; private set; }

    public static void SetFileList(List<AssetBundleFile> files)
    {
        fileList = files ?? new List<AssetBundleFile>();
        HasFileList = true;
        Daughters.ResourceManagerImpl.BundleUrlOf = GetUrl;
    }

    public static string GetUrl(string fileName)
    {
        return ApiEndPoint.BundlePath + (int)AbPlatformType + "/" + fileName;
    }
}
