/*
 * Maps each row of the aoe_parameter table to an immutable key and integer value pair. LoadAll
 * builds the SELECT, runs it on the caller's connection and yields one object per row as the row
 * is read.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class AoeParameter
    {
        const string SELECT_STMT = "SELECT parameter_key, parameter_value FROM aoe_parameter";
        /// <summary>
        /// パラメータキー
        /// </summary>
        public readonly string parameter_key;

        /// <summary>
        /// パラメータ値
        /// </summary>
        public readonly int parameter_value;

        public AoeParameter(string parameter_key, int parameter_value)
        {
            this.parameter_key = parameter_key;
            this.parameter_value = parameter_value;
        }

        /// <summary>
        /// This is a deferred iterator. The command is created only when enumeration starts, the
        /// connection must stay open until enumeration ends, and each re-enumeration runs the query
        /// again.
        /// </summary>
        public static IEnumerable<AoeParameter> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (var command = conn.CreateCommand())
            {
                // An empty clause means no filter. Any other text follows WHERE verbatim.
                if(whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using(var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        yield return new AoeParameter(reader.GetString(0), reader.GetInt32(1));
                }
            }
        }

        public override string ToString()
        {
            return "AoeParameter(parameter_key=" + parameter_key + ", parameter_value=" + parameter_value + ")";
        }
    }
}
