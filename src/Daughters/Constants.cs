namespace Daughters
{
    public static class Constants
    {
        /// <summary>Parts a resource path in an asset bundle's file name and the asset's name in it.</summary>
        public const string separatorAssetBundle = "|";

        public const string extensionAssetBundle = ".unity3d";

        /// <summary>Put in front of a bundle's name in the keys the resource manager's load callbacks report; they report the name as given.</summary>
        public const string prefixAssetBundle = "";
    }
}
