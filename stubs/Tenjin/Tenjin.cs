// Stand-in for the Tenjin attribution SDK: records the connections and transactions it is sent.
using System.Collections.Generic;

public class Tenjin
{
    private static readonly Dictionary<string, Tenjin> instances = new Dictionary<string, Tenjin>();

    /// <summary>Every transaction sent, as "product,currency,quantity,unitPrice".</summary>
    public readonly List<string> Transactions = new List<string>();

    public string ApiKey { get; private set; }

    public int ConnectCount { get; private set; }

    private Tenjin(string apiKey)
    {
        ApiKey = apiKey;
    }

    /// <summary>The one instance for an API key, made on first use.</summary>
    public static Tenjin getInstance(string apiKey)
    {
        Tenjin tenjin;
        if (!instances.TryGetValue(apiKey, out tenjin))
        {
            tenjin = new Tenjin(apiKey);
            instances.Add(apiKey, tenjin);
        }
        return tenjin;
    }

    public void Connect()
    {
        ConnectCount++;
    }

    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice)
    {
        Transactions.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", productId, currencyCode, quantity, unitPrice));
    }
}
