namespace Daughters
{
    public static class Constants
    {
        /// <summary>Parts a resource path in an asset bundle's file name and the asset's name in it.</summary>
        public const string separatorAssetBundle = "|";

        public const string extensionAssetBundle = ".unity3d";
    }
}
