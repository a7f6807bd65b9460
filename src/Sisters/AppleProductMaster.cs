/*
 * Reads apple_product_m rows into read-only product records. LoadAll streams one record per row
 * from the caller's open connection. The Name property runs the stored name through
 * Localizer.Translate on every read, while ToString shows the raw value.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class AppleProductMaster
    {
        const string SELECT_STMT = "SELECT product_id, price, amount, name, tier, alternate_tier, start, end, graphic FROM apple_product_m";
        /// <summary>
        /// 内購ID
        /// </summary>
        public readonly string product_id;

        /// <summary>
        /// 金額
        /// </summary>
        public readonly int price;

        /// <summary>
        /// 付与クリスタル数
        /// </summary>
        public readonly int amount;

        /// <summary>
        /// プロダクト名称
        /// </summary>
        public readonly string name;

        /// <summary>
        /// ユーザ課金Tier
        /// </summary>
        public readonly int tier;

        /// <summary>
        /// 代替Tier
        /// </summary>
        public readonly bool alternate_tier;

        /// <summary>
        /// 開始日時
        /// </summary>
        public readonly int start;

        /// <summary>
        /// 終了日時
        /// </summary>
        public readonly int end;

        /// <summary>
        /// ガチャ画像
        /// </summary>
        public readonly string graphic;

        public AppleProductMaster(string product_id, int price, int amount, string name, int tier, bool alternate_tier, int start, int end, string graphic)
        {
            this.product_id = product_id;
            this.price = price;
            this.amount = amount;
            this.name = name;
            this.tier = tier;
            this.alternate_tier = alternate_tier;
            this.start = start;
            this.end = end;
            this.graphic = graphic;
        }

        /// <summary>
        /// Yields lazily, so the query executes on the first MoveNext and again for each new
        /// enumeration. A caller that wants a snapshot must copy the sequence, for example with
        /// ToList.
        /// </summary>
        public static IEnumerable<AppleProductMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (var command = conn.CreateCommand())
            {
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
                    // The nine ordinals map one to one onto the nine columns of SELECT_STMT and
                    // onto the constructor parameters in the same order. Column 5 goes through
                    // GetBoolean into alternate_tier.
                    while (reader.Read())
                        yield return new AppleProductMaster(reader.GetString(0), reader.GetInt32(1), reader.GetInt32(2), reader.GetString(3), reader.GetInt32(4), reader.GetBoolean(5), reader.GetInt32(6), reader.GetInt32(7), reader.GetString(8));
                }
            }
        }

        public override string ToString()
        {
            // Concatenates every field with its name. For example, price 120 and tier 1 give "...
            // price=120, ... tier=1, ...", and the bool prints as True or False.
            return "AppleProductMaster(product_id=" + product_id + ", price=" + price + ", amount=" + amount + ", name=" + name + ", tier=" + tier + ", alternate_tier=" + alternate_tier + ", start=" + start + ", end=" + end + ", graphic=" + graphic + ")";
        }

        /// <summary>
        /// Translated at each access and not cached. The raw name field stays the untranslated
        /// value that ToString prints.
        /// </summary>
        public string Name { get { return Localizer.Translate(name); } }
    }
}
