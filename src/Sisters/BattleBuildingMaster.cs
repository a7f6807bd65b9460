/*
 * Loads battle_building_m rows into read-only building definitions. LoadAll casts the building
 * type column to BattleBuildingType and yields rows on demand from the caller's connection. Name
 * returns the stored name translated, while ToString prints it raw.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleBuildingMaster
    {
        const string SELECT_STMT = "SELECT battle_building_m_id, name, size_x, size_y, building_type, sort FROM battle_building_m";
        /// <summary>
        /// 攻城戦施設建造物マスタID
        /// </summary>
        public readonly int battle_building_m_id;

        /// <summary>
        /// 名前
        /// </summary>
        public readonly string name;

        /// <summary>
        /// x軸のサイズ
        /// </summary>
        public readonly int size_x;

        /// <summary>
        /// y軸のサイズ
        /// </summary>
        public readonly int size_y;

        /// <summary>
        /// 建築物種類
        /// </summary>
        public readonly BattleBuildingType building_type;

        /// <summary>
        /// 並び順
        /// </summary>
        public readonly int sort;

        /// <summary>
        /// Copies each argument as given, so a caller building records by hand gets no checks on
        /// size or type.
        /// </summary>
        public BattleBuildingMaster(int battle_building_m_id, string name, int size_x, int size_y, BattleBuildingType building_type, int sort)
        {
            this.battle_building_m_id = battle_building_m_id;
            this.name = name;
            this.size_x = size_x;
            this.size_y = size_y;
            this.building_type = building_type;
            this.sort = sort;
        }

        /// <summary>
        /// The sort field is loaded but not applied. Rows arrive in database order unless the
        /// caller orders them, for example by sorting the yielded sequence on sort.
        /// </summary>
        public static IEnumerable<BattleBuildingMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                    // Column 4 is cast straight to BattleBuildingType, so an integer without a
                    // named member is accepted silently. size_x and size_y come from columns 2 and
                    // 3, in that order.
                    while (reader.Read())
                        yield return new BattleBuildingMaster(reader.GetInt32(0), reader.GetString(1), reader.GetInt32(2), reader.GetInt32(3), (BattleBuildingType)reader.GetInt32(4), reader.GetInt32(5));
                }
            }
        }

        public override string ToString()
        {
            return "BattleBuildingMaster(battle_building_m_id=" + battle_building_m_id + ", name=" + name + ", size_x=" + size_x + ", size_y=" + size_y + ", building_type=" + building_type + ", sort=" + sort + ")";
        }

        /// <summary>
        /// Calls Localizer.Translate with the raw name on every read.
        /// </summary>
        public string Name { get { return Localizer.Translate(name); } }
    }
}
