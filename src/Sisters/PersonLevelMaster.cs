/*
 * Loads person_level_m rows into PersonLevelMaster objects, each holding a level number with its
 * level_exp, multi_build_limit and reward_civilization_point. LoadAll streams the rows lazily from
 * the given connection, and ToString formats all four values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class PersonLevelMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT level, level_exp, multi_build_limit, reward_civilization_point FROM person_level_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int level;
        public readonly int level_exp;
        public readonly int multi_build_limit;
        public readonly int reward_civilization_point;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public PersonLevelMaster(int level, int level_exp, int multi_build_limit, int reward_civilization_point)
        {
            this.level = level;
            this.level_exp = level_exp;
            this.multi_build_limit = multi_build_limit;
            this.reward_civilization_point = reward_civilization_point;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<PersonLevelMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            // CreateCommand is not called until the caller starts enumerating, because the whole
            // method body runs inside the iterator.
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT level, level_exp, multi_build_limit, reward_civilization_point FROM person_level_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    // Rows come back in the database's order because no ORDER BY is added, so
                    // callers that need ascending levels must sort the results themselves.
                    while (reader.Read())
                    {
                        // All four columns are integers, read without NULL checks at the ordinals
                        // that match the SELECT list.
                        yield return new PersonLevelMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            // For example, level 3 with level_exp 120, multi_build_limit 2 and
            // reward_civilization_point 50 prints as PersonLevelMaster(level=3, level_exp=120,
            // multi_build_limit=2, reward_civilization_point=50).
            return "PersonLevelMaster" +
            "(level=" + this.level +
            ", level_exp=" + this.level_exp +
            ", multi_build_limit=" + this.multi_build_limit +
            ", reward_civilization_point=" + this.reward_civilization_point +
            ")";
        }
    }
}
