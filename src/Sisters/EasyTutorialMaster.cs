namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of easy_tutorial_m.
    /// </summary>
    public class EasyTutorialMaster
    {
        private const string SELECT_STMT = "SELECT id, tutorial_category, sequence_no, message FROM easy_tutorial_m";

        public readonly int id;

        public readonly EasyTutorialCategory tutorial_category;

        public readonly int sequence_no;

        public readonly string message;

        public EasyTutorialMaster(
                int id,
                EasyTutorialCategory tutorial_category,
                int sequence_no,
                string message)
        {
            this.id = id;
            this.tutorial_category = tutorial_category;
            this.sequence_no = sequence_no;
            this.message = message;
        }

        public static IEnumerable<EasyTutorialMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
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
                        yield return new EasyTutorialMaster(
                            reader.GetInt32(0),
                            (EasyTutorialCategory)reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.IsDBNull(3) ? null : reader.GetString(3));
                    }
                }
            }
        }

        public string Message { get { return Localizer.Translate(this.message); } }

        public override string ToString()
        {
            return "EasyTutorialMaster(id=" + id + ", tutorial_category=" + tutorial_category + ", sequence_no=" + sequence_no + ", message=" + message + ")";
        }
    }
}
