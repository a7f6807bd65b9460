/*
 * Reads the ng_word_m table into NgWordMaster objects, each an id paired with a word string, and
 * formats them with ToString. LoadAll streams rows through yield return, so every enumeration of
 * its result runs the query again.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class NgWordMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT id, word FROM ng_word_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int id;
        public readonly string word;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public NgWordMaster(int id, string word)
        {
            this.id = id;
            this.word = word;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<NgWordMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT id, word FROM ng_word_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Unlike the nullable integer columns in sibling loaders, word is read
                        // with GetString and no IsDBNull check, so the table is expected to hold a
                        // value for every row.
                        yield return new NgWordMaster(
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
            // Produces text such as NgWordMaster(id=1, word=abc).
            return "NgWordMaster" +
            "(id=" + this.id +
            ", word=" + this.word +
            ")";
        }
    }
}
