/*
 * Reads battle_map_m rows into immutable battle map definitions. LoadAll casts three integer
 * columns to MapWeatherType, MapEffectType and MapUseTargetType and streams rows from the caller's
 * connection. Description exposes the stored description translated.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleMapMaster
    {
        /// <summary>
        /// LoadAll's ordinals 0 to 9 depend on the order of these ten columns. map_data and
        /// map_object are kept as plain integers and are not resolved to other records.
        /// </summary>
        const string SELECT_STMT = "SELECT id, map_data, description, weather, map_object, effect, time_limit_sec, use_target, size_x, size_y FROM battle_map_m";
        /// <summary>
        /// ID
        /// </summary>
        public readonly int id;

        /// <summary>
        /// マップデータ
        /// </summary>
        public readonly int map_data;

        /// <summary>
        /// 説明文(メモ)
        /// </summary>
        public readonly string description;

        /// <summary>
        /// 攻城戦配置天候
        /// </summary>
        public readonly MapWeatherType weather;

        /// <summary>
        /// 攻城戦配置オブジェクト(ID)
        /// </summary>
        public readonly int map_object;

        /// <summary>
        /// 攻城戦配置マップ効果
        /// </summary>
        public readonly MapEffectType effect;

        /// <summary>
        /// 制限時間(秒)
        /// </summary>
        public readonly int time_limit_sec;

        /// <summary>
        /// 出現元/攻め込み先
        /// </summary>
        public readonly MapUseTargetType use_target;

        /// <summary>
        /// x軸マスサイズ
        /// </summary>
        public readonly int size_x;

        /// <summary>
        /// y軸マスサイズ
        /// </summary>
        public readonly int size_y;

        public BattleMapMaster(int id, int map_data, string description, MapWeatherType weather, int map_object, MapEffectType effect, int time_limit_sec, MapUseTargetType use_target, int size_x, int size_y)
        {
            this.id = id;
            this.map_data = map_data;
            this.description = description;
            this.weather = weather;
            this.map_object = map_object;
            this.effect = effect;
            this.time_limit_sec = time_limit_sec;
            this.use_target = use_target;
            this.size_x = size_x;
            this.size_y = size_y;
        }

        /// <summary>
        /// A lazy iterator. The whereClause text is appended after WHERE unchanged, for example "id
        /// = 5" to load one map, and an empty clause loads all maps.
        /// </summary>
        public static IEnumerable<BattleMapMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                    // Ordinals 3, 5 and 7 are the enum columns. The casts accept any integer, so
                    // an unmapped value is kept and ToString prints it as a number.
                    // time_limit_sec, at ordinal 6, stays in seconds as stored.
                    while (reader.Read())
                        yield return new BattleMapMaster(reader.GetInt32(0), reader.GetInt32(1), reader.GetString(2), (MapWeatherType)reader.GetInt32(3), reader.GetInt32(4), (MapEffectType)reader.GetInt32(5), reader.GetInt32(6), (MapUseTargetType)reader.GetInt32(7), reader.GetInt32(8), reader.GetInt32(9));
                }
            }
        }

        public override string ToString()
        {
            // Prints the raw description and each enum by its member name.
            return "BattleMapMaster(id=" + id + ", map_data=" + map_data + ", description=" + description + ", weather=" + weather + ", map_object=" + map_object + ", effect=" + effect + ", time_limit_sec=" + time_limit_sec + ", use_target=" + use_target + ", size_x=" + size_x + ", size_y=" + size_y + ")";
        }

        /// <summary>
        /// Passes the stored description through Localizer.Translate on every read and leaves the
        /// description field untouched.
        /// </summary>
        public string Description { get { return Localizer.Translate(description); } }
    }
}
