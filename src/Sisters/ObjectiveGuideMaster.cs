/*
 * Reads objective_guide_m into ObjectiveGuideMaster objects keyed by objective_m_id, each with an
 * optional requires_objective_id. LoadAll appends any caller-supplied WHERE condition, runs the
 * query lazily as the result is enumerated, and yields one object per row.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class ObjectiveGuideMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT objective_m_id, requires_objective_id FROM objective_guide_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int objective_m_id;
        /// <summary>
        /// Holds null when the database column is NULL, as decided by the IsDBNull test in LoadAll.
        /// </summary>
        public readonly int? requires_objective_id;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public ObjectiveGuideMaster(int objective_m_id, int? requires_objective_id)
        {
            this.objective_m_id = objective_m_id;
            this.requires_objective_id = requires_objective_id;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<ObjectiveGuideMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT objective_m_id, requires_objective_id FROM objective_guide_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return new ObjectiveGuideMaster(
                            reader.GetInt32(0),
                            reader.IsDBNull(1) ? (int?)null : reader.GetInt32(1)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            // A null requires_objective_id concatenates as an empty string, giving text like
            // ObjectiveGuideMaster(objective_m_id=5, requires_objective_id=).
            return "ObjectiveGuideMaster" +
            "(objective_m_id=" + this.objective_m_id +
            ", requires_objective_id=" + this.requires_objective_id +
            ")";
        }
    }
}
