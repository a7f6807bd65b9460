/// <summary>
/// Settings of this build.
/// </summary>
public static class AppConfig
{
    /// <summary>
    /// This is static readonly rather than const, so its value is read at run time and not copied
    /// into the code that uses it.
    /// </summary>
    public static readonly bool IsReleaseBuild = false;

    public const string version = "1.0.0";

    public const string StoreUrl = "http://www.official-site.example/";

    public const int PartytrackAppId = 0;

    public const string PartytrackAppKey = "";

    public static GraphicsQualityController.GraphicsQuality GetDefaultGraphicsQuality()
    {
        return GraphicsQualityController.GraphicsQuality.Standard;
    }
}
