/*
 * Gives the device's facts as strings, each read anew from Environment or CultureInfo on every
 * get.
 */
using System;
using System.Globalization;

/// <summary>
/// What the device tells about itself.
/// </summary>
public static class DeviceConfig
{
    public static string OSVersion
    {
        get { return Environment.OSVersion.ToString(); }
    }

    public static string LocaleIdentifier
    {
        // Hyphens become underscores: a culture named en-US gives en_US.
        get { return CultureInfo.CurrentCulture.Name.Replace('-', '_'); }
    }

    public static string DeviceIdentifer
    {
        get { return Environment.MachineName; }
    }

    public static string DeviceModel
    {
        get { return Environment.OSVersion.Platform.ToString(); }
    }
}
