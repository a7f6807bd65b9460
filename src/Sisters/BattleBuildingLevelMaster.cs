/*
 * Reads battle_building_level_m into immutable per-level stat records for battle buildings,
 * seventeen columns in all, covering cost, build time, HP, attack, ranges, defence, a description
 * and more. LoadAll maps the columns by position onto the constructor. Description translates the
 * stored text through Localizer.Translate on each read.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleBuildingLevelMaster
    {
        /// <summary>
        /// The column list here, the ordinals in LoadAll, the constructor parameters and the
        /// ToString fields all follow one order. Adding a column means updating all four together.
        /// </summary>
        const string SELECT_STMT = "SELECT battle_building_m_id, level, required_technology_m_id, battle_build_cost, build_time, hp, base_battle_power, attack_power, field_view, min_attack_range, max_attack_range, attack_speed, defense_power, range_defense_power, description, range_attack_flag, battle_cap FROM battle_building_level_m";
        /// <summary>
        /// 攻城戦施設建造物マスタID
        /// </summary>
        public readonly int battle_building_m_id;

        /// <summary>
        /// レベル
        /// </summary>
        public readonly int level;

        /// <summary>
        /// 必須技術マスタID
        /// </summary>
        public readonly int required_technology_m_id;

        /// <summary>
        /// 建造コスト
        /// </summary>
        public readonly int battle_build_cost;

        /// <summary>
        /// 建造時間(秒)
        /// </summary>
        public readonly int build_time;

        /// <summary>
        /// HP
        /// </summary>
        public readonly int hp;

        /// <summary>
        /// 基礎戦力
        /// </summary>
        public readonly int base_battle_power;

        /// <summary>
        /// 攻撃力
        /// </summary>
        public readonly int attack_power;

        /// <summary>
        /// 視界
        /// </summary>
        public readonly int field_view;

        /// <summary>
        /// 攻撃射程(最小)
        /// </summary>
        public readonly int min_attack_range;

        /// <summary>
        /// 攻撃射程(最大)
        /// </summary>
        public readonly int max_attack_range;

        /// <summary>
        /// アクションインターバル秒
        /// </summary>
        public readonly int attack_speed;

        /// <summary>
        /// 防御力
        /// </summary>
        public readonly int defense_power;

        /// <summary>
        /// 遠隔防御力
        /// </summary>
        public readonly int range_defense_power;

        /// <summary>
        /// 説明文
        /// </summary>
        public readonly string description;

        /// <summary>
        /// 遠隔攻撃有無
        /// </summary>
        public readonly bool range_attack_flag;

        /// <summary>
        /// 建造数
        /// </summary>
        public readonly int battle_cap;

        /// <summary>
        /// Stores the arguments unchanged, with no validation of ranges, costs or times.
        /// </summary>
        public BattleBuildingLevelMaster(int battle_building_m_id, int level, int required_technology_m_id, int battle_build_cost, int build_time, int hp, int base_battle_power, int attack_power, int field_view, int min_attack_range, int max_attack_range, int attack_speed, int defense_power, int range_defense_power, string description, bool range_attack_flag, int battle_cap)
        {
            this.battle_building_m_id = battle_building_m_id;
            this.level = level;
            this.required_technology_m_id = required_technology_m_id;
            this.battle_build_cost = battle_build_cost;
            this.build_time = build_time;
            this.hp = hp;
            this.base_battle_power = base_battle_power;
            this.attack_power = attack_power;
            this.field_view = field_view;
            this.min_attack_range = min_attack_range;
            this.max_attack_range = max_attack_range;
            this.attack_speed = attack_speed;
            this.defense_power = defense_power;
            this.range_defense_power = range_defense_power;
            this.description = description;
            this.range_attack_flag = range_attack_flag;
            this.battle_cap = battle_cap;
        }

        /// <summary>
        /// An iterator method: no SQL runs until the result is enumerated. The reader stays open
        /// for the whole enumeration, so the connection cannot be closed while the loop is still
        /// reading.
        /// </summary>
        public static IEnumerable<BattleBuildingLevelMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (var command = conn.CreateCommand())
            {
                // An empty clause returns all rows. For example, "battle_building_m_id = 3" yields
                // "SELECT ... FROM battle_building_level_m WHERE battle_building_m_id = 3" and so
                // only the rows with that building id.
                if(whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                // Disposing the enumerator, including through a break in foreach, runs these using
                // blocks and releases the reader and then the command.
                using(var reader = command.ExecuteReader())
                {
                    // Indices 0 to 13 are integers, 14 is the description string, 15 is the
                    // range_attack_flag boolean and 16 is battle_cap. The range pair at 9 and 10
                    // is copied as stored, without comparing the minimum to the maximum.
                    while (reader.Read())
                        yield return new BattleBuildingLevelMaster(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2), reader.GetInt32(3), reader.GetInt32(4), reader.GetInt32(5), reader.GetInt32(6), reader.GetInt32(7), reader.GetInt32(8), reader.GetInt32(9), reader.GetInt32(10), reader.GetInt32(11), reader.GetInt32(12), reader.GetInt32(13), reader.GetString(14), reader.GetBoolean(15), reader.GetInt32(16));
                }
            }
        }

        public override string ToString()
        {
            // Lists all seventeen fields, using the raw, untranslated description.
            return "BattleBuildingLevelMaster(battle_building_m_id=" + battle_building_m_id + ", level=" + level + ", required_technology_m_id=" + required_technology_m_id + ", battle_build_cost=" + battle_build_cost + ", build_time=" + build_time + ", hp=" + hp + ", base_battle_power=" + base_battle_power + ", attack_power=" + attack_power + ", field_view=" + field_view + ", min_attack_range=" + min_attack_range + ", max_attack_range=" + max_attack_range + ", attack_speed=" + attack_speed + ", defense_power=" + defense_power + ", range_defense_power=" + range_defense_power + ", description=" + description + ", range_attack_flag=" + range_attack_flag + ", battle_cap=" + battle_cap + ")";
        }

        /// <summary>
        /// Caches nothing, so every read calls Localizer.Translate again with the stored
        /// description.
        /// </summary>
        public string Description { get { return Localizer.Translate(description); } }
    }
}
