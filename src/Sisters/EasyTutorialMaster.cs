namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of easy_tutorial_m.
    /// </summary>
    public class EasyTutorialMaster
    {
        private const string SELECT_STMT = "SELECT tutorial_category, page_no, asset_bundle, graphic, description FROM easy_tutorial_m";

        public readonly EasyTutorialCategory tutorial_category;

        public readonly int page_no;

        public readonly string asset_bundle;

        public readonly string graphic;

        public readonly string description;

        public EasyTutorialMaster(
                EasyTutorialCategory tutorial_category,
                int page_no,
                string asset_bundle,
                string graphic,
                string description)
        {
            this.tutorial_category = tutorial_category;
            this.page_no = page_no;
            this.asset_bundle = asset_bundle;
            this.graphic = graphic;
            this.description = description;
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
                            (EasyTutorialCategory)reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.IsDBNull(2) ? null : reader.GetString(2),
                            reader.IsDBNull(3) ? null : reader.GetString(3),
                            reader.IsDBNull(4) ? null : reader.GetString(4));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "EasyTutorialMaster(tutorial_category=" + tutorial_category + ", page_no=" + page_no + ", asset_bundle=" + asset_bundle + ", graphic=" + graphic + ", description=" + description + ")";
        }
    }
}
