namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of google_product_m.
    /// </summary>
    public class GoogleProductMaster
    {
        private const string SELECT_STMT = "SELECT product_id, price, amount, name, start, end, graphic FROM google_product_m";

        public readonly string product_id;

        public readonly int price;

        public readonly int amount;

        public readonly string name;

        public readonly int start;

        public readonly int end;

        public readonly string graphic;

        public GoogleProductMaster(
                string product_id,
                int price,
                int amount,
                string name,
                int start,
                int end,
                string graphic)
        {
            this.product_id = product_id;
            this.price = price;
            this.amount = amount;
            this.name = name;
            this.start = start;
            this.end = end;
            this.graphic = graphic;
        }

        public static IEnumerable<GoogleProductMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new GoogleProductMaster(
                            reader.IsDBNull(0) ? null : reader.GetString(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.IsDBNull(3) ? null : reader.GetString(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5),
                            reader.IsDBNull(6) ? null : reader.GetString(6));
                    }
                }
            }
        }

        public string Name { get { return Localizer.Translate(this.name); } }

        public override string ToString()
        {
            return "GoogleProductMaster(product_id=" + product_id + ", price=" + price + ", amount=" + amount + ", name=" + name + ", start=" + start + ", end=" + end + ", graphic=" + graphic + ")";
        }
    }
}
