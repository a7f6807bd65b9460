/*
 * Loads tutorial_sequence_m rows, each a step keyed by tutorial_id and sequence_no with a command,
 * an optional target value, a message key, a message position and a waiting time. LoadAll streams
 * them from the given connection, and Message translates the stored key.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of tutorial_sequence_m.
    /// </summary>
    public class TutorialSequenceMaster
    {
        private const string SELECT_STMT = "SELECT tutorial_id, sequence_no, command, target_value, message, message_position, waiting_time FROM tutorial_sequence_m";

        public readonly int tutorial_id;

        public readonly int sequence_no;

        public readonly TutorialCommand command;

        /// <summary>
        /// Null when the column is NULL, which lets a step with no target be told apart from a
        /// target of 0.
        /// </summary>
        public readonly int? target_value;

        public readonly string message;

        public readonly TutorialMessagePosition message_position;

        public readonly int waiting_time;

        public TutorialSequenceMaster(
                int tutorial_id,
                int sequence_no,
                TutorialCommand command,
                int? target_value,
                string message,
                TutorialMessagePosition message_position,
                int waiting_time)
        {
            this.tutorial_id = tutorial_id;
            this.sequence_no = sequence_no;
            this.command = command;
            this.target_value = target_value;
            this.message = message;
            this.message_position = message_position;
            this.waiting_time = waiting_time;
        }

        public static IEnumerable<TutorialSequenceMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != string.Empty)
                {
                    // A non-empty whereClause, such as a condition on tutorial_id, goes after "
                    // WHERE " unchanged. The empty default loads every step of every tutorial.
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }

                // SELECT_STMT has no ORDER BY, so rows arrive in whatever order the database
                // returns. Steps must be sorted by sequence_no wherever order matters.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The command and message_position integers are cast to their enums
                        // without checking that they name defined members. Only target_value and
                        // message are checked for NULL.
                        yield return new TutorialSequenceMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            (TutorialCommand)reader.GetInt32(2),
                            reader.IsDBNull(3) ? (int?)null : reader.GetInt32(3),
                            reader.IsDBNull(4) ? null : reader.GetString(4),
                            (TutorialMessagePosition)reader.GetInt32(5),
                            reader.GetInt32(6));
                    }
                }
            }
        }

        public string Message { get { return Localizer.Translate(this.message); } }

        public override string ToString()
        {
            return "TutorialSequenceMaster(tutorial_id=" + tutorial_id + ", sequence_no=" + sequence_no + ", command=" + command + ", target_value=" + target_value + ", message=" + message + ", message_position=" + message_position + ", waiting_time=" + waiting_time + ")";
        }
    }
}
