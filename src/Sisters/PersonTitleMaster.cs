/*
 * Maps person_title_m rows to PersonTitleMaster objects holding an id, a name, a PersonTitleGrade
 * and a description. LoadAll yields them as the reader advances. The Name and Description
 * properties return the stored text after passing it through Localizer.Translate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class PersonTitleMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT id, name, grade, description FROM person_title_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int id;
        public readonly string name;
        /// <summary>
        /// Read as an integer and cast to PersonTitleGrade, and the cast keeps any value, whether
        /// or not it is a defined member.
        /// </summary>
        public readonly PersonTitleGrade grade;
        public readonly string description;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public PersonTitleMaster(int id, string name, PersonTitleGrade grade, string description)
        {
            this.id = id;
            this.name = name;
            this.grade = grade;
            this.description = description;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<PersonTitleMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    command.CommandText = "SELECT id, name, grade, description FROM person_title_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // name and description are read with GetString and have no NULL handling,
                        // unlike the optional integer columns of other loaders.
                        yield return new PersonTitleMaster(
                            reader.GetInt32(0),
                            reader.GetString(1),
                            (PersonTitleGrade)reader.GetInt32(2),
                            reader.GetString(3)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            return "PersonTitleMaster" +
            "(id=" + this.id +
            ", name=" + this.name +
            ", grade=" + this.grade +
            ", description=" + this.description +
            ")";
        }
        
        /// <summary>
        /// ToString prints the raw name field. Only this property applies translation, and it does
        /// so on each access.
        /// </summary>
        public string Name { get { return Localizer.Translate(name); } }
        
        /// <summary>
        /// Translates the description field the same way Name translates name.
        /// </summary>
        public string Description { get { return Localizer.Translate(description); } }
    }
}
