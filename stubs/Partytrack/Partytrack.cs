// Stand-in for the Partytrack attribution SDK: records the start, configuration and payments it is sent.
using System.Collections.Generic;

public static class Partytrack
{
    /// <summary>The configuration key under which the app's own user id is sent.</summary>
    public const string ClientID = "client_id";

    public static int AppId { get; private set; }

    public static string AppKey { get; private set; }

    public static bool Started { get; private set; }

    public static readonly Dictionary<string, string> Configuration = new Dictionary<string, string>();

    /// <summary>Every payment sent, as "item,quantity,currency,price".</summary>
    public static readonly List<string> Payments = new List<string>();

    public static void start(int appId, string appKey)
    {
        AppId = appId;
        AppKey = appKey;
        Started = true;
    }

    public static void setConfigure(string key, string value)
    {
        Configuration[key] = value;
    }

    public static void sendPayment(string itemName, int quantity, string currency, double price)
    {
        Payments.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", itemName, quantity, currency, price));
    }
}
