/*
 * Maps shop_commodity_m rows to immutable ShopCommodityMaster objects, each describing one shop
 * entry. An entry holds its ShopType and title, a release window, the GameElementType and element
 * it grants, its ShopCostType and default cost, optional buying limits, the commodity amount and
 * graphic data. LoadAll runs the sixteen-column SELECT, narrowed by any caller WHERE condition,
 * and yields objects lazily. ShopTitle and Description return the stored text passed through
 * Localizer.Translate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class ShopCommodityMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT id, shop_type, shop_title, description, release_start, release_end, game_element_type, element_m_id, cost_type, default_cost, buying_limit, num_days_reset_limit, commodity_amount, newcomer_hours, graphic, atlas FROM shop_commodity_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int id;
        /// <summary>
        /// shop_type, game_element_type, cost_type and atlas are integers in the table. LoadAll
        /// casts them to their enums with no check that the value is a defined member.
        /// </summary>
        public readonly ShopType shop_type;
        public readonly string shop_title;
        public readonly string description;
        public readonly int release_start;
        public readonly int release_end;
        public readonly GameElementType game_element_type;
        /// <summary>
        /// element_m_id may be null even though game_element_type, being non-nullable, always holds
        /// a value.
        /// </summary>
        public readonly int? element_m_id;
        public readonly ShopCostType cost_type;
        public readonly int default_cost;
        /// <summary>
        /// buying_limit, num_days_reset_limit and newcomer_hours are null when their columns are
        /// NULL, and this class gives no meaning to null beyond storing it.
        /// </summary>
        public readonly int? buying_limit;
        public readonly int? num_days_reset_limit;
        public readonly int commodity_amount;
        public readonly int? newcomer_hours;
        public readonly string graphic;
        public readonly AtlasType atlas;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public ShopCommodityMaster(int id, ShopType shop_type, string shop_title, string description, int release_start, int release_end, GameElementType game_element_type, int? element_m_id, ShopCostType cost_type, int default_cost, int? buying_limit, int? num_days_reset_limit, int commodity_amount, int? newcomer_hours, string graphic, AtlasType atlas)
        {
            this.id = id;
            this.shop_type = shop_type;
            this.shop_title = shop_title;
            this.description = description;
            this.release_start = release_start;
            this.release_end = release_end;
            this.game_element_type = game_element_type;
            this.element_m_id = element_m_id;
            this.cost_type = cost_type;
            this.default_cost = default_cost;
            this.buying_limit = buying_limit;
            this.num_days_reset_limit = num_days_reset_limit;
            this.commodity_amount = commodity_amount;
            this.newcomer_hours = newcomer_hours;
            this.graphic = graphic;
            this.atlas = atlas;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<ShopCommodityMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    // The appended condition can use any column of shop_commodity_m, for example
                    // "shop_type = 2 AND release_end > 0".
                    command.CommandText = "SELECT id, shop_type, shop_title, description, release_start, release_end, game_element_type, element_m_id, cost_type, default_cost, buying_limit, num_days_reset_limit, commodity_amount, newcomer_hours, graphic, atlas FROM shop_commodity_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                // ExecuteReader runs on the first MoveNext of the returned enumerator, not when
                // LoadAll is called.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Ordinals 7, 10, 11 and 13 are tested with IsDBNull before GetInt32.
                        // Every other integer, enum and string column is read directly, so the
                        // reader ordinals must match the SELECT list exactly.
                        yield return new ShopCommodityMaster(
                            reader.GetInt32(0),
                            (ShopType)reader.GetInt32(1),
                            reader.GetString(2),
                            reader.GetString(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5),
                            (GameElementType)reader.GetInt32(6),
                            reader.IsDBNull(7) ? (int?)null : reader.GetInt32(7),
                            (ShopCostType)reader.GetInt32(8),
                            reader.GetInt32(9),
                            reader.IsDBNull(10) ? (int?)null : reader.GetInt32(10),
                            reader.IsDBNull(11) ? (int?)null : reader.GetInt32(11),
                            reader.GetInt32(12),
                            reader.IsDBNull(13) ? (int?)null : reader.GetInt32(13),
                            reader.GetString(14),
                            (AtlasType)reader.GetInt32(15)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            // Enums print by member name, nullable ints print as nothing when null, and shop_title
            // and description appear untranslated.
            return "ShopCommodityMaster" +
            "(id=" + this.id +
            ", shop_type=" + this.shop_type +
            ", shop_title=" + this.shop_title +
            ", description=" + this.description +
            ", release_start=" + this.release_start +
            ", release_end=" + this.release_end +
            ", game_element_type=" + this.game_element_type +
            ", element_m_id=" + this.element_m_id +
            ", cost_type=" + this.cost_type +
            ", default_cost=" + this.default_cost +
            ", buying_limit=" + this.buying_limit +
            ", num_days_reset_limit=" + this.num_days_reset_limit +
            ", commodity_amount=" + this.commodity_amount +
            ", newcomer_hours=" + this.newcomer_hours +
            ", graphic=" + this.graphic +
            ", atlas=" + this.atlas +
            ")";
        }
        
        /// <summary>
        /// Translates shop_title on every access, and nothing is cached.
        /// </summary>
        public string ShopTitle { get { return Localizer.Translate(shop_title); } }
        
        /// <summary>
        /// Translates the description field the same way.
        /// </summary>
        public string Description { get { return Localizer.Translate(description); } }
    }
}
