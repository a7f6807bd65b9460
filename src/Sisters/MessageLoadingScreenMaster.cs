/*
 * Loads message_loading_screen_m into immutable objects, each row an id and a dictionary key. The
 * DicKey property returns the key passed through Localizer.Translate, while the dic_key field and
 * ToString keep the raw key.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    
    public class MessageLoadingScreenMaster
    {
        private const string SELECT_STMT = "SELECT id, dic_key FROM message_loading_screen_m";
        
        public readonly int id;
        
        public readonly string dic_key;
        
        public MessageLoadingScreenMaster(
                int id, 
                string dic_key)
        {
            this.id = id;
            this.dic_key = dic_key;
        }
        
        /// <summary>
        /// This is an iterator method, so no SQL runs until enumeration starts.
        /// </summary>
        public static IEnumerable<MessageLoadingScreenMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // if clause is empty, execute as no parameter query.
                if (whereClause != string.Empty)
                {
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
                        // dic_key is read with GetString and no IsDBNull check, so the column is
                        // expected to be non-null.
                        yield return new MessageLoadingScreenMaster(
                            reader.GetInt32(0),
                            reader.GetString(1));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "MessageLoadingScreenMaster" 
                + "(id="
                + id
                + ", dic_key="
                + dic_key
                + ")";
        }

        /// <summary>
        /// This returns the translated text rather than the stored key, and Translate runs again on
        /// every access.
        /// </summary>
        public string DicKey { get { return Localizer.Translate(dic_key); } }
    }
}
