/*
 * Maps secret_box_drop_m rows to SecretBoxDropMaster objects that link a secret_box_m_id to a
 * hero_m_id with a sort value. LoadAll builds the SELECT, appends any caller condition after
 * WHERE, and lazily yields one object per row.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class SecretBoxDropMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT secret_box_m_id, hero_m_id, sort FROM secret_box_drop_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int secret_box_m_id;
        public readonly int hero_m_id;
        /// <summary>
        /// sort is only stored: LoadAll does not order by it, so callers sort the results
        /// themselves when order matters.
        /// </summary>
        public readonly int sort;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public SecretBoxDropMaster(int secret_box_m_id, int hero_m_id, int sort)
        {
            this.secret_box_m_id = secret_box_m_id;
            this.hero_m_id = hero_m_id;
            this.sort = sort;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<SecretBoxDropMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT secret_box_m_id, hero_m_id, sort FROM secret_box_drop_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                // The reader stays open between yields, so the connection has to remain open until
                // the caller has finished enumerating.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Columns are read by ordinals 0 to 2, in the SELECT order.
                        yield return new SecretBoxDropMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            return "SecretBoxDropMaster" +
            "(secret_box_m_id=" + this.secret_box_m_id +
            ", hero_m_id=" + this.hero_m_id +
            ", sort=" + this.sort +
            ")";
        }
    }
}
