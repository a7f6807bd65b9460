/*
 * Maps battle_building_underlay_graphic_m rows to records that name an asset bundle for a building
 * id, a level and a civilization id. LoadAll yields them lazily and turns a NULL bundle name into
 * a C# null.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleBuildingUnderlayGraphicMaster
    {
        const string SELECT_STMT = "SELECT battle_building_m_id, level, civilization_m_id, bundle_name FROM battle_building_underlay_graphic_m";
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
        /// アセットバンドル名ファイル名
        /// </summary>
        public readonly string bundle_name;

        public BattleBuildingUnderlayGraphicMaster(int battle_building_m_id, int level, int civilization_m_id, string bundle_name)
        {
            this.battle_building_m_id = battle_building_m_id;
            this.level = level;
            this.civilization_m_id = civilization_m_id;
            this.bundle_name = bundle_name;
        }

        /// <summary>
        /// Nothing executes until the sequence is enumerated, and every enumeration issues the
        /// query again, so repeated lookups cost one query each.
        /// </summary>
        public static IEnumerable<BattleBuildingUnderlayGraphicMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (var command = conn.CreateCommand())
            {
                if(whereClause != string.Empty)
                {
                    // The clause text goes after WHERE as written, for example "civilization_m_id
                    // = 2 AND level = 1".
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using(var reader = command.ExecuteReader())
                {
                    // Only bundle_name, at column 3, is null-checked. Callers that read it must
                    // handle null, which ToString prints as empty text.
                    while (reader.Read())
                        yield return new BattleBuildingUnderlayGraphicMaster(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2), reader.IsDBNull(3) ? null : reader.GetString(3));
                }
            }
        }

        public override string ToString()
        {
            return "BattleBuildingUnderlayGraphicMaster(battle_building_m_id=" + battle_building_m_id + ", level=" + level + ", civilization_m_id=" + civilization_m_id + ", bundle_name=" + bundle_name + ")";
        }
    }
}
