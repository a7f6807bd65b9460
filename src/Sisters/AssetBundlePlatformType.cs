namespace Sisters
{
    /// <summary>
    /// Declares no named values, so its only values come from casts or the default zero.
    /// </summary>
    public enum AssetBundlePlatformType
    {

    }
}
