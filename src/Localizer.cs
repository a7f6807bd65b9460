using System.Collections.Generic;
using System.Data;
using Sisters;

/// <summary>
/// Turns the dictionary keys that the master tables and the UI hold into the text of the chosen
/// language, read from the dictionary table of the master database.
/// </summary>
public static class Localizer
{
    private const string SELECT_STMT = "SELECT dic_key, text FROM dictionary_m WHERE language = @language";

    private static Dictionary<string, string> texts = new Dictionary<string, string>();

    /// <summary>
    /// Reads every entry of the language at once; the connection is not kept.
    /// </summary>
    public static void Initialize(IDbConnection conn, LanguageCode lang)
    {
        var loaded = new Dictionary<string, string>();
        using (IDbCommand command = conn.CreateCommand())
        {
            command.CommandText = SELECT_STMT;
            IDbDataParameter language = command.CreateParameter();
            language.ParameterName = "@language";
            language.Value = (int)lang;
            command.Parameters.Add(language);

            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    loaded[reader.GetString(0)] = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
                }
            }
        }
        texts = loaded;
    }

    /// <summary>
    /// A key with no entry comes back as it is, so a label never turns empty
    /// (DMUtility.GetDicMappedString falls back here for that reason).
    /// </summary>
    public static string Translate(string key)
    {
        string text;
        if (key != null && texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
