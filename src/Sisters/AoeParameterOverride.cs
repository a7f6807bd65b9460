/*
 * Loads rows of aoe_parameter_override into read-only objects, each pairing a parameter key and
 * value with an id and integer start and end values. LoadAll is a lazy reader over the caller's
 * connection, and ToString prints every field.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class AoeParameterOverride
    {
        const string SELECT_STMT = "SELECT id, parameter_key, parameter_value, start, end FROM aoe_parameter_override";
        /// <summary>
        /// ID
        /// </summary>
        public readonly int id;

        /// <summary>
        /// パラメータキー
        /// </summary>
        public readonly string parameter_key;

        /// <summary>
        /// パラメータ値
        /// </summary>
        public readonly int parameter_value;

        /// <summary>
        /// 開始日
        /// </summary>
        public readonly int start;

        /// <summary>
        /// 終了日
        /// </summary>
        public readonly int end;

        public AoeParameterOverride(int id, string parameter_key, int parameter_value, int start, int end)
        {
            this.id = id;
            this.parameter_key = parameter_key;
            this.parameter_value = parameter_value;
            this.start = start;
            this.end = end;
        }

        /// <summary>
        /// Nothing runs until the sequence is enumerated. Disposing the enumerator early, as a
        /// break inside foreach does, closes the reader and command through the using blocks.
        /// </summary>
        public static IEnumerable<AoeParameterOverride> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (var command = conn.CreateCommand())
            {
                if(whereClause != string.Empty)
                {
                    // The caller's text is appended as is, so it must be a valid SQL condition
                    // over the selected table, for example "start <= 100".
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using(var reader = command.ExecuteReader())
                {
                    // Ordinals 0 to 4 follow the column order of SELECT_STMT, so reordering that
                    // list means changing these indices too.
                    while (reader.Read())
                        yield return new AoeParameterOverride(reader.GetInt32(0), reader.GetString(1), reader.GetInt32(2), reader.GetInt32(3), reader.GetInt32(4));
                }
            }
        }

        public override string ToString()
        {
            return "AoeParameterOverride(id=" + id + ", parameter_key=" + parameter_key + ", parameter_value=" + parameter_value + ", start=" + start + ", end=" + end + ")";
        }
    }
}
