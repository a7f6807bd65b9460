/*
 * Loads rows of motion_state_relation_m as read-only MotionStateRelationMaster objects, each
 * linking a motion_id to a motion_state_id under its own id. LoadAll is an iterator, so no command
 * runs until the result is enumerated. The connection must stay open until enumeration ends.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class MotionStateRelationMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT id, motion_id, motion_state_id FROM motion_state_relation_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int id;
        public readonly int motion_id;
        public readonly int motion_state_id;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public MotionStateRelationMaster(int id, int motion_id, int motion_state_id)
        {
            this.id = id;
            this.motion_id = motion_id;
            this.motion_state_id = motion_state_id;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<MotionStateRelationMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    // This literal repeats SELECT_STMT, so a change to the column list has to be
                    // made in both places to keep the two branches returning the same shape.
                    command.CommandText = "SELECT id, motion_id, motion_state_id FROM motion_state_relation_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                // The reader and the command are disposed when enumeration completes or when the
                // caller disposes the enumerator early, for example by breaking out of a foreach.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return new MotionStateRelationMaster(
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
            return "MotionStateRelationMaster" +
            "(id=" + this.id +
            ", motion_id=" + this.motion_id +
            ", motion_state_id=" + this.motion_state_id +
            ")";
        }
    }
}
