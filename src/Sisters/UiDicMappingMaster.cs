/*
 * Loads ui_key and dic_key string pairs from ui_dic_mapping_m. LoadAll streams them from the given
 * connection, and DicKey returns the translation of dic_key rather than the key itself.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of ui_dic_mapping_m.
    /// </summary>
    public class UiDicMappingMaster
    {
        private const string SELECT_STMT = "SELECT ui_key, dic_key FROM ui_dic_mapping_m";

        public readonly string ui_key;

        public readonly string dic_key;

        public UiDicMappingMaster(
                string ui_key,
                string dic_key)
        {
            this.ui_key = ui_key;
            this.dic_key = dic_key;
        }

        public static IEnumerable<UiDicMappingMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != string.Empty)
                {
                    // Any non-empty whereClause is appended after " WHERE ". The empty default
                    // returns every mapping.
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }

                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Both columns go through IsDBNull, so either key may be null.
                        yield return new UiDicMappingMaster(
                            reader.IsDBNull(0) ? null : reader.GetString(0),
                            reader.IsDBNull(1) ? null : reader.GetString(1));
                    }
                }
            }
        }

        /// <summary>
        /// Returns translated text, not a key, translated again on each read. The raw key stays in
        /// dic_key.
        /// </summary>
        public string DicKey { get { return Localizer.Translate(this.dic_key); } }

        public override string ToString()
        {
            return "UiDicMappingMaster(ui_key=" + ui_key + ", dic_key=" + dic_key + ")";
        }
    }
}
