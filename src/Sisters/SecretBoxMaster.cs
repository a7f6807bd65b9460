/*
 * Reads secret_box_m into immutable SecretBoxMaster objects. Each carries a box's type, name, sort
 * and cost, a time_start and time_end pair, an optional bonus_item_id and quantity, an event
 * description and an asset string. LoadAll runs the eleven-column SELECT, with an optional raw
 * WHERE condition, and yields objects lazily as the reader advances. Name and EventDescription
 * pass the stored text through Localizer.Translate, while ToString prints the raw values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class SecretBoxMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT secret_box_m_id, secret_box_type, name, sort, cost_amount, time_start, time_end, bonus_item_id, quantity, event_description, asset FROM secret_box_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int secret_box_m_id;
        public readonly SecretBoxType secret_box_type;
        public readonly string name;
        public readonly int sort;
        public readonly int cost_amount;
        /// <summary>
        /// time_start and time_end are plain integers, and this class applies no unit or comparison
        /// to them.
        /// </summary>
        public readonly int time_start;
        public readonly int time_end;
        /// <summary>
        /// bonus_item_id and quantity are independent nullable values, each null when its own
        /// column is NULL.
        /// </summary>
        public readonly int? bonus_item_id;
        public readonly int? quantity;
        public readonly string event_description;
        public readonly string asset;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public SecretBoxMaster(int secret_box_m_id, SecretBoxType secret_box_type, string name, int sort, int cost_amount, int time_start, int time_end, int? bonus_item_id, int? quantity, string event_description, string asset)
        {
            this.secret_box_m_id = secret_box_m_id;
            this.secret_box_type = secret_box_type;
            this.name = name;
            this.sort = sort;
            this.cost_amount = cost_amount;
            this.time_start = time_start;
            this.time_end = time_end;
            this.bonus_item_id = bonus_item_id;
            this.quantity = quantity;
            this.event_description = event_description;
            this.asset = asset;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<SecretBoxMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    // The condition text is inserted without change, so a caller can filter by any
                    // secret_box_m column, for example "secret_box_type = 1".
                    command.CommandText = "SELECT secret_box_m_id, secret_box_type, name, sort, cost_amount, time_start, time_end, bonus_item_id, quantity, event_description, asset FROM secret_box_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Ordinals 7 and 8 are the only ones checked for NULL. The strings at
                        // ordinals 2, 9 and 10 are read with GetString directly, and ordinal 1 is
                        // cast to SecretBoxType without validation.
                        yield return new SecretBoxMaster(
                            reader.GetInt32(0),
                            (SecretBoxType)reader.GetInt32(1),
                            reader.GetString(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5),
                            reader.GetInt32(6),
                            reader.IsDBNull(7) ? (int?)null : reader.GetInt32(7),
                            reader.IsDBNull(8) ? (int?)null : reader.GetInt32(8),
                            reader.GetString(9),
                            reader.GetString(10)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            // A null bonus_item_id or quantity prints as nothing after its equals sign.
            return "SecretBoxMaster" +
            "(secret_box_m_id=" + this.secret_box_m_id +
            ", secret_box_type=" + this.secret_box_type +
            ", name=" + this.name +
            ", sort=" + this.sort +
            ", cost_amount=" + this.cost_amount +
            ", time_start=" + this.time_start +
            ", time_end=" + this.time_end +
            ", bonus_item_id=" + this.bonus_item_id +
            ", quantity=" + this.quantity +
            ", event_description=" + this.event_description +
            ", asset=" + this.asset +
            ")";
        }
        
        /// <summary>
        /// Translates the name field on each access, with no caching.
        /// </summary>
        public string Name { get { return Localizer.Translate(name); } }
        
        /// <summary>
        /// Translates event_description on each access.
        /// </summary>
        public string EventDescription { get { return Localizer.Translate(event_description); } }
    }
}
