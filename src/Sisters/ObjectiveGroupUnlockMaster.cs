/*
 * Loads objective_group_unlock_m rows as immutable ObjectiveGroupUnlockMaster objects, each
 * pairing an ObjectiveGroup value with a requires_objective_id. LoadAll builds the query, executes
 * it on the supplied connection and yields objects as the reader advances. ToString formats both
 * fields.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class ObjectiveGroupUnlockMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT id, requires_objective_id FROM objective_group_unlock_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly ObjectiveGroup id;
        public readonly int requires_objective_id;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public ObjectiveGroupUnlockMaster(ObjectiveGroup id, int requires_objective_id)
        {
            this.id = id;
            this.requires_objective_id = requires_objective_id;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<ObjectiveGroupUnlockMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT id, requires_objective_id FROM objective_group_unlock_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // C# does not range-check the integer cast to ObjectiveGroup, so a stored
                        // value with no named member still loads, and ToString then prints it as a
                        // number.
                        yield return new ObjectiveGroupUnlockMaster(
                            (ObjectiveGroup)reader.GetInt32(0),
                            reader.GetInt32(1)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            return "ObjectiveGroupUnlockMaster" +
            "(id=" + this.id +
            ", requires_objective_id=" + this.requires_objective_id +
            ")";
        }
    }
}
