/*
 * Loads secret_box_drop_group_m rows into SecretBoxDropGroupMaster objects, each pairing a
 * secret_box_m_id with a rarity and a rate. LoadAll yields one object per row as the reader
 * advances. To select one box's rows, pass a whereClause such as "secret_box_m_id = 4".
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class SecretBoxDropGroupMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT secret_box_m_id, rarity, rate FROM secret_box_drop_group_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int secret_box_m_id;
        /// <summary>
        /// rarity and rate are plain integers, and nothing in this class interprets them or checks
        /// their range.
        /// </summary>
        public readonly int rarity;
        public readonly int rate;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public SecretBoxDropGroupMaster(int secret_box_m_id, int rarity, int rate)
        {
            this.secret_box_m_id = secret_box_m_id;
            this.rarity = rarity;
            this.rate = rate;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<SecretBoxDropGroupMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT secret_box_m_id, rarity, rate FROM secret_box_drop_group_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // All three values are integers, read by position with no NULL check.
                        yield return new SecretBoxDropGroupMaster(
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
            // For secret_box_m_id 4, rarity 2 and rate 30, this returns
            // SecretBoxDropGroupMaster(secret_box_m_id=4, rarity=2, rate=30).
            return "SecretBoxDropGroupMaster" +
            "(secret_box_m_id=" + this.secret_box_m_id +
            ", rarity=" + this.rarity +
            ", rate=" + this.rate +
            ")";
        }
    }
}
