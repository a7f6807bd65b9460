/*
 * Loads id and message pairs from top_message_m. LoadAll streams them from the given connection
 * one row at a time, and Message gives the translated text of the stored key.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of top_message_m.
    /// </summary>
    public class TopMessageMaster
    {
        private const string SELECT_STMT = "SELECT id, message FROM top_message_m";

        public readonly int id;

        public readonly string message;

        public TopMessageMaster(
                int id,
                string message)
        {
            this.id = id;
            this.message = message;
        }

        public static IEnumerable<TopMessageMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != string.Empty)
                {
                    // The condition follows " WHERE " when whereClause is non-empty. The empty
                    // default reads every message.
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
                        yield return new TopMessageMaster(
                            reader.GetInt32(0),
                            reader.IsDBNull(1) ? null : reader.GetString(1));
                    }
                }
            }
        }

        /// <summary>
        /// message keeps the raw key and may be null when the column is NULL. This property
        /// translates it on each read, while ToString prints the raw key.
        /// </summary>
        public string Message { get { return Localizer.Translate(this.message); } }

        public override string ToString()
        {
            return "TopMessageMaster(id=" + id + ", message=" + message + ")";
        }
    }
}
