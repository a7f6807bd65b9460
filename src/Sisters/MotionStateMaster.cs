/*
 * Maps each row of the motion_state_m table to an immutable MotionStateMaster holding an id, a
 * state name, a clip name and a clip path. LoadAll builds a SELECT, which a raw WHERE condition
 * can narrow, and lazily yields one object per row read. ToString renders every field as text.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class MotionStateMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT id, state_name, clip_name, clip_path FROM motion_state_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int id;
        public readonly string state_name;
        public readonly string clip_name;
        public readonly string clip_path;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public MotionStateMaster(int id, string state_name, string clip_name, string clip_path)
        {
            this.id = id;
            this.state_name = state_name;
            this.clip_name = clip_name;
            this.clip_path = clip_path;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<MotionStateMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // Any non-empty whereClause is appended verbatim after WHERE, so it must be a
                // complete SQL condition such as "id = 3". The default empty string selects every
                // row.
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT id, state_name, clip_name, clip_path FROM motion_state_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Ordinals 0 to 3 follow the SELECT column order, so reordering the
                        // columns in either query text requires changing these indexes.
                        yield return new MotionStateMaster(
                            reader.GetInt32(0),
                            reader.GetString(1),
                            reader.GetString(2),
                            reader.GetString(3)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            return "MotionStateMaster" +
            "(id=" + this.id +
            ", state_name=" + this.state_name +
            ", clip_name=" + this.clip_name +
            ", clip_path=" + this.clip_path +
            ")";
        }
    }
}
