/*
 * Maps objective_m rows to immutable ObjectiveMaster objects with ten columns: identity, group and
 * sort position, visibility flags, a criterion value, and optional reward pack and title ids.
 * LoadAll composes the SELECT, optionally with a raw WHERE condition, and yields one object per
 * row while the connection is open. The Name and Description properties pass the stored text
 * through Localizer.Translate, while the name and description fields keep the raw text.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

namespace Sisters
{
    public class ObjectiveMaster
    {
        // テーブルからレコードを引くためのSQLを生成するターゲットコード
        private const string SELECT_STMT = "SELECT id, name, objective_group, group_sort_id, description, visible, criterion, reward_pack_id, title_id, visible_progress FROM objective_m";
        
        // MasterDataのカラムを定義するターゲットコード
        public readonly int id;
        public readonly string name;
        /// <summary>
        /// Read from column 2 as an integer and cast to ObjectiveGroup without range checking.
        /// </summary>
        public readonly ObjectiveGroup objective_group;
        public readonly int group_sort_id;
        public readonly string description;
        public readonly bool visible;
        public readonly int criterion;
        /// <summary>
        /// reward_pack_id and title_id are each null when their own column is NULL.
        /// </summary>
        public readonly int? reward_pack_id;
        public readonly int? title_id;
        public readonly bool visible_progress;

        // MasterDataのコンストラクタをを生成するターゲットコード
        public ObjectiveMaster(int id, string name, ObjectiveGroup objective_group, int group_sort_id, string description, bool visible, int criterion, int? reward_pack_id, int? title_id, bool visible_progress)
        {
            this.id = id;
            this.name = name;
            this.objective_group = objective_group;
            this.group_sort_id = group_sort_id;
            this.description = description;
            this.visible = visible;
            this.criterion = criterion;
            this.reward_pack_id = reward_pack_id;
            this.title_id = title_id;
            this.visible_progress = visible_progress;
        }

        // データベースからレコードを引いてMasterDataを生成するターゲットコード
        public static IEnumerable<ObjectiveMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != String.Empty)
                {
                    // Values are fetched by position rather than by name, so any change to this
                    // column list must also be made in SELECT_STMT and in the reader ordinals 0 to
                    // 9 below.
                    command.CommandText = "SELECT id, name, objective_group, group_sort_id, description, visible, criterion, reward_pack_id, title_id, visible_progress FROM objective_m" + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // visible and visible_progress are read with GetBoolean, so the provider
                        // must be able to return those columns as booleans. Columns 7 and 8 are
                        // the only ones checked for NULL.
                        yield return new ObjectiveMaster(
                            reader.GetInt32(0),
                            reader.GetString(1),
                            (ObjectiveGroup)reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetString(4),
                            reader.GetBoolean(5),
                            reader.GetInt32(6),
                            reader.IsDBNull(7) ? (int?)null : reader.GetInt32(7),
                            reader.IsDBNull(8) ? (int?)null : reader.GetInt32(8),
                            reader.GetBoolean(9)
                        );
                    }
                }
            }
        }
        
        // MasterDataのtoString()を生成するターゲットコード
        public override string ToString()
        {
            return "ObjectiveMaster" +
            "(id=" + this.id +
            ", name=" + this.name +
            ", objective_group=" + this.objective_group +
            ", group_sort_id=" + this.group_sort_id +
            ", description=" + this.description +
            ", visible=" + this.visible +
            ", criterion=" + this.criterion +
            ", reward_pack_id=" + this.reward_pack_id +
            ", title_id=" + this.title_id +
            ", visible_progress=" + this.visible_progress +
            ")";
        }
        
        /// <summary>
        /// Calls Localizer.Translate on every access and stores nothing, so each read translates
        /// again.
        /// </summary>
        public string Name { get { return Localizer.Translate(name); } }
        
        /// <summary>
        /// Works the same way as Name, but for the description text.
        /// </summary>
        public string Description { get { return Localizer.Translate(description); } }
    }
}
