/*
 * Loads secret_box_ticket_m rows into SecretBoxTicketMaster objects, each linking a
 * secret_box_m_id to an item_m_id. LoadAll executes the query on the caller's connection when
 * enumeration begins and yields one object per row. It disposes the reader and command when
 * enumeration ends.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class SecretBoxTicketMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT secret_box_m_id, item_m_id FROM secret_box_ticket_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int secret_box_m_id;
        public readonly int item_m_id;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public SecretBoxTicketMaster(int secret_box_m_id, int item_m_id)
        {
            this.secret_box_m_id = secret_box_m_id;
            this.item_m_id = item_m_id;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<SecretBoxTicketMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // The test is against the empty string only, so the default argument selects the
                // full table and any other text becomes a WHERE condition.
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT secret_box_m_id, item_m_id FROM secret_box_ticket_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Both ids are read as 32-bit integers by ordinal, with no NULL handling.
                        yield return new SecretBoxTicketMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            // Gives text such as SecretBoxTicketMaster(secret_box_m_id=4, item_m_id=12).
            return "SecretBoxTicketMaster" +
            "(secret_box_m_id=" + this.secret_box_m_id +
            ", item_m_id=" + this.item_m_id +
            ")";
        }
    }
}
