/*
 * Loads objective_guide_sequence_m rows into ObjectiveGuideSequenceMaster objects, each carrying
 * an objective_m_id, a sequence_no, a GuideCommand and an optional target_value. LoadAll yields
 * them in whatever order the database returns, because its query has no ORDER BY of its own. A
 * caller that wants the steps in sequence_no order has to sort them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class ObjectiveGuideSequenceMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT objective_m_id, sequence_no, command, target_value FROM objective_guide_sequence_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int objective_m_id;
        public readonly int sequence_no;
        /// <summary>
        /// The stored integer is cast to GuideCommand without validation, so undefined values are
        /// carried through as they are.
        /// </summary>
        public readonly GuideCommand command;
        public readonly int? target_value;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public ObjectiveGuideSequenceMaster(int objective_m_id, int sequence_no, GuideCommand command, int? target_value)
        {
            this.objective_m_id = objective_m_id;
            this.sequence_no = sequence_no;
            this.command = command;
            this.target_value = target_value;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<ObjectiveGuideSequenceMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            // This local named command is the IDbCommand and is separate from the command field of
            // the objects being built.
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT objective_m_id, sequence_no, command, target_value FROM objective_guide_sequence_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return new ObjectiveGuideSequenceMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            (GuideCommand)reader.GetInt32(2),
                            reader.IsDBNull(3) ? (int?)null : reader.GetInt32(3)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            return "ObjectiveGuideSequenceMaster" +
            "(objective_m_id=" + this.objective_m_id +
            ", sequence_no=" + this.sequence_no +
            ", command=" + this.command +
            ", target_value=" + this.target_value +
            ")";
        }
    }
}
