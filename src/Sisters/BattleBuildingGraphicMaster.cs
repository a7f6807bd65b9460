/*
 * Turns battle_building_graphic_m rows into read-only records that link a building id, a level and
 * a civilization id to a graphic name and a common-bundle flag. LoadAll streams them from the
 * caller's open connection and accepts a NULL graphic column.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleBuildingGraphicMaster
    {
        const string SELECT_STMT = "SELECT battle_building_m_id, level, civilization_m_id, graphic, common_bundle FROM battle_building_graphic_m";
        /// <summary>
        /// 攻城戦施設建造物マスタID
        /// </summary>
        public readonly int battle_building_m_id;

        /// <summary>
        /// レベル
        /// </summary>
        public readonly int level;

        /// <summary>
        /// 文化圏マスタID
        /// </summary>
        public readonly int civilization_m_id;

        /// <summary>
        /// グラフィックファイル名
        /// </summary>
        public readonly string graphic;

        /// <summary>
        /// 共通バンドルファイル参照フラグ
        /// </summary>
        public readonly bool common_bundle;

        public BattleBuildingGraphicMaster(int battle_building_m_id, int level, int civilization_m_id, string graphic, bool common_bundle)
        {
            this.battle_building_m_id = battle_building_m_id;
            this.level = level;
            this.civilization_m_id = civilization_m_id;
            this.graphic = graphic;
            this.common_bundle = common_bundle;
        }

        /// <summary>
        /// Lazy like the other loaders here: the SQL runs when enumeration begins, and the caller's
        /// connection must remain open until enumeration finishes.
        /// </summary>
        public static IEnumerable<BattleBuildingGraphicMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                    // Only the graphic column is checked for NULL, and a NULL becomes a C# null,
                    // so graphic may be null. The integer columns and the common_bundle column,
                    // read with GetBoolean, are read directly.
                    while (reader.Read())
                        yield return new BattleBuildingGraphicMaster(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2), reader.IsDBNull(3) ? null : reader.GetString(3), reader.GetBoolean(4));
                }
            }
        }

        public override string ToString()
        {
            // A null graphic concatenates as an empty string, giving "graphic=,
            // common_bundle=...".
            return "BattleBuildingGraphicMaster(battle_building_m_id=" + battle_building_m_id + ", level=" + level + ", civilization_m_id=" + civilization_m_id + ", graphic=" + graphic + ", common_bundle=" + common_bundle + ")";
        }
    }
}
