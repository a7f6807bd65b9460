/*
 * Reads reward_reason_m into RewardReasonMaster objects, each an id with a description, and
 * exposes the description translated through Localizer.Translate. LoadAll runs the query only when
 * its result is enumerated and disposes the reader and command when enumeration ends.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class RewardReasonMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT id, description FROM reward_reason_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int id;
        public readonly string description;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public RewardReasonMaster(int id, string description)
        {
            this.id = id;
            this.description = description;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<RewardReasonMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // A condition such as "id = 2" limits the load to matching rows, while the default
                // empty string loads the whole table.
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT id, description FROM reward_reason_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Ordinal 0 is id and ordinal 1 is description, following the order of the
                        // SELECT list.
                        yield return new RewardReasonMaster(
                            reader.GetInt32(0),
                            reader.GetString(1)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            return "RewardReasonMaster" +
            "(id=" + this.id +
            ", description=" + this.description +
            ")";
        }
        
        /// <summary>
        /// Translation is applied on every read of this property, while the description field and
        /// ToString keep the untranslated text.
        /// </summary>
        public string Description { get { return Localizer.Translate(description); } }
    }
}
