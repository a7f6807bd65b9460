/*
 * Loads battle_log_m rows into immutable log templates, each holding a UI key, an optional
 * situation, a priority and an argument count. LoadAll reads them lazily and maps a NULL situation
 * column to a null BattleLogSituation?.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleLogMaster
    {
        const string SELECT_STMT = "SELECT ui_key, situation, priority, args_count FROM battle_log_m";
        /// <summary>
        /// UI上の文書キー
        /// </summary>
        public readonly string ui_key;

        /// <summary>
        /// ログの種類
        /// </summary>
        public readonly BattleLogSituation? situation;

        /// <summary>
        /// 表示の優先度
        /// </summary>
        public readonly int priority;

        /// <summary>
        /// 引数の数
        /// </summary>
        public readonly int args_count;

        public BattleLogMaster(string ui_key, BattleLogSituation? situation, int priority, int args_count)
        {
            this.ui_key = ui_key;
            this.situation = situation;
            this.priority = priority;
            this.args_count = args_count;
        }

        /// <summary>
        /// Rows come back in database order. The priority field is carried on each record but is
        /// not used for ordering here.
        /// </summary>
        public static IEnumerable<BattleLogMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                    // The explicit (BattleLogSituation?)null cast gives both branches of the
                    // conditional the same nullable type. A non-NULL integer is cast to the enum
                    // without validation.
                    while (reader.Read())
                        yield return new BattleLogMaster(reader.GetString(0), reader.IsDBNull(1) ? (BattleLogSituation?)null : (BattleLogSituation)reader.GetInt32(1), reader.GetInt32(2), reader.GetInt32(3));
                }
            }
        }

        public override string ToString()
        {
            // A null situation prints as nothing, for example "situation=, priority=...".
            return "BattleLogMaster(ui_key=" + ui_key + ", situation=" + situation + ", priority=" + priority + ", args_count=" + args_count + ")";
        }
    }
}
